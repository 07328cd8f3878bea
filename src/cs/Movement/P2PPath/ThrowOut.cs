/*
 * Moves a thrown object from its start toward an end point over time. Both trace classes run their
 * base EnterStage, then take a path from GetIdlePath and initialise it with the fly type, speed,
 * acceleration, end, target and rotate flag. NewPath decides which path class that is: a straight
 * P2PLinePath, or a P2PCurvePath built on the polyline P2PCurveDB returns for the bezier number.
 * On each OnUpdate a path computes the distance covered so far from speed, acceleration and
 * elapsed time and places the object along the line or curve. It returns true once that distance
 * reaches the straight start-to-end length.
 */
using UnityEngine;

// 抛射物到达或途经时的通知
public interface IThrower
{
    void Arriving(int seq, Vector3 pos, bool arrived);
}

// 直线弹道
public class ThrowOut_P2PLine : IThrowOutTrace
{
    public ThrowOut_P2PLine(enumThrowOutFixType fixtype, float speed, float a) : base(fixtype, speed, a) {}
    public ThrowOut_P2PLine(enumThrowOutFixType fixtype, float speed, float a, bool rot) : base(fixtype, speed, a, rot) {}

    public override void EnterStage(IThrower thrower, Transform throwee, int seq, Vector3 end, Transform target)
    {
        base.EnterStage(thrower, throwee, seq, end, target);
        GetIdlePath().Init(throwee, seq, mFixType, mfFlySpeed, mfAccel, end, target, mbRot);
    }

    protected override P2PPath NewPath()
    {
        return new P2PLinePath();
    }
}

// 贝塞尔曲线弹道，曲线取自 P2PCurveDB
public class ThrowOut_P2PCurve : IThrowOutTrace
{
    private int mnBezier;

    public ThrowOut_P2PCurve(enumThrowOutFixType fixtype, int bezier, float speed, float a) : base(fixtype, speed, a)
    {
        mnBezier = bezier;
    }

    public override void EnterStage(IThrower thrower, Transform throwee, int seq, Vector3 end, Transform target)
    {
        base.EnterStage(thrower, throwee, seq, end, target);
        GetIdlePath().Init(throwee, seq, mFixType, mfFlySpeed, mfAccel, end, target, mbRot);
    }

    protected override P2PPath NewPath()
    {
        // The curve shape comes from the bezier number given at construction, so every path this
        // trace creates follows the same base polyline.
        return new P2PCurvePath(P2PCurveDB.GetBasePolyLine(mnBezier));
    }
}

// 从起点飞向目标点，s = v*t + a*t*t/2
public class P2PLinePath : P2PPath
{
    protected float Distance()
    {
        return mfSpeed * mCostTime + 0.5f * mfAccel * mCostTime * mCostTime;
    }

    protected override bool OnUpdate()
    {
        Vector3 full = mTargetPos - mBeginPos;
        float dis = Distance();
        // Worked case: speed 4, acceleration 2, one second elapsed gives 4 + 0.5*2*1 = 5; with
        // start and end 5 apart this returns true without moving the object this update.
        if (dis >= full.magnitude)
        {
            return true;
        }
        Vector3 pos = mBeginPos + full.normalized * dis;
        // Turning only when the position changes keeps LookRotation from being given a zero
        // vector.
        if (mbRot && pos != mThrowee.position)
        {
            mThrowee.rotation = Quaternion.LookRotation(pos - mThrowee.position);
        }
        mThrowee.position = pos;
        return false;
    }

    public override void Dispose()
    {
        mThrowee = null;
        mTarget = null;
        mPolyLine = null;
    }
}

// 单位曲线(从原点到(1,0,0))按起终点旋转缩放
public class P2PCurvePath : P2PLinePath
{
    public P2PCurvePath(PolylinePathway polyline)
    {
        mPolyLine = polyline;
    }

    protected override bool OnUpdate()
    {
        Vector3 mvec = mTargetPos - mBeginPos;
        float len = mvec.magnitude;
        float dis = Distance();
        if (dis >= len)
        {
            return true;
        }
        Vector3 pvec = mvec;
        pvec.y = 0;
        // The travelled fraction of the straight distance is applied to the polyline's own length;
        // at half the straight distance, the object is half way along the curve's path.
        Vector3 ps = mPolyLine.MapPathDistanceToPoint(mPolyLine.GetTotalPathLength() * dis / len);
        // The unit curve is turned from the x axis to the horizontal flight direction, tilted from
        // there to the real direction, scaled by the flight length and moved to the start. For a
        // flight from the origin to (0,0,10), the curve point (0.5,0.2,0) becomes (0,2,5), so the
        // curve's y offset stays vertical.
        ps = Quaternion.FromToRotation(pvec, mvec) * (Quaternion.FromToRotation(Vector3.right, pvec) * ps) * len + mBeginPos;
        if (mbRot && ps != mThrowee.position)
        {
            mThrowee.rotation = Quaternion.LookRotation(ps - mThrowee.position);
        }
        mThrowee.position = ps;
        return false;
    }
}
