/*
 * Base for a skill instance. It loads the SkillDB by id, holds the stage objects that subclasses
 * create (cast, break, attack, one-hit) and exposes values derived from the data. Subclasses
 * implement casting, preparing, attacking, hitting, aborting and breaking. SetUTMode passes a time
 * mode on to the stages. Dispose tears the stages down and removes the pending free-skill
 * callback. FreeSkill is the timer callback that returns the skill to idle in the common time
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ISkill
{
    protected uint mnIdentity;
    protected enumSkillState menumSkillState;
    protected SkillDB mSkillDB;
    protected UTMode mUTMode;
    
    protected ICastSkillStage pCastSkillStage;
    protected IBreakStage pBreakStage;
    protected IAttackStage pAttackStage;
    protected IOneHit pIOneHit;
    protected bool mbFree;
    protected GameTimerCallBack mFreeSkill;

    public abstract float CastSkill(Actor attacker);
    public abstract float CastSkill(Actor attacker, Actor selactor);
    public abstract float CastSkill(Actor attacker, Vector3 selpos);
    public abstract bool Prepare(Actor attacker, Actor selactor, Vector3 selpos);
    public abstract bool Attack(Actor attacker, Actor selactor, Vector3 selpos);
    public abstract bool Hit(Actor attacker, Vector3 atkpos, List<Actor> allTargets, int atkth, bool belast);
    public abstract bool Remain(Actor attacker, List<Actor> allTargets, bool belast);
    public abstract void AbortSkill();
    public abstract void BreakSkill(); 
    public ISkill(int skillid)
    {
        mSkillDB = new SkillDB(skillid);
        menumSkillState = enumSkillState.ST_Idle;
        // The delegate is created once so the same instance can be scheduled and later removed in
        // Dispose.
        mFreeSkill = new GameTimerCallBack(FreeSkill);
    }
    public SkillDB GetSkillDB()
    {
        return mSkillDB;
    }
    /// <summary>
    /// A fresh id is requested on each call; before the first call the identity is the uint
    /// default, 0.
    /// </summary>
    public void SetIdentity()
    {
        mnIdentity = Utility.RequestId();
    }
    public uint GetIdentity()
    {
        return mnIdentity;
    }
    public int GetSkillId()
    {
        return mSkillDB.id;
    }
    public enumSkillState GetSkillState()
    {
        return menumSkillState;
    }
    public float CD()
    {
        return mSkillDB.cd;
    }
    public float MP()
    {
        return mSkillDB.costmp;
    }
    public ICastSkillStage GetCastSkillStagePtr()
    {
        return pCastSkillStage;
    }

    /// <summary>
    /// Item and passive skills last for the attack animation, or 0 without one. A proactive skill
    /// with a channel animation lasts atkdelay + chantime (0.3 + 2 gives 2.3). With only an attack
    /// animation it lasts that animation's length, and with none it lasts chantime. Any other type
    /// gets 1.5.
    /// </summary>
    protected float PersistTime(Actor attacker)
    {
        if (mSkillDB.type == (int)enumSkillType.ST_Item)
        {
            if (mSkillDB.atkanim > 0)
            {
                return attacker.GetAnimationLength((AnimType)mSkillDB.atkanim);
            }
            else
            {
                return 0f;
            }
        }
        else if (mSkillDB.type == (int)enumSkillType.ST_Proactive)
        {
            if (mSkillDB.atkanim > 0)
            {
                if (mSkillDB.chananim > 0)
                {
                    return mSkillDB.atkdelay + mSkillDB.chantime;
                }
                else
                {
                    return attacker.GetAnimationLength((AnimType)mSkillDB.atkanim);
                }
            }
            else
            {
                return mSkillDB.chantime;
            }
        }
        else if (mSkillDB.type == (int)enumSkillType.ST_Passive)
        {
            if (mSkillDB.atkanim > 0)
            {
                return attacker.GetAnimationLength((AnimType)mSkillDB.atkanim);
            }
            else
            {
                return 0f;
            }
        }
        return 1.5f;
    }
    /// <summary>
    /// Relies on the break stage having been set; unlike the other methods, this one does not check
    /// for null.
    /// </summary>
    public bool InBreakable()
    {
        return pBreakStage.InBreakable();
    }
    /// <summary>
    /// Stages that are null are skipped; the cast stage is not given the mode.
    /// </summary>
    public virtual void SetUTMode(UTMode utm)
    {
        mUTMode = utm;
        if (pBreakStage != null)
        {
            pBreakStage.SetUTMode(utm);
        }
        if (pAttackStage != null)
        {
            pAttackStage.SetUTMode(utm);
        }
        if (pIOneHit != null)
        {
            pIOneHit.SetUTMode(utm);
        }
    }
    public virtual void Dispose()
    {
        if (pCastSkillStage != null)
        {
            pCastSkillStage.Dispose();
            pCastSkillStage = null;
        }
        if (pBreakStage != null)
        {
            pBreakStage.Dispose();
            pBreakStage = null;
        }
        if (pAttackStage != null)
        {
            pAttackStage.Dispose();
            pAttackStage = null;
        }
        if (pIOneHit != null)
        {
            pIOneHit.Dispose();
            pIOneHit = null;
        }
        if (mFreeSkill != null)
        {
            // Removing the callback keeps FreeSkill from firing on a skill whose data has been
            // cleared.
            Timer.msInst.RmCallBack(mFreeSkill);
            mFreeSkill = null;
        }
        mSkillDB = null;
    }
    protected void FreeSkill()
    {
        // Going through SetUTMode rather than setting the field means every stage is reset to the
        // common mode as well.
        SetUTMode(UTMode.Comm);
        mbFree = false;
        menumSkillState = enumSkillState.ST_Idle;
    }
}
