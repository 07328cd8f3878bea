using UnityEngine;

/// <summary>
/// One keyframe record: a time, a scale vector, an mfAhead value and an alpha, all set by the
/// constructor.
/// </summary>
public class _NumFrame
{
	public float mfTime;
	public Vector3 mScale;
	public float mfAhead;
	public float mfAlpha;

    public _NumFrame(float _time, Vector3 _scale, float _ahead, float _alpha)
    {
        mfTime = _time;
        mScale = _scale;
        mfAhead = _ahead;
        mfAlpha = _alpha;
    }
};
