/*
 * Moves thrown objects toward an end point or a target using a pool of P2PPath objects, and
 * reports their progress to an IThrower. EnterStage stores the thrower and subscribes OnUpdate to
 * the game update event once. Subclasses get paths through GetIdlePath, which reuses an idle path
 * or builds one with NewPath. On each update every busy path is stepped, and the thrower hears
 * Arriving with true when a path finishes and false while it is still moving. When no path is busy
 * any more the listener is removed, so the next EnterStage subscribes again.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IThrowOutTrace
{
    protected enumThrowOutFixType mFixType;
    protected float mfFlySpeed;
    protected float mfAccel;
    protected bool mbRot;
    protected IThrower mThrower;
    protected List<P2PPath> mP2PPaths;
    /// <summary>
    /// Keeps the same update listener from being added twice, and tells Dispose whether there is a
    /// listener to remove.
    /// </summary>
    protected bool mbListening;
    protected UTMode mUTMode;
    protected GameEventCallBack mGameEventCallBack;

    public IThrowOutTrace(enumThrowOutFixType fixtype, float speed, float a)
    {
        mbRot = true;
        Init(fixtype, speed, a);
    }
    public IThrowOutTrace(enumThrowOutFixType fixtype, float speed, float a, bool rot)
    {
        mbRot = rot;
        Init(fixtype, speed, a); 
    }
    private void Init(enumThrowOutFixType fixtype, float speed, float a)
    {
        mFixType = fixtype;
        mfFlySpeed = speed;
        mfAccel = a;
        mP2PPaths = new List<P2PPath>();
        // Created once and kept, so the identical delegate instance can later be removed from the
        // event.
        mGameEventCallBack = new GameEventCallBack(OnUpdate);
    }
    public void SetSpeed(float speed)
    {
        mfFlySpeed = speed;
    }
    public float GetSpeed()
    {
        return mfFlySpeed;
    }
    public float GetAccel()
    {
        return mfAccel;
    }
    /// <summary>
    /// Applies to paths that exist now; paths handed out later get the stored mode in GetIdlePath.
    /// </summary>
    public void SetUTMode(UTMode utm)
    {
        mUTMode = utm;
        for (int i = 0; i < mP2PPaths.Count; i++)
        {
            mP2PPaths[i].SetUTMode(mUTMode);
        }
    }
    public virtual void EnterStage(IThrower thrower, Transform throwee, int seq, Vector3 end, Transform target)
    {
        mThrower = thrower;
        if (!mbListening)
        {
            mbListening = true;
            Events.msInst.AddEventListener(enumGameEvent.GE_Update, mGameEventCallBack); 
        }
    }
    /// <summary>
    /// Returns the first idle path in list order, or appends a new one. The list only grows until
    /// Dispose. The returned path is still idle until the caller calls its Init.
    /// </summary>
    protected P2PPath GetIdlePath()
    {
        P2PPath path = null;
        for (int i = 0; i < mP2PPaths.Count; i++)
        {
            if (mP2PPaths[i].GetState() == enumP2PPathState.P2P_Idle)
            {
                path = mP2PPaths[i];
                break;
            }
        }
        if (path == null)
        {
            path = NewPath();
            mP2PPaths.Add(path);
        }
        path.SetUTMode(mUTMode);
        return path;
    }
    protected abstract P2PPath NewPath();
    protected void OnUpdate(object sender)
    {
        // The update event passes the elapsed time as a boxed float; any other sender type makes
        // this cast throw.
        float f = (float)(sender);
        for (int i = 0; i < mP2PPaths.Count; i++)
        {
            if (mP2PPaths[i].GetState() == enumP2PPathState.P2P_Busy)
            {
                if (mP2PPaths[i].OnUpdate(f))
                {
                    Arriving(mP2PPaths[i].Seq(), mP2PPaths[i].Pos(), true);
                    // Checked after each finishing path, so the listener is dropped during the
                    // same update in which the last busy path lands.
                    if (IsAllArrived())
                    {
                        Events.msInst.RemoveEventListener(enumGameEvent.GE_Update, mGameEventCallBack);
                        mbListening = false;
                    }
                } 
                else
                {
                    Arriving(mP2PPaths[i].Seq(), mP2PPaths[i].Pos(), false); 
                }
            }
        }
    }
    public void Arriving(int seq, Vector3 pos, bool arrived)
    {
        if (mThrower != null)
        {
            mThrower.Arriving(seq, pos, arrived);
        }
    } 
    protected bool IsAllArrived()
    {
        for (int i = 0; i < mP2PPaths.Count; i++)
        {
            if (mP2PPaths[i].GetState() == enumP2PPathState.P2P_Busy)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Busy paths are set idle and reported to the thrower as arrived. The update listener stays
    /// registered.
    /// </summary>
    public void Stop()
    {
        for (int i = 0; i < mP2PPaths.Count; i++)
        {
            if (mP2PPaths[i].GetState() == enumP2PPathState.P2P_Busy)
            {
                mP2PPaths[i].Stop();
                Arriving(mP2PPaths[i].Seq(), mP2PPaths[i].Pos(), true);
            }
        }
    }
    /// <summary>
    /// After this the path list is null, so the object cannot be reused.
    /// </summary>
    public void Dispose()
    {
        if(mbListening)
        {
            Events.msInst.RemoveEventListener(enumGameEvent.GE_Update, mGameEventCallBack);
            mbListening = false;
        }
        mThrower = null;
        for (int i = 0; i < mP2PPaths.Count; i++)
        {
            mP2PPaths[i].Dispose();
        }
        mP2PPaths.Clear();
        mP2PPaths = null;
        mGameEventCallBack = null;
    }
}
