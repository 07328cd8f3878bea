/*
 * Builds sampled Bezier curves and caches them as shared PolylinePathway objects. Each supported
 * curve number maps to a cubic curve from the origin to (1,0,0) with two fixed inner control
 * points. The curve is sampled at mSamplingRate+1 evenly spaced parameter values. A pathway is
 * created on its first request, and every later caller gets the same instance.
 */
using UnityEngine;

public class P2PCurveDB
{
    public P2PCurveDB(){}
    
    /// <summary>
    /// 15 intervals give 16 samples at t = 0, 1/15, …, 1. Curves already cached keep the rate they
    /// were built with.
    /// </summary>
    private static int mSamplingRate = 15;
    
    private static PolylinePathway mPolyLine1 = null;
    private static Vector3 mPL1_P1 = new Vector3(0.3f, 0.108f, 0f);
    private static Vector3 mPL1_P2 = new Vector3(0.68f, 0.09f, 0f);

    private static PolylinePathway mPolyLine2 = null;
    private static Vector3 mPL2_P1 = new Vector3(0.12f, 0.15f, 0f);
    private static Vector3 mPL2_P2 = new Vector3(0.40f, 0.20f, 0f);

    private static PolylinePathway mPolyLine10 = null;
    private static Vector3 mPL10_P1 = new Vector3(0.29f, 0.8f, 0f);
    private static Vector3 mPL10_P2 = new Vector3(0.47f, 0.75f, 0f);
    private static PolylinePathway mPolyLine11 = null;
    private static Vector3 mPL11_P1 = new Vector3(0.14f, 1.42f, 0f);
    private static Vector3 mPL11_P2 = new Vector3(0.40f, 0.98f, 0f);

    /// <summary>
    /// Only the numbers 1, 2, 10 and 11 are defined. Any other number logs an error and returns
    /// null, so callers must handle null.
    /// </summary>
    public static PolylinePathway GetBasePolyLine(int numth)
    {
        if (numth == 1)
        {
            if (mPolyLine1 == null)
            {
                mPolyLine1 = new PolylinePathway(mSamplingRate + 1, 
                GenerateBezer(Vector3.zero, mPL1_P1, mPL1_P2, Vector3.right));
            }
            return mPolyLine1;
        }
        else if (numth == 2)
        {
            if (mPolyLine2 == null)
            {
                mPolyLine2 = new PolylinePathway(mSamplingRate + 1,
                GenerateBezer(Vector3.zero, mPL2_P1, mPL2_P2, Vector3.right));
            }
            return mPolyLine2;
        }
        else if (numth == 10)
        {
            if (mPolyLine10 == null)
            {
                mPolyLine10 = new PolylinePathway(mSamplingRate + 1,
                GenerateBezer(Vector3.zero, mPL10_P1, mPL10_P2, Vector3.right));
            }
            return mPolyLine10;
        }
        else if (numth == 11)
        {
            if (mPolyLine11 == null)
            {
                mPolyLine11 = new PolylinePathway(mSamplingRate + 1,
                GenerateBezer(Vector3.zero, mPL11_P1, mPL11_P2, Vector3.right));
            }
            return mPolyLine11;
        }
        Utility.LogError("Un-defined Bezier curve: " + numth);
        return null;
    }
    public static Vector3[] GenerateBezer(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3)
    {
        Vector3[] finalV3 = new Vector3[mSamplingRate + 1];
        for (int i = 0; i <= mSamplingRate; i++)
        {
            // The 1f forces float division; for example i = 3 gives t = 0.2.
            float t = i * 1f / mSamplingRate;
            // Cubic Bernstein weights. At t = 0 only P0 counts and at t = 1 only P3, so the
            // endpoints are exact. At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
            finalV3[i] = P0 * Mathf.Pow(1 - t, 3) +
                        P1 * 3 * t * Mathf.Pow(1 - t, 2) +
                        P2 * 3 * Mathf.Pow(t, 2) * (1 - t) +
                        P3 * Mathf.Pow(t, 3);
        }
        return finalV3;
    }
    /// <summary>
    /// Quartic variant with five control points and binomial weights 1, 4, 6, 4, 1. GetBasePolyLine
    /// uses only the cubic form.
    /// </summary>
    public static Vector3[] GenerateBezer(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, Vector3 P4)
    {
        Vector3[] finalV3 = new Vector3[mSamplingRate + 1];
        for (int i = 0; i <= mSamplingRate; i++)
        {
            float t = i * 1f / mSamplingRate;
            finalV3[i] = P0 * Mathf.Pow(1 - t, 4) +
                        P1 * 4 * t * Mathf.Pow(1 - t, 3) +
                        P2 * 6 * Mathf.Pow(t, 2) * Mathf.Pow(1 - t, 2) +
                        P3 * 4 * Mathf.Pow(t, 3) * (1 - t) +
                        P4 * Mathf.Pow(t, 4);
        }
        return finalV3;
    }
}
