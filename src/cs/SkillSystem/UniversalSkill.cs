/*
 * Builds one skill from stage objects chosen once, in the constructor, from its SkillDB: a cast
 * stage, a breakable stage, an attack stage picked by the process type, and a single hit stage.
 * Cast marks the skill busy, hands the chosen actor and point to the cast stage, enters that stage
 * and returns PersistTime. Prepare, Attack and Hit forward their arguments to the matching stage
 * and always report true. Remain schedules the skill's release once the last hit arrives.
 * AbortSkill and BreakSkill stop the breakable and attack stages and release the skill at once.
 */
using System.Collections.Generic;
using UnityEngine;

// 通用技能: 施法 -> 前摇/持续(可打断) -> 攻击 -> 命中 -> 残留，各阶段按技能数据选取
public class UniversalSkill : ISkill
{
    public UniversalSkill(int skillid) : base(skillid)
    {
        pCastSkillStage = new StageCastSkill(this, mSkillDB);

        // The checks run in order, so a channel animation wins over everything. A proactive skill
        // without one gets a prepare stage unless its process is SP_FlashTo. A proactive flash-to
        // skill with chananim 0, and any skill of another type, gets the immediate stage.
        if (mSkillDB.chananim > 0)
        {
            pBreakStage = new StagePersistSkill(this, mSkillDB);
        }
        else if (mSkillDB.type == (int)enumSkillType.ST_Proactive && mSkillDB.process != (int)enumSkillProcess.SP_FlashTo)
        {
            pBreakStage = new StagePrepareSkill(this, mSkillDB);
        }
        else
        {
            pBreakStage = new StageImmediateSkill(this, mSkillDB);
        }

        // Any process value not listed here, SP_FlashTo included, falls to the immediate attack
        // stage.
        switch ((enumSkillProcess)mSkillDB.process)
        {
            case enumSkillProcess.SP_ThrowOut: pAttackStage = new StageAttack_ThrowOut(this, mSkillDB); break;
            case enumSkillProcess.SP_Trace: pAttackStage = new StageAttack_Trace(this, mSkillDB); break;
            case enumSkillProcess.SP_Radiation: pAttackStage = new StageAttack_Radiation(this, mSkillDB); break;
            case enumSkillProcess.SP_AMove: pAttackStage = new StageAttack_AMove(this, mSkillDB); break;
            case enumSkillProcess.SP_Avatar: pAttackStage = new StageAttack_Avatar(this, mSkillDB); break;
            case enumSkillProcess.SP_Chain: pAttackStage = new StageAttack_Chain(this, mSkillDB); break;
            case enumSkillProcess.SP_FlyToTrace: pAttackStage = new StageAttack_FlyToTrace(this, mSkillDB); break;
            case enumSkillProcess.SP_Cycles: pAttackStage = new StageAttack_Cycles(this, mSkillDB); break;
            case enumSkillProcess.SP_Cylinders: pAttackStage = new StageAttack_Cylinders(this, mSkillDB); break;
            case enumSkillProcess.SP_FlashOut: pAttackStage = new StageAttack_FlashOut(this, mSkillDB); break;
            default: pAttackStage = new StageAttack_Immediate(this, mSkillDB); break;
        }

        pIOneHit = new StageHitOn_Immediate(this, mSkillDB);
    }

    public override float CastSkill(Actor attacker)
    {
        return Cast(attacker, null, attacker.GetPosition());
    }

    public override float CastSkill(Actor attacker, Actor selactor)
    {
        // A null selected actor falls back to the attacker's own position as the target point.
        return Cast(attacker, selactor, selactor != null ? selactor.GetPosition() : attacker.GetPosition());
    }

    public override float CastSkill(Actor attacker, Vector3 selpos)
    {
        return Cast(attacker, null, selpos);
    }

    private float Cast(Actor attacker, Actor selactor, Vector3 selpos)
    {
        menumSkillState = enumSkillState.ST_Busy;
        // Clearing mbFree lets Remain schedule exactly one release for this cast.
        mbFree = false;
        SetUTMode(attacker.GetUTMode());
        pCastSkillStage.SetParam(selactor, selpos);
        pCastSkillStage.EnterStage(attacker);
        return PersistTime(attacker);
    }

    public override bool Prepare(Actor attacker, Actor selactor, Vector3 selpos)
    {
        pBreakStage.EnterStage(attacker, selactor, selpos);
        return true;
    }

    public override bool Attack(Actor attacker, Actor selactor, Vector3 selpos)
    {
        pAttackStage.EnterStage(attacker, selactor, selpos);
        return true;
    }

    public override bool Hit(Actor attacker, Vector3 atkpos, List<Actor> allTargets, int atkth, bool belast)
    {
        pIOneHit.EnterStage(attacker, atkpos, allTargets, atkth, belast);
        return true;
    }

    // 最后一击结算后，下一帧技能回到空闲可被复用
    public override bool Remain(Actor attacker, List<Actor> allTargets, bool belast)
    {
        // Remain can be reached several times with belast set, but only the first call while busy
        // and not yet freed schedules the callback. Later calls just return belast.
        if (belast && !mbFree && menumSkillState == enumSkillState.ST_Busy)
        {
            mbFree = true;
            // The delay is 0 and runs under the UT mode stored from the attacker in Cast.
            Timer.msInst.CallBack(mFreeSkill, 0f, mUTMode);
        }
        return belast;
    }

    public override void AbortSkill()
    {
        pBreakStage.Abort();
        pAttackStage.Abort();
        Release();
    }

    public override void BreakSkill()
    {
        pBreakStage.Break();
        pAttackStage.Break();
        Release();
    }

    private void Release()
    {
        // The pending callback is removed before freeing directly, so a release already scheduled
        // by Remain cannot fire again after an abort or break.
        Timer.msInst.RmCallBack(mFreeSkill);
        FreeSkill();
    }
}
