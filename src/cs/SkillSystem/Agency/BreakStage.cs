/*
 * Base wind-up phase of a skill. EnterStage records the attacker and the selection and turns the
 * attacker toward the selected actor or point, according to the cast fix type. Attack plays the
 * configured sound and then hands control to the skill's Attack.
 */
using UnityEngine;

public abstract class IBreakStage
{
    protected SkillDB mSkillDB;
    protected ISkill pSkill;
    protected Actor mAttacker;
    protected Actor mSelActor;
    protected Vector3 mSelPos;
    protected TCallBack mTCallBack;
    protected GameTimerCallBack mDelayCB;

    public IBreakStage(ISkill skill, SkillDB skilldb)
    {
        pSkill = skill;
        mSkillDB = skilldb;
    }
    public virtual void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        mAttacker = attacker;
        mSelActor = selActor;
        mSelPos = selPos;
        if (mSkillDB.menumCastFixType == enumCastFixType.CFT_Actor)
        {
            // An actor-targeted cast with no selected actor leaves the attacker's facing
            // unchanged. Other fix types never turn it.
            if (mSelActor != null)
            {
                mAttacker.SetDirection(mSelActor.GetPosition() - mAttacker.GetPosition());
            }
        }
        else if (mSkillDB.menumCastFixType == enumCastFixType.CFT_Point)
        {
            mAttacker.SetDirection(mSelPos - mAttacker.GetPosition());
        }
    }
    public virtual void Attack()
    {
        if (!string.IsNullOrEmpty(mSkillDB.qisad))
        {
            Audio.msInst.PlayAudioEffect(mSkillDB.qisad);
        }
        pSkill.Attack(mAttacker, mSelActor, mSelPos);
    }

    /// <summary>
    /// Acts only when a delay callback has been set: it drops the callback record and removes the
    /// callback from the timer.
    /// </summary>
    public virtual void Break()
    {
        if (mDelayCB != null)
        {
            mTCallBack = null;
            Timer.msInst.RmCallBack(mDelayCB);
        }
    }
    public virtual void Abort()
    {
        Break();
    }
    /// <summary>
    /// The base stage never reports InBreakable as true.
    /// </summary>
    public virtual bool InBreakable()
    {
        return false;
    }
    /// <summary>
    /// Only changes the mode of a pending callback record; without one the call does nothing.
    /// </summary>
    public virtual void SetUTMode(UTMode utm)
    {
        if (mTCallBack != null)
        {
            mTCallBack.mUTMode = utm;
        }
    }
    public virtual void Dispose()
    {
        mSkillDB = null;
        pSkill = null;
        mAttacker = null;
        mSelActor = null;
        mTCallBack = null;
        mDelayCB = null;
    }
}
