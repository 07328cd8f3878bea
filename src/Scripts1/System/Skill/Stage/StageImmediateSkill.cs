/*
 * Breakable stage for a skill that attacks right away, optionally after a flash move. For process
 * 8, a FlashTo receives this stage as its IFlashOver and handles the move; otherwise FlashOver
 * runs directly. FlashOver plays the attack animation, then calls Attack either at once or after
 * atkdelay on a timer. Attack loads the attack effect before the base attack runs.
 */
using UnityEngine;

public class StageImmediateSkill : IBreakStage, IFlashOver
{
    private IFlashTo mFlashTo;

    public StageImmediateSkill(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
        if (mSkillDB.process == 8)
        {
            mFlashTo = new FlashTo(this, skill, skilldb);
        }

        // The delay callback is created only when a delay is configured, which is the only case
        // where FlashOver schedules it.
        if (mSkillDB.atkdelay > 0f)
        {
            mDelayCB = DelayCB;
        }
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        base.EnterStage(attacker, selActor, selPos);

        if (mFlashTo != null)
        {
            /// 需要特殊处理位移
            mFlashTo.EnterStage(attacker, selActor, selPos);
        }
        else
        {
            FlashOver(attacker, selActor, selPos);
        }
    }

    public void FlashOver(Actor attacker, Actor selActor, Vector3 selPos)
    {
        if (mSkillDB.atkanim > 0)
        {
            // Animation and delay run on the stage's stored attacker, not on the attacker
            // argument.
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
        Attack();
    }

    public override void Attack()
    {

        if (mSkillDB.atkeffect > 0)
        {
            // Falls back to the attacker's own transform when the fly anchor is missing.
            Transform trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
            if (trans == null)
            {
                trans = mAttacker.GetTrans();
            }
            Vector3 pos = trans.position;
            // Shifts the effect 200 units toward negative z from the anchor position.
            pos.z -= 200;
            // For this one effect id, a left-facing attacker loads the id and any other facing
            // loads the next id. Every other effect is rotated to the attacker's facing.
            if (mSkillDB.atkeffect == 101209)
            {
                if (mAttacker.GetDirection() == AHeadDir.Left)
                {
                    Effect.Load(mSkillDB.atkeffect, pos, Quaternion.identity);
                }
                else
                {
                    Effect.Load(mSkillDB.atkeffect + 1, pos, Quaternion.identity);
                }
            }
            else
            {
                /// 以方向为朝向
                Effect.Load(mSkillDB.atkeffect, pos, mAttacker.GetDirectionRot());
            }
        }
        base.Attack();
    }
    /// <summary>
    /// While a flash move is set up, its breakable state replaces the base one.
    /// </summary>
    public override bool InBreakable()
    {
        if (mFlashTo != null)
        {
            return mFlashTo.InBreakable();
        }
        else
        {
            return base.InBreakable();
        }
    }

    public override void Break()
    {
        base.Break();
        if (mFlashTo != null)
        {
            mFlashTo.Break();
        }
    }

    public override void Dispose()
    {
        if (mFlashTo != null)
        {
            mFlashTo = null;
        }
        base.Dispose();
    }
}
