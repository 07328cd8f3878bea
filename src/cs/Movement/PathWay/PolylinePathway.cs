/*
 * Holds a copied polyline and answers which point lies a given distance along it. ReInitialize
 * copies the first count points and stores each segment's length at the index of its end point,
 * leaving mLengths[0] at 0 and keeping the sum in mfTotalLength. MapPathDistanceToPoint clamps the
 * distance to the path, walks the segments subtracting their lengths and interpolates inside the
 * one the distance falls in.
 */
using UnityEngine;

// 折线路径: 按路程取点
public class PolylinePathway : Pathway
{
    private int mnCount;
    private Vector3[] mPoints;
    private float[] mLengths;
    private float mfTotalLength;

    public PolylinePathway() {}

    public PolylinePathway(int count, Vector3[] points)
    {
        ReInitialize(count, points);
    }

    public void ReInitialize(int count, Vector3[] points)
    {
        mnCount = count;
        mPoints = new Vector3[count];
        mLengths = new float[count];
        mfTotalLength = 0f;
        for (int i = 0; i < count; i++)
        {
            mPoints[i] = points[i];
            if (i > 0)
            {
                mLengths[i] = (mPoints[i] - mPoints[i - 1]).magnitude;
                mfTotalLength += mLengths[i];
            }
        }
    }

    public float GetTotalPathLength()
    {
        return mfTotalLength;
    }

    public override Vector3 MapPathDistanceToPoint(float pathDistance, out int index)
    {
        // With no points the index is -1 and the origin is returned.
        index = mnCount - 1;
        if (mnCount == 0)
        {
            return Vector3.zero;
        }
        // Example: points (0,0,0), (3,0,0), (3,4,0) give lengths 0, 3, 4 and a total of 7. A
        // distance of 5 passes the first segment, leaving 2, which is half of the second segment,
        // so the result is (3,2,0) with index 2.
        float remaining = Mathf.Clamp(pathDistance, 0f, mfTotalLength);
        for (int i = 1; i < mnCount; i++)
        {
            if (remaining <= mLengths[i])
            {
                index = i;
                // A zero-length segment returns its end point instead of dividing by zero.
                return mLengths[i] > 0f ? Vector3.Lerp(mPoints[i - 1], mPoints[i], remaining / mLengths[i]) : mPoints[i];
            }
            remaining -= mLengths[i];
        }
        return mPoints[mnCount - 1];
    }

    public override Vector3 MapPathDistanceToPoint(float pathDistance)
    {
        int index;
        return MapPathDistanceToPoint(pathDistance, out index);
    }

    public void Dispose()
    {
        mnCount = 0;
        mfTotalLength = 0f;
        mPoints = null;
        mLengths = null;
    }
}
