/*
 * Settles one hit of a skill against every target in a CSkillHurtData, using the attacker's
 * Property and the skill's SkillDB row. HurtBalance computes one base value, then revives, heals
 * or damages each target. Targets still alive afterwards get the hit effect, sound and reaction
 * from Behit and the skill's buffs from AddBuffs. Random.value drives crits, dodges and buff
 * chances.
 */
using System.Collections.Generic;
using UnityEngine;

// 一次命中的数据
public class CSkillHurtData
{
    public float delay;
    public bool active;
    public Actor attacker;
    public Vector3 atkpos;
    public int skillid;
    public int atkth;
    public bool belast;
    public List<Actor> allTargets;
}

/// <summary>
/// 伤害结算: output 1 物理伤害, 2 魔法伤害, 3 治疗, 5 复活; oparam[0] 攻击力系数(0 视为 1), oparam[1] 固定值
/// </summary>
public class SkillHurt
{
    private IOneHit pOneHit;
    private SkillDB mSkillDB;

    public SkillHurt(IOneHit onehit, SkillDB skilldb)
    {
        pOneHit = onehit;
        mSkillDB = skilldb;
    }

    public void HurtBalance(CSkillHurtData hurt)
    {
        Actor attacker = hurt.attacker;
        if (attacker == null || attacker.GetProperty() == null)
        {
            return;
        }
        Property ap = attacker.GetProperty();
        // Any output other than 1 uses magic stats, heals included.
        bool magic = mSkillDB.output != 1;
        float coef = mSkillDB.oparam[0] > 0f ? mSkillDB.oparam[0] : 1f;
        // Example: magic hurt 200 with oparam [1.5, 30] gives 200 * 1.5 + 30 = 330; with oparam[0]
        // at 0 it gives 230.
        float value = (magic ? ap.mfMHurt : ap.mfPHurt) * coef + mSkillDB.oparam[1];

        for (int i = 0; i < hurt.allTargets.Count; ++i)
        {
            Actor target = hurt.allTargets[i];
            if (target == null || target.GetProperty() == null)
            {
                continue;
            }
            Property tp = target.GetProperty();

            // Revival skips camp and crit checks; the coefficient is clamped to 0..1, so 1.5
            // becomes 1.
            if (mSkillDB.output == 5)
            {
                if (target.IsRevival())
                {
                    target.Revival(Mathf.Clamp01(coef));
                }
                continue;
            }
            if (!target.CanAction(attacker.GetActorCamp(), ActorAction.AA_BeAtk))
            {
                continue;
            }

            bool crit = Random.value < ap.mfCrit;
            // Crit multiplies by 1.5 plus mfCritD: 330 with mfCritD 0.5 becomes 660.
            float val = crit ? value * (1.5f + ap.mfCritD) : value;
            bool died = false;

            if (mSkillDB.output == 3)
            {
                // Heal scales by (1 + attacker mfCure) and (1 + target mfCureB), then truncates to
                // int.
                target.Heal(crit, (int)(val * (1f + ap.mfCure) * (1f + tp.mfCureB)));
            }
            else if (mSkillDB.output == 1 || mSkillDB.output == 2)
            {
                // Dodge chance is target dodge minus attacker hit, so at or below 0 the hit always
                // lands; a miss skips effects and buffs.
                if (Random.value < tp.mfDodge - (magic ? ap.mfMHit : ap.mfPHit))
                {
                    target.Miss(false);
                    continue;
                }
                // Example: 660 * (1 + 0.2 fix) * (1 - 0.25 defence) = 594.
                val *= (1f + (magic ? ap.mfMFix : ap.mfPFix)) * (1f - (magic ? tp.mfMD : tp.mfPD));
                died = target.Hurt(attacker, crit, (int)val);
            }

            // Output values other than 1, 2, 3 and 5 apply no value but still run effects and
            // buffs; a killed target gets neither.
            if (!died)
            {
                Behit(attacker, target, hurt.atkpos);
                AddBuffs(attacker, target, crit, val);
            }
        }
    }

    private void Behit(Actor attacker, Actor target, Vector3 atkpos)
    {
        if (mSkillDB.behiteffect > 0)
        {
            Transform anchor = target.GetAnchor(mSkillDB.behitanchor);
            Effect.Load(mSkillDB.behiteffect, anchor != null ? anchor.position : target.GetPosition(), target.GetDirectionRot());
        }
        if (!string.IsNullOrEmpty(mSkillDB.behitad))
        {
            Audio.msInst.PlayAudioEffect(mSkillDB.behitad);
        }
        // A reaction needs a positive type and a living target that can play hit animations and
        // passes CheckBehitDisp; type 6 and unlisted types do nothing.
        if (mSkillDB.behitdisp <= 0 || target.IsDead() || !target.CanAction(ActorAction.AA_BeAtkAnim) || !target.CheckBehitDisp(mSkillDB.behitdisp))
        {
            return;
        }
        Vector3 dir = target.GetPosition() - atkpos;
        switch (mSkillDB.behitdisp)
        {
            case 1: target.BehitState(mSkillDB.broken > 0, AnimType.An_BeHit1); break;
            case 2: target.HitBack(dir, mSkillDB.bddis); break;
            case 3: target.HitShock(dir, mSkillDB.bddis); break;
            case 4: target.HitThrow(dir, mSkillDB.bddis); break;
            case 5: target.HitFloat1(mSkillDB.bddis); break;
            case 7: target.HitBeCatch(attacker, target.GetPosition() - attacker.GetPosition(), mSkillDB.bddis); break;
        }
    }

    // 技能附带的buff: buffrate 为触发几率(0 必定触发)，减益buff可被受Debuff闪避
    private void AddBuffs(Actor attacker, Actor target, bool crit, float val)
    {
        Property ap = attacker.GetProperty();
        for (int j = 0; j < mSkillDB.buff.Length; ++j)
        {
            if (mSkillDB.buff[j] <= 0)
            {
                continue;
            }
            Buff buff = BuffMgr.msInst.GetBuffPtr(mSkillDB.buff[j]);
            BuffDB db = buff.GetBuffDB();
            // A failed buffrate roll skips the buff, and so does a dodged debuff (buffdisplay 2).
            if (db.buffrate > 0f && Random.value >= db.buffrate
                || db.buffdisplay == 2 && Random.value < target.GetProperty().mfDBDodge - ap.mfDBHit)
            {
                continue;
            }
            // Strength is the hit value times param[0] (0 counts as 1), truncated: 594 and 0.1
            // give 59.
            db.Set(crit, (int)(val * (db.param[0] > 0f ? db.param[0] : 1f)));
            buff.Init(mSkillDB.id);
            target.AddBuff(attacker, ap, buff);
        }
    }

    public void Dispose()
    {
        pOneHit = null;
        mSkillDB = null;
    }
}
