/*
 * Channelled attack stage that hits all current targets once per 0.5-second tick for the skill's
 * chant time. It re-fetches targets on every tick, so actors entering or leaving the area are
 * picked up, and the hit counts as last when either ba or bl is set.
 */
using UnityEngine;

public class StageAttack_Radiation : IAttackStage
{
    public StageAttack_Radiation(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
        mfInterval = 0.5f;
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam()
    {
        mfInterval = 0.5f;
        mnCount = 0;
        // The tick count is rounded down; for example, chantime 2.3 gives floor(4.6) = 4 hits.
        mnTotal = Mathf.FloorToInt(mSkillDB.chantime / mfInterval);
    }

    protected override void OnAttack(bool ba, bool bl)
    {
        pSkill.Hit(mAttacker, mAttacker.GetPosition(), 
           pSkill.GetCastSkillStagePtr()
           .FetchSkillTargets(mAttacker), 
           mnCount, 
           (ba || bl));
    }

    public override void Hit(Vector3 pos)
    {
    }

    public override void Break()
    {
        base.Break();
    }

    public override void Abort()
    {
        base.Abort();
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
