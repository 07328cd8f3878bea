/*
 * Holds the caster and the selected actor and position for one cast, and answers target queries
 * for the attack stages. SetParam supplies the selection that Prepare hands to the skill, so it
 * needs to come before EnterStage. Both FetchSkillTargets overloads clear and refill one shared
 * mAllTargets list and return it. A caller that keeps the returned list therefore sees it change
 * on the next fetch. FetchCacheTargets returns the same list without searching.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageCastSkill : ICastSkillStage
{
    private SkillDB mSkillDB;
    private ISkill pSkill;

    private Actor mAttacker; /// 攻击者
    private Actor mSelactor; /// 目标（预期目标）
    private Vector3 mSelpos;

    private List<Actor> mAllTargets = new List<Actor>();

    public StageCastSkill(ISkill skill, SkillDB skilldb)
    {
        pSkill = skill;
        mSkillDB = skilldb;
    }

    public void EnterStage(Actor attacker)
    {
        mAttacker = attacker;
        if (mAttacker != null)
        {
            Prepare();
        }
        else
        {
            Utility.LogError("Attacker is Null");
            // A null attacker aborts the whole skill instead of preparing it.
            pSkill.AbortSkill();
        }
    }

    public void Prepare()
    {
        /// 呼叫英雄特殊技预备
        pSkill.Prepare(mAttacker, mSelactor, mSelpos);
    }

    public void SetParam(Actor selactor, Vector3 selpos)
    {
        mSelactor = selactor;
        mSelpos = selpos;
    }

    public Actor GetParamActor()
    {
        return mSelactor;
    }

    public Vector3 GetParamPos()
    {
        return mSelpos;
    }

    public List<Actor> FetchCacheTargets()
    {
        return mAllTargets;
    }

    public List<Actor> FetchSkillTargets(Actor attacker)
    {
        mAllTargets.Clear();

        if (mSkillDB != null)
        {
            // Checked in order. Camp 1 targets the stored attacker alone, not the argument. A
            // single selected actor with base 1, category 2, area 1 and number 1 is taken
            // directly. Other base-1 skills search by position, and everything else uses
            // SearchByOther.
            if (mSkillDB.tarcamp == 1)
            {
                mAllTargets.Add(mAttacker);
            }
            else if (mSkillDB.tarbase == 1 && mSkillDB.tarcate == 2 && mSkillDB.tararea == 1 && mSkillDB.tarnum == 1 && mSelactor != null)
            {
                mAllTargets.Add(mSelactor);
            }
            else if (mSkillDB.tarbase == 1)
            {
                mAllTargets.AddRange(Scene.msInst.SearchByPosition(attacker, mSelactor, mSelpos, mSkillDB));
            }
            else
            {
                mAllTargets.AddRange(Scene.msInst.SearchByOther(attacker, mSkillDB));
            }
        }
        return mAllTargets;
    }

    /// <summary>
    /// Segment search between two points, used by the line-trace stage with its camp, arm and
    /// radius.
    /// </summary>
    public List<Actor> FetchSkillTargets(Vector3 begin, Vector3 end, ActorCamp ac, int arm, int radius)
    {
        mAllTargets.Clear();
        mAllTargets.AddRange(ActorMgr.msInst.Search(begin, end, ac, arm, radius));
      
        return mAllTargets;
    }

    public void Dispose()
    {
        mSkillDB = null;
        pSkill = null;

        mAttacker = null;
        mSelactor = null;

        mAllTargets.Clear();
        mAllTargets = null;
    }
}
