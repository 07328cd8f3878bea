/*
 * Breakable wind-up stage. It plays the attack animation, waits atkdelay on a timer or proceeds at
 * once, then plays the process audio and calls Attack. InBreakable is true only from entering
 * until that point, or until Break.
 */
using UnityEngine;

public class StagePrepareSkill : IBreakStage
{
    private bool mbInPrepare;
    
    public StagePrepareSkill(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
        if (mSkillDB.atkdelay > 0f)
        {
            mDelayCB = DelayCB;
        }
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        base.EnterStage(attacker, selActor, selPos);

        mbInPrepare = true;

        if (mSkillDB.atkanim > 0)
        {
            mAttacker.PlayAnimation((AnimType)mSkillDB.atkanim, false, 1f);
        }

        if (mSkillDB.atkdelay > 0f)
        {
            mTCallBack = Timer.msInst.CallBack(mDelayCB, mSkillDB.atkdelay, UTMode.Comm);
        }
        else
        {
            DelayCB();
        }
    }

    private void DelayCB()
    {
        // Process 9 skips the audio.
        if (!string.IsNullOrEmpty(mSkillDB.procad) && mSkillDB.process != 9)
        {

            Audio.msInst.PlayAudioEffect(mSkillDB.procad);

        }
        /// prepare is start attack 
        mbInPrepare = false;
        // The flag is cleared before Attack, so the stage stops being breakable as soon as the
        // attack begins.
        Attack();
    }

    public override void Attack()
    {
        base.Attack();
    }

    public override void Break()
    {
        mbInPrepare = false;
        base.Break();
    }

    public override bool InBreakable()
    {
        return mbInPrepare;
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
