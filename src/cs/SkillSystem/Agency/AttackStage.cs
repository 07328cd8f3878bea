/*
 * Base attack phase of a skill. On EnterStage it finds the point projectiles leave from, lets the
 * subclass refresh its parameters, then fires once at once or repeatedly through a pooled timer.
 * The constructor picks the mode. Skills with more than one attack wave, fallop 2, or the
 * ThunderPos or ArrowsPos process get a timer, except ThunderB and only when a Timer instance
 * exists. IntervalAttack then calls OnAttack every mfInterval until mnTotal calls are made. Fly
 * effects are kept in mThrowOutEffects so they can be retimed and unloaded before the next attack
 * and on Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IAttackStage
{
    protected SkillDB mSkillDB;
    protected ISkill pSkill;
    protected Actor mAttacker;
    protected TUnit mTUnit;
    protected GameTimerCallBack mAttackTimer;
    protected float mfInterval;
    protected int mnTotal;
    protected int mnCount;
    protected List<Actor> mTargets;
    protected Dictionary<int, Effect> mThrowOutEffects;
    protected bool mbMWave;
    protected Vector3 mAttackPos;
    protected List<Actor> mTempActors;

    public IAttackStage(ISkill skill, SkillDB skilldb)
    {
        pSkill = skill;
        mSkillDB = skilldb;

        if (mSkillDB.atkws > 1 || mSkillDB.fallop == 2 ||
            mSkillDB.process == (int)enumSkillProcess.SP_ThunderPos ||
            mSkillDB.process == (int)enumSkillProcess.SP_ArrowsPos)
        {
            if (mSkillDB.process != (int)enumSkillProcess.SP_ThunderB &&
                Timer.msInst != null)
            {
                mTUnit = Timer.msInst.GetTimer();
                mAttackTimer = new GameTimerCallBack(IntervalAttack);
            }
        }
        if (mSkillDB.flyeffect > 0)
        {
            // The effect map exists only for skills with a fly effect; every use checks it for
            // null.
            mThrowOutEffects = new Dictionary<int, Effect>();
        }
        mTempActors = new List<Actor>();
    }
    public virtual void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        mAttacker = attacker;
        if (mAttacker != null)
        {
            Attack();
        }
        else
        {
            Utility.LogError("Attacker is Null");
            pSkill.AbortSkill();
        }
    }
    private void Attack()
    {
        if (mThrowOutEffects != null && mThrowOutEffects.Count > 0)
        {
            ClearEffect();
        }
        if (mAttacker != null)
        {
            // Anchor ids 15 and above are looked up in the scene; lower ids are anchors on the
            // attacker.
            if (mSkillDB.flyanchor >= 15)
            {
                mAttackPos = Scene.GetAnchor(mSkillDB.flyanchor);
            }
            else
            {
                Transform trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
                mAttackPos = trans.position;
            }
            // Runs before the timer is set up, so the mfInterval and mnTotal it sets apply to this
            // attack.
            UptParam();
            if (mTUnit != null)
            {
                mTUnit.Init(mAttackTimer, 0f, mfInterval, UTMode.Comm);
                mTUnit.Resume();   
            }
            else
            {
                // The single-shot path passes true for both flags. Timed calls pass false for the
                // first flag, and true for the second only on the last tick.
                OnAttack(true, true);
            }
        }
        else
        {
            pSkill.AbortSkill();
        }
    }
    private void IntervalAttack()
    {
        // With mnTotal 3, the ticks at counts 0 and 1 pass false. The tick at count 2 passes true
        // and pauses the timer, leaving mnCount at 3.
        bool b = mnCount + 1 >= mnTotal;
        OnAttack(false, b);
        mnCount++;
        if (b)
        {
            mTUnit.Pause();
        }
    }
    protected abstract void UptParam();
    protected abstract void OnAttack(bool ba, bool bl); 
    private void ClearEffect()
    {
        if (mThrowOutEffects != null)
        {
            foreach (KeyValuePair<int, Effect> kv in mThrowOutEffects)
            {
                if (kv.Value != null)
                {
                    Effect.UnLoad(kv.Value, 0f, true);
                }
            }
            mThrowOutEffects.Clear();
        }
    }
    /// <summary>
    /// Only pauses the timer; effects already thrown are left alone.
    /// </summary>
    public virtual void Break()
    {
        if (mTUnit != null)
        {
            mTUnit.Pause();
        }
    }
    public virtual void Abort()
    {
        Break();
    }
    
    public virtual void SetUTMode(UTMode utm)
    {
        if (mTUnit != null)
        {
            mTUnit.SetUTMode(utm);
        }
        if (mThrowOutEffects != null)
        {
            foreach (KeyValuePair<int, Effect> kv in mThrowOutEffects)
            {
                if (kv.Value != null)
                {
                    kv.Value.SetUTMode(utm);
                }
            }
        }
    }
    public abstract void Hit(Vector3 pos);
    /// <summary>
    /// Kills the pooled timer unit rather than just pausing it, then clears the targets and unloads
    /// all fly effects.
    /// </summary>
    public virtual void Dispose()
    {
        mSkillDB = null;
        pSkill = null;
        mAttacker = null;
        if (mTUnit != null)
        {
            mTUnit.Die(); 
            mTUnit = null;
        }
        mAttackTimer = null;
        if (mTargets != null)
        {
            mTargets.Clear();
            mTargets = null;
        }
        ClearEffect();
    }
}
