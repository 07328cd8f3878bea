using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires one projectile along a line and damages actors in stages along its path: the thrower
/// reports positions through Arriving, and each report that counts as a hit sweeps the segment
/// since the previous sweep.
/// </summary>
public class StageAttack_Trace : IAttackStage, IThrower
{
    private IThrowOutTrace pThrowOutTrace;

    private float mfSqrtDis;
    private int mnRadius;
    private Vector3 mEndPos;
    private ActorCamp mAC;
    private int mArm;

    /// <summary>
    /// Actors already hit during this run, so that each actor reaches pSkill.Hit at most once
    /// across all sweeps; it is emptied in UptParam.
    /// </summary>
    private List<Actor> mFilters;

    public StageAttack_Trace(ISkill skill, SkillDB skilldb) : base(skill, skilldb)
    {
        mArm = skilldb.tararm;
        // bo is false for exactly the dir values (5 to 8) that OnAttack sends to a gather-area
        // target, and it is passed as the last constructor argument of the line thrower.
        bool bo = true;
        if (mSkillDB.dir == 5 || mSkillDB.dir == 6 || mSkillDB.dir == 7 || mSkillDB.dir == 8)
        {
            bo = false;
        }
        mFilters = new List<Actor>();
        pThrowOutTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixPoint,
                                                mSkillDB.flyspeed, mSkillDB.accelerate, bo);
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam()
    {
        mfInterval = 0f;
        mnCount = 0; /// 飞行次数
        mnTotal = 0;

        // tparam[0] serves both as the sweep radius and as the step length between sweeps: with 3,
        // mfSqrtDis becomes 9, so a sweep happens once the projectile is at least 3 units from the
        // last sweep point.
        mnRadius = mSkillDB.tparam[0];

        mfSqrtDis = mnRadius * mnRadius;

        mAC = ActorMgr.msInst.ToActorCamp(mAttacker, mSkillDB.tarcamp);

        mFilters.Clear();
    }
    protected override void OnAttack(bool ba, bool bl)
    {
        // Anchor ids from 15 upward are scene anchors; lower ids are anchors on the attacker.
        if (mSkillDB.flyanchor >= 15)
        {
            mAttackPos = Scene.GetAnchor(mSkillDB.flyanchor);
        }
        else
        {
            Transform trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
            mAttackPos = trans.position;
        }

        // The projectile travels scope units along the attacker's facing.
        if (mSkillDB.dir == 3 || mSkillDB.dir == 4)
        {
            mEndPos = mAttackPos + mAttacker.GetDirectionVec() * mSkillDB.scope;
        }
        else if (mSkillDB.dir >= 5 && mSkillDB.dir <= 8)
        {
           
            // The projectile drops onto the gather area from 6 grid edges above it and 2 behind
            // it. With GridEdge 1, end (10,0,0) and facing Left, the start is (8,6,0).
            Grid g = mAttacker.GetGrid();
            ActorCamp ac = ActorMgr.msInst.ToActorCamp(mAttacker, mSkillDB.tarcamp);
            Vector3 pos = Scene.msInst.GetGatherArea(g.GetRow(), g.GetCol(),
                mAttacker.GetDirection(), ac, mSkillDB.tararm);
            mEndPos.Set(pos.x, pos.y, pos.z);
            if (mAttacker.GetDirection() == AHeadDir.Left)
            {
                mAttackPos.Set(mEndPos.x - 2 * Scene.GridEdge, mEndPos.y + 6 * Scene.GridEdge, mEndPos.z);
            }
            else
            {
                mAttackPos.Set(mEndPos.x + 2 * Scene.GridEdge, mEndPos.y + 6 * Scene.GridEdge, mEndPos.z);
            }
        }
        else if (mSkillDB.dir == 9)
        {
            // The self hero fires rightward from scene anchor 15, and other actors fire leftward
            // from anchor 16. For any dir not handled here, mEndPos keeps its earlier value.
            if (mAttacker.IsSelfHero())
            {
                mAttackPos = Scene.GetAnchor(15);
                mEndPos = mAttackPos + Vector3.right * mSkillDB.scope;
            }
            else
            {
                mAttackPos = Scene.GetAnchor(16);
                mEndPos = mAttackPos + Vector3.left * mSkillDB.scope;
            }
        }

        Effect efx = Effect.Load(mSkillDB.flyeffect, mAttackPos, Quaternion.identity);
        // mnCount, which is 0 after UptParam, is the seq key under which Arriving later finds this
        // effect.
        pThrowOutTrace.EnterStage(this, efx.transform, mnCount, mEndPos, null);
        
        mThrowOutEffects.Add(mnCount, efx);
    }

    public void Arriving(int seq, Vector3 pos, bool arrived)
    {
        bool bHit = false;

        if (arrived)
        {
            if (mThrowOutEffects.ContainsKey(seq))
            {
                Effect.UnLoad(mThrowOutEffects[seq], 0f, true);
                mThrowOutEffects.Remove(seq);
            }
            else
            {
                Utility.LogError("mThrowOutEffects contains no seq: " + seq + " attacker: " + mAttacker.name);
            }

            if (mSkillDB.hiteffect > 0)
            {
                Effect.Load(mSkillDB.hiteffect, pos, Quaternion.identity);
            }

            // For dir 5 to 8, the final sweep reaches 1.5 HfMapGrad past the landing point, along
            // the travel direction.
            if (mSkillDB.dir == 5)
            {
                Vector3 v = (pos - mAttackPos).normalized;
                pos += v * 1.5f * Scene.HfMapGrad;
            }
            else if (mSkillDB.dir == 6)
            {
                Vector3 v = (pos - mAttackPos).normalized;
                pos += v * 1.5f * Scene.HfMapGrad;
            }
            else if (mSkillDB.dir == 7)
            {
                Vector3 v = (pos - mAttackPos).normalized;
                pos += v * 1.5f * Scene.HfMapGrad;
            }
            else if (mSkillDB.dir == 8)
            {
                Vector3 v = (pos - mAttackPos).normalized;
                pos += v * 1.5f * Scene.HfMapGrad;
            }

            bHit = true;
        }
        else
        {
            // In flight, a sweep only happens once the distance from the last sweep point reaches
            // the radius; comparing squared values avoids a square root.
            if (Vector3.SqrMagnitude(pos - mAttackPos) >= mfSqrtDis)
            {
                bHit = true;
            }
        }

        if (bHit)
        {
            List<Actor> actors = pSkill.GetCastSkillStagePtr().FetchSkillTargets(mAttackPos, pos, mAC, mArm, mnRadius);
            for (var i = 0; i < actors.Count; i++)
            {
                // RemoveAt shifts later items down, and i-- rechecks the current index so no item
                // is skipped.
                if (mFilters.Contains(actors[i]))
                {
                    actors.RemoveAt(i);
                    i--;
                }
            }
            mFilters.AddRange(actors);

            pSkill.Hit(mAttacker, mAttacker.GetPosition(), actors, 0, arrived);

            // The next sweep segment starts where this one ended.
            mAttackPos = pos; 
        }
    }

    /// <summary>
    /// Damage is dealt from Arriving instead, so this is left empty.
    /// </summary>
    public override void Hit(Vector3 pos)
    {
    }

    public override void SetUTMode(UTMode utm)
    {
        base.SetUTMode(utm);
        if (pThrowOutTrace != null)
        {
            pThrowOutTrace.SetUTMode(utm);
        }
    }

    public override void Abort()
    {
        base.Abort();
        if (pThrowOutTrace != null)
        {
            pThrowOutTrace.Stop();
        }
    }

    public override void Dispose()
    {
        // The null checks let a repeated Dispose run, and after Dispose, SetUTMode and Abort skip
        // the thrower.
        if (pThrowOutTrace != null)
        {
            pThrowOutTrace.Dispose();
            pThrowOutTrace = null;
        }

        if (mFilters != null)
        {
            mFilters.Clear();
            mFilters = null;
        }

        base.Dispose();
    }
}
