/*
 * Static helpers around SkeletonAnimation for playing, looping, stopping and measuring Spine
 * animations; each one logs an error and returns early when the component is missing.
 */
using UnityEngine;


public class SpineAnim : MonoBehaviour
{
    public static float Play(SkeletonAnimation _skeletonAnimation, string _name, bool _loop = false, float _timeScale = 0.8f)
    {
        if (null == _skeletonAnimation)
        {
            Debug.LogError("_skeletonAnimation value null");
            return -1;
        }
        _skeletonAnimation.loop = _loop;
        _skeletonAnimation.timeScale = _timeScale;
        // Clearing the name first makes the next assignment differ from the current value even
        // when _name is already set.
        _skeletonAnimation.AnimationName = null;
        _skeletonAnimation.AnimationName = _name;
        // Returns the animation length, or -1 for a missing component, whereas
        // GetSkeletonAnimationLeng returns 0 in that case.
        return _skeletonAnimation.GetAnimationLength(_name);
    }

    public static void Play(SkeletonAnimation _skeletonAnimation, string _name, float _timeScale)
    {
        if (null == _skeletonAnimation)
        {
            Debug.LogError("_skeletonAnimation value null");
            return;
        }
        // Always loops, and unlike the other overload it does not clear the name first.
        _skeletonAnimation.loop = true;
        _skeletonAnimation.timeScale = _timeScale;
        _skeletonAnimation.AnimationName = _name;
    }

    public static void Stop(SkeletonAnimation _skeletonAnimation)
    {
        if (null == _skeletonAnimation)
        {
            Debug.LogError("_skeletonAnimation value null");
            return;
        }
        _skeletonAnimation.AnimationName = null;
    }

    public static float GetSkeletonAnimationLeng(SkeletonAnimation _skeletonAnimation, string _animName)
    {
        // Unity's bool conversion also treats a destroyed component as missing.
        if (!_skeletonAnimation)
        {
            Debug.LogError("_skeletonAnimation value null");
            return 0;
        }
        if (null == _animName || string.Empty == _animName)
        {
            Debug.LogError("_animName value null");
            return 0;
        }
        return _skeletonAnimation.GetAnimationLength(_animName);
    }
}
