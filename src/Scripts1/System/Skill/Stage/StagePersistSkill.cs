/*
 * Breakable channelled stage. After an optional start animation it plays the process audio, starts
 * the channel animation, and schedules OverCB after chantime; InBreakable stays true throughout.
 * Break cancels that timer, stops the audio, and clears the flag before the base break. OverCB
 * clears the flag and stops looping audio when the channel ends on its own.
 */
using UnityEngine;

public class StagePersistSkill : IBreakStage
{
    private bool mbInPersist;

    /// <summary>
    /// Handle of the channel-end timer, kept so SetUTMode can change its time mode while it runs.
    /// </summary>
    private TCallBack mOverTCallBack;

    private GameTimerCallBack mOverCB;

    public StagePersistSkill(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
        mDelayCB = DelayCB;
        mOverCB = OverCB;
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        base.EnterStage(attacker, selActor, selPos);

        mbInPersist = true;
        // Timing of DelayCB: with an attack animation and no channel animation, after atkdelay, or
        // at once if there is none. With both animations, after the attack animation's length, so
        // channelling starts as it finishes. Without an attack animation, at once.
        if (mSkillDB.atkanim > 0)
        {
            attacker.PlayAnimation((AnimType)mSkillDB.atkanim, false, 1f);
            if (mSkillDB.chananim <= 0)
            {
                if (mSkillDB.atkdelay > 0f)
                {
                    mTCallBack = Timer.msInst.CallBack(mDelayCB, mSkillDB.atkdelay, UTMode.Comm);
                }
                else
                {
                    DelayCB();
                }
            }
            else
            {
                mTCallBack = Timer.msInst.CallBack(mDelayCB,
                  attacker.GetAnimationLength((AnimType)mSkillDB.atkanim), UTMode.Comm);
            }
        }
        else
        {
            DelayCB();
        }
    }

    private void DelayCB()
    {
        if (!string.IsNullOrEmpty(mSkillDB.procad))
        {
            // The audio is bounded by chantime and loops when procloop is above 0.
            Audio.msInst.PlayAudioEffectWithBreak(mAttacker.GetEntityId(), mSkillDB.procad, mSkillDB.chantime, (mSkillDB.procloop > 0));
        }

        Attack();
    }

    public override void Attack()
    {
        if (mSkillDB.chananim > 0)
        {
            mAttacker.PlayAnimation((AnimType)mSkillDB.chananim, true, 1f);
        }
        
        // For example, chantime 3 ends the channel three seconds later in common time mode.
        mOverTCallBack = Timer.msInst.CallBack(mOverCB, mSkillDB.chantime, UTMode.Comm);

        base.Attack();
    }

    private void OverCB()
    {
        // Only looping audio needs an explicit stop when the channel ends naturally.
        if (!string.IsNullOrEmpty(mSkillDB.procad) && mSkillDB.procloop > 0)
        {
            Audio.msInst.BreakAudioEffect(mAttacker.GetEntityId(), mSkillDB.procad);
        }

        mbInPersist = false;
    }

    public override void Break()
    {
        mOverTCallBack = null;
        Timer.msInst.RmCallBack(mOverCB);

        if (!string.IsNullOrEmpty(mSkillDB.procad))
        {
            Audio.msInst.BreakAudioEffect(mAttacker.GetEntityId(), mSkillDB.procad);
        }

        mbInPersist = false;

        base.Break();
    }

    public override bool InBreakable()
    {
        return mbInPersist;
    }

    public override void SetUTMode(UTMode utm)
    {
        base.SetUTMode(utm);
        if (mOverTCallBack != null)
        {
            mOverTCallBack.mUTMode = utm;
        }
    }

    public override void Dispose()
    {
        mOverTCallBack = null;
        mOverCB = null;
        base.Dispose();
    }
}
