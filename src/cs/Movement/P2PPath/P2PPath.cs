/*
 * Holds the state for one point-to-point flight of a thrown Transform. Init marks the path busy,
 * records the start and the destination, and sets the flight time as straight-line distance
 * divided by speed. OnUpdate(float) adds up the elapsed time, refreshes the destination when
 * following a live target, and passes the motion step to the subclass's parameterless OnUpdate,
 * which returns true on arrival. On arrival the object is snapped onto the destination and the
 * path turns idle so its owner can reuse it.
 */
using UnityEngine;

public abstract class P2PPath
{
    protected PolylinePathway mPolyLine;
    protected float mTotalTime;
    protected float mCostTime;
    protected enumP2PPathState menumState;
    protected Transform mThrowee;
    protected int mnSeq;
    protected enumThrowOutFixType mFixType;
    protected bool mbRot;
    protected float mfSpeed;
    protected float mfAccel;
    protected Vector3 mEndPos;
    protected Transform mTarget;
    protected UTMode mUTMode;
    protected Vector3 mTargetPos;
    protected Vector3 mBeginPos; 

    public P2PPath()
    {
        menumState = enumP2PPathState.P2P_Idle;
    }

    public virtual void Init(Transform throwee, int seq, enumThrowOutFixType fixtype, float fspeed, float accel, Vector3 end, Transform target, bool rot)
    {
        menumState = enumP2PPathState.P2P_Busy;
        mThrowee = throwee;
        mnSeq = seq;
        mFixType = fixtype;
        mbRot = rot;
        mfSpeed = fspeed;
        mfAccel = accel;
        mEndPos = end;
        mTarget = target;
        // With TOFT_FixActor and a target, the path follows the target's live position; in every
        // other case it flies to the fixed end point.
        if (mFixType == enumThrowOutFixType.TOFT_FixActor && 
            mTarget != null)
        {
            mTargetPos = mTarget.position;
        }
        else
        {
            mTargetPos = mEndPos;
        }
        mBeginPos = mThrowee.position;
        // For example, a distance of 10 at speed 5 gives a total time of 2.
        mTotalTime = (mTargetPos - mBeginPos).magnitude / mfSpeed;
        mCostTime = 0f;
    }
    public enumP2PPathState GetState()
    {
        return menumState;
    }
    public int Seq()
    {
        return mnSeq;
    }
    public Vector3 Pos()
    {
        // Once the thrown object is gone, the last known destination stands in as the position.
        if (mThrowee == null)
        {
            return mEndPos;
        }
        return mThrowee.position;
    }
    public void Stop()
    {
        menumState = enumP2PPathState.P2P_Idle;
    }
    public void SetUTMode(UTMode utm)
    {
        mUTMode = utm;
    }

    public bool OnUpdate(float elapsed)
    {
        if (menumState == enumP2PPathState.P2P_Busy)
        {
            mCostTime += Timer.ToRT(elapsed, mUTMode);
            if (mFixType == enumThrowOutFixType.TOFT_FixActor && mTarget != null)
            {
                mTargetPos = mTarget.position;
                // Copying the target position into mEndPos means Pos() still reports where the
                // target was if the throwee disappears.
                mEndPos = mTargetPos;
            }
            else
            {
                mTargetPos = mEndPos;
            }
            if (mThrowee != null)
            {
                if (OnUpdate())
                {
                    mThrowee.position = mTargetPos;
                    menumState = enumP2PPathState.P2P_Idle;
                    return true;
                }
            }
            else
            {
                // A missing throwee counts as arrived, so the owner receives the final arrival and
                // the path is freed.
                menumState = enumP2PPathState.P2P_Idle;
                return true;
            }
        }
        // Returns false both when the path is idle and when it is still in flight.
        return false;
    }
    protected abstract bool OnUpdate();
    public abstract void Dispose();
}
