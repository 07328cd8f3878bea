/*
 * Attack stage that applies a skill's hit at once, with no projectile travel. UptParam works out
 * the wave mode, the total number of hit calls and, for process 10 with a fly effect, where that
 * effect spawns, all from the skill data. OnAttack then takes one of three paths: it spawns a
 * field, hits every freshly fetched target in one call, or hits one wave or one cached target per
 * call, indexed by mnCount. Targets come from the owning skill's cast stage. Every path ends in
 * pSkill.Hit with the attack count and a last-hit flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageAttack_Immediate : IAttackStage
{
    /// <summary>
    /// Spawn position and rotation of the fly effect for process 10. UptParam fills them and
    /// OnAttack reads them.
    /// </summary>
    private Vector3 mPos;
    private Quaternion mRot;
    /// <summary>
    /// In multi-wave mode, false means the fly effect plays only on the first wave (mnCount 0), and
    /// true means it plays on every wave.
    /// </summary>
    private bool mbEfxOnce;

    public StageAttack_Immediate(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        base.EnterStage(attacker, selActor, selPos);
    }

    /// <summary>
    /// Resets the per-cast state: interval 0.2, counter 0, no cached targets, and the effect
    /// replaying by default.
    /// </summary>
    protected override void UptParam()
    {
        mfInterval = 0.2f;
        mnCount = 0;
        mTargets = null;
        mbEfxOnce = true;

        // With more than one wave, mnTotal is the wave count; for example, atkws 3 gives three
        // calls, each re-fetching targets. With a single wave, fallop 2 gives one call per cached
        // target (four targets give mnTotal 4), and any other fallop gives one call.
        if (mSkillDB.atkws > 1)
        {
            mbMWave = true;
            mnTotal = mSkillDB.atkws;
            // Effect.Once decides whether the fly effect is replayed on later waves.
            if (mSkillDB.flyeffect > 0)
                mbEfxOnce = Effect.Once(mSkillDB.flyeffect);
        }
        else
        {
            mbMWave = false;
            if (mSkillDB.fallop == 2)
            {
                mTargets = pSkill.GetCastSkillStagePtr()
                                 .FetchSkillTargets(mAttacker);
                mnTotal = mTargets.Count;
            }
            else
            {
                mnTotal = 1;
            }
        }

        if (mSkillDB.process == 10)
        {
            if (mSkillDB.flyeffect > 0)
            {
                // Category 4 places the effect at the cast stage's selected position, unrotated
                // for a left-facing attacker and turned 180 degrees about Y otherwise. Other
                // categories use the attacker's fly anchor and leave mRot unchanged.
                if (mSkillDB.tarcate == 4)
                {
                    mPos = pSkill.GetCastSkillStagePtr()
                                          .GetParamPos();
                    if (mAttacker.GetDirection() == AHeadDir.Left)
                    {
                        mRot = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else
                    {
                        mRot = Quaternion.Euler(0f, 180f, 0f);
                    }
                }
                else
                {
                    Transform trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
                    mPos = trans.position;
                }
            }
        }
    }

    protected override void OnAttack(bool ba, bool bl)
    {
        // Output 7 spawns a spell field at the selected position, then calls Hit with null targets
        // and the last flag set.
        if (mSkillDB.output == 7)
        {
            /// Field
            SpellField.Spawn(mAttacker, mSkillDB, pSkill.GetCastSkillStagePtr()
                                                                                                                  .GetParamPos());
            pSkill.Hit(mAttacker, mAttacker.GetPosition(), null, mnCount, true);
        }
        else if (ba)
        {
            // When ba is set, targets are fetched fresh and all hit in a single call that is
            // always flagged as last.
            var targets = pSkill.GetCastSkillStagePtr()
                                             .FetchSkillTargets(mAttacker);
            if (mSkillDB.process == 10 && mSkillDB.flyeffect > 0)
            {
                Effect.Load(mSkillDB.flyeffect, mPos, mRot);
                // Display mode 6 also applies HitFloat2 with the skill's bddis and 0.175 to each
                // non-null target.
                if (mSkillDB.behitdisp == 6)
                {
                    for (var i = 0; i < targets.Count; i++)
                    {
                        if (targets[i] == null)
                            continue;
                        targets[i]
                            .HitFloat2(mSkillDB.bddis, 0.175f);
                    }
                }
            }
            pSkill.Hit(mAttacker, mAttacker.GetPosition(), targets, mnCount, true);
        }
        else if (mnCount < mnTotal)
        {
            // This path runs while mnCount is below mnTotal. Clearing mTempActors ensures each
            // call passes only this wave's or this target's actors.
            mTempActors.Clear();
            if (mbMWave)
            {
                mTempActors.AddRange(pSkill.GetCastSkillStagePtr()
                                                                  .FetchSkillTargets(mAttacker));
                if (mSkillDB.flyeffect > 0)
                {
                    if (mbEfxOnce || mnCount == 0)
                    {
                        // Process 10 loads the effect, plus any secondary effect, once at mPos.
                        // Otherwise each non-null target gets the effect at its hit anchor and the
                        // secondary effect at its second hit anchor.
                        if (mSkillDB.process == 10)
                        {
                            Effect.Load(mSkillDB.flyeffect, mPos, Quaternion.identity);
                            /// load secondary
                            if (mSkillDB.flyeffect2 > 0)
                            {
                                Effect.Load(mSkillDB.flyeffect2, mPos, Quaternion.identity);
                            }
                        }
                        else
                        {
                            for (var i = 0; i < mTempActors.Count; i++)
                            {
                                if (mTempActors[i] == null)
                                    continue;
                                Transform instpos = mTempActors[i]
                                                          .GetAnchor(mSkillDB.behitanchor);
                                Effect.Load(mSkillDB.flyeffect, instpos.position, Quaternion.identity);
                                /// load secondary
                                if (mSkillDB.flyeffect2 > 0)
                                {
                                    instpos = mTempActors[i]
                                                  .GetAnchor(mSkillDB.behitanchor2);
                                    Effect.Load(mSkillDB.flyeffect2, instpos.position, Quaternion.identity);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Single-wave mode indexes the list cached in UptParam by mnCount. A null entry
                // still leads to a Hit call, with an empty list.
                Actor target = mTargets[mnCount];
                if (target != null)
                {
                    if (mSkillDB.flyeffect > 0)
                    {
                        Transform instpos = target.GetAnchor(mSkillDB.behitanchor);
                        Effect.Load(mSkillDB.flyeffect, instpos.position, Quaternion.identity);
                    }
                    mTempActors.Add(target);
                }
            }

            // bl is passed through unchanged as the last-hit flag.
            pSkill.Hit(mAttacker, mAttacker.GetPosition(), mTempActors, mnCount, bl);
        }
    }

    public override void Hit(Vector3 pos)
    {
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
