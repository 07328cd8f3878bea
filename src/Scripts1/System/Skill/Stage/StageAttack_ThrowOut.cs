/*
 * Attack stage that launches projectile effects from a fly anchor and deals damage when each one
 * lands. The constructor chooses between a target-homing and a fixed-point mode and between a
 * curved and a straight trace. OnAttack loads one effect per shot, records it in mThrowOutEffects
 * under a sequence key, and hands it to the trace, which later calls Arriving with that key.
 * Arriving unloads the effect and hits either the matching target or the targets found at landing.
 * The hit is flagged last once no effects remain in flight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageAttack_ThrowOut : IAttackStage, IThrower
{
    /// <summary>
    /// A single trace is shared by every shot of this stage; Abort stops it and Dispose releases
    /// it.
    /// </summary>
    private IThrowOutTrace pThrowOutTrace;
    private enumThrowOutFixType mFixType;

    /// <summary>
    /// Single-target list reused for each arrival hit.
    /// </summary>
    private List<Actor> mTemps;
    private Vector3 mSelPos;

    public StageAttack_ThrowOut(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
        // Category 2 homes on a target actor's hit anchor; any other category flies to the
        // selected point.
        if (mSkillDB.tarcate == 2)
        {
            mFixType = enumThrowOutFixType.TOFT_FixActor;
        }
        else
        {
            mFixType = enumThrowOutFixType.TOFT_FixPoint;
        }

        // Direction 2 uses a curve built from the bezier setting, and any other direction flies in
        // a straight line.
        if (mSkillDB.dir == 2)
        {
            pThrowOutTrace = new ThrowOut_P2PCurve(mFixType,
                                                                                     mSkillDB.bezier,
                                                                                     mSkillDB.flyspeed,
                                                                                     mSkillDB.accelerate);
        }
        else
        {
            pThrowOutTrace = new ThrowOut_P2PLine(mFixType,
                                                                                    mSkillDB.flyspeed,
                                                                                    mSkillDB.accelerate);
        }
        mTemps = new List<Actor>();
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        // Stored before the base call because the fixed-point launch aims at this position.
        mSelPos = selPos;
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam()
    {
        mfInterval = 0.2f;
        mnCount = 0;

        // Targets are fetched once per cast and later indexed by sequence key in Arriving, so this
        // list must keep its order until every shot has landed.
        mTargets = pSkill.GetCastSkillStagePtr()
                                         .FetchSkillTargets(mAttacker);

        if (mSkillDB.atkws > 1)
        {
            mbMWave = true;
            mnTotal = mSkillDB.atkws;
        }
        else
        {
            mbMWave = false;
            if (mSkillDB.fallop == 2)
            {
                mnTotal = mTargets.Count;
            }
            else
            {
                mnTotal = 1;
            }
        }
    }
    protected override void OnAttack(bool ba, bool bl)
    {
        Transform trans = null;
        if (mAttacker != null)
        {
            // Anchors numbered 15 and above are scene anchors, not attacker anchors.
            if (mSkillDB.flyanchor >= 15)
            {
                mAttackPos = Scene.GetAnchor(mSkillDB.flyanchor);
            }
            else
            {
                trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
                mAttackPos = trans.position;
            }
        }

        if (ba)
        {
            // When ba is set, all shots launch together. In homing mode there is one projectile
            // per non-null target, keyed by its list index; in fixed-point mode there is one
            // projectile keyed 0.
            if (mFixType == enumThrowOutFixType.TOFT_FixActor)
            {
                for (var i = 0; i < mTargets.Count; i++)
                {
                    Actor target = mTargets[i];
                    if (target != null)
                    {
                        trans = target.GetAnchor(mSkillDB.behitanchor);

                        /// load file effect.
                        Effect efx = Effect.Load(mSkillDB.flyeffect, mAttackPos, Quaternion.LookRotation(trans.position - mAttackPos));

                        pThrowOutTrace.EnterStage(this, efx.transform, i, Vector3.zero, trans);

                        mThrowOutEffects.Add(i, efx);
                    }
                }
            }
            else
            {
                Effect efx = Effect.Load(mSkillDB.flyeffect, mAttackPos, Quaternion.LookRotation(mSelPos - mAttackPos));

                pThrowOutTrace.EnterStage(this, efx.transform, 0, mSelPos, null);
                mThrowOutEffects.Add(0, efx);
            }
        }
        else
        {
            if (mFixType == enumThrowOutFixType.TOFT_FixActor)
            {
                if (mbMWave)
                {
                    ///创建攻击特效，开始发射飞行物
                    for (var i = 0; i < mTargets.Count; i++)
                    {
                        Actor target = mTargets[i];
                        if (target != null)
                        {
                            trans = target.GetAnchor(mSkillDB.behitanchor);
                            /// load file effect.
                            Effect efx = Effect.Load(mSkillDB.flyeffect, mAttackPos, Quaternion.LookRotation(trans.position - mAttackPos));

                            // The key encodes both wave and target: wave 2 and target 3 give 203,
                            // and Arriving recovers the index as 203 % 100 = 3. This works only
                            // while a wave has fewer than 100 targets.
                            int seq = mnCount * 100 + i;
                            pThrowOutTrace.EnterStage(this, efx.transform, seq, Vector3.zero, trans);
                            mThrowOutEffects.Add(seq, efx);
                        }
                    }
                }
                else
                {
                    if (mnCount < mnTotal)
                    {
                        // Single-wave homing fires one projectile, at the target at index mnCount.
                        Actor target = mTargets[mnCount];
                        if (target != null)
                        {
                            trans = target.GetAnchor(mSkillDB.behitanchor);
                            ///创建攻击特效，开始发射飞行物
                            /// load file effect.
                            Effect efx = Effect.Load(mSkillDB.flyeffect, mAttackPos, Quaternion.LookRotation(trans.position - mAttackPos));


                            pThrowOutTrace.EnterStage(this, efx.transform, mnCount, Vector3.zero, trans);
                            ///弹道特效执行序列单独建立,包含特效和关卡
                            mThrowOutEffects.Add(mnCount, efx);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called back by the trace. Progress reports with arrived false do nothing here.
    /// </summary>
    public void Arriving(int seq, Vector3 pos, bool arrived)
    {
        if (arrived)
        {
            if (mThrowOutEffects.ContainsKey(seq))
            {
                Effect.UnLoad(mThrowOutEffects[seq], 0f, true);
                mThrowOutEffects.Remove(seq);
            }

            // Checked after this shot is removed, so it is true when this was the last projectile
            // still in flight.
            bool bl = (mThrowOutEffects.Count <= 0);
            if (mFixType == enumThrowOutFixType.TOFT_FixActor)
            {
                mTemps.Clear();
                if (mbMWave)
                {
                    // Hits only the target the landed shot was aimed at, and always passes 0 as
                    // the attack count.
                    mTemps.Add(mTargets[seq % 100]);
                }
                else
                {
                    mTemps.Add(mTargets[seq]);
                }

                pSkill.Hit(mAttacker, mAttacker.GetPosition(), mTemps, 0, bl);
            }
            else
            {
                // A fixed-point landing plays the hit effect at the landing point and re-fetches
                // targets at that moment, replacing mTargets.
                if (mSkillDB.hiteffect > 0)
                {
                    Effect.Load(mSkillDB.hiteffect, pos, Quaternion.identity);
                }
                mTargets = pSkill.GetCastSkillStagePtr()
                                                 .FetchSkillTargets(mAttacker);
                pSkill.Hit(mAttacker, mAttacker.GetPosition(), mTargets, 0, bl);
            }
        }
    }

    public override void Hit(Vector3 pos)
    {
    }

    public override void Abort()
    {
        base.Abort();
        if (pThrowOutTrace != null)
        {
            pThrowOutTrace.Stop();
        }
    }

    /// <summary>
    /// Passes the time mode on to the trace so projectiles already in flight follow it too.
    /// </summary>
    public override void SetUTMode(UTMode utm)
    {
        base.SetUTMode(utm);
        if (pThrowOutTrace != null)
        {
            pThrowOutTrace.SetUTMode(utm);
        }
    }

    public override void Dispose()
    {
        if (pThrowOutTrace != null)
        {
            pThrowOutTrace.Dispose();
            pThrowOutTrace = null;
        }

        if (mTemps != null)
        {
            mTemps.Clear();
            mTemps = null;
        }
        base.Dispose();
    }
}
