/*
 * Applies a skill's damage for one hit, either at once or after the skill's behitdelay. Immediate
 * hits reuse the single mobjHurt record. Delayed hits take a record from the mObjHurts pool, copy
 * the target list into it, and count down on GE_Update until they fire. Every fired hit runs
 * SkillHurt's balance when targets exist, then reports back through pSkill.Remain with its last
 * flag. The update listener is added for the first pending delayed hit and removed once none
 * remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageHitOn_Immediate : IOneHit
{
    /// <summary>
    /// 技能静态数据
    /// </summary>
    private SkillDB mSkillDB;
    private ISkill pSkill;

    /// <summary>
    /// 来自技能处理流程传输数据
    /// </summary>
    private Actor mAttacker; /// 攻击者

    /// <summary>
    /// True while subscribed to GE_Update; it prevents both double subscription and double removal.
    /// </summary>
    private bool mbListening;
    private CSkillHurtData mobjHurt;
    private List<CSkillHurtData> mObjHurts;

    /// <summary>
    /// 伤害处理
    /// </summary>
    private SkillHurt mSkillHurt;

    private GameEventCallBack mUpdateCallBack;

    private UTMode mUTMode;

    public StageHitOn_Immediate(ISkill skill, SkillDB skilldb)
    {
        pSkill = skill;
        mSkillDB = skilldb;
        mobjHurt = new CSkillHurtData();
        mObjHurts = new List<CSkillHurtData>();
        mUpdateCallBack = new GameEventCallBack(OnUpdate);
        mSkillHurt = new SkillHurt(this, mSkillDB);
    }

    /// <summary>
    /// Returns the first inactive pooled record with its targets emptied, or else adds a new one.
    /// Records are never removed, so the pool grows to the largest number of hits pending at once.
    /// </summary>
    private CSkillHurtData Available()
    {
        for (var i = 0; i < mObjHurts.Count; i++)
        {
            if (!mObjHurts[i].active)
            {
                mObjHurts[i].allTargets.Clear();
                return mObjHurts[i];
            }
        }

        var hurt = new CSkillHurtData();
        hurt.delay = 0f;
        hurt.active = false;
        hurt.allTargets = new List<Actor>();

        mObjHurts.Add(hurt);
        return hurt;
    }

    public void EnterStage(Actor attacker, Vector3 atkpos, List<Actor> allTargets, int atkth, bool belast)
    {
        /// 带计时的伤害出现
        if (mSkillDB.behitdelay > 0f)
        {
            if (!mbListening)
            {
                mbListening = true;
                Events.msInst.AddEventListener(enumGameEvent.GE_Update, mUpdateCallBack);
            }

            var hurt = Available();
            hurt.delay = mSkillDB.behitdelay;
            hurt.active = true;
            hurt.attacker = attacker;
            hurt.atkpos = atkpos;
            hurt.skillid = mSkillDB.id;
            hurt.atkth = atkth;
            hurt.belast = belast;
            // Targets are copied because lists passed in, such as the cast stage's shared target
            // list, are refilled by later fetches before the delay ends.
            if (allTargets != null)
            {
                hurt.allTargets.AddRange(allTargets);
            }
        }
        else
        {
            mobjHurt.delay = 0f;
            mobjHurt.active = true;
            mobjHurt.attacker = attacker;
            mobjHurt.atkpos = atkpos;
            mobjHurt.skillid = mSkillDB.id;
            mobjHurt.atkth = atkth;
            mobjHurt.belast = belast;
            // An immediate hit keeps the caller's list by reference, since Hit runs before this
            // method returns.
            mobjHurt.allTargets = allTargets;
            Hit(mobjHurt);
        }
    }

    private void Hit(CSkillHurtData hurt)
    {
        // Null targets, as passed after a field spawn, skip damage but still call Remain.
        if ((hurt.allTargets != null) && (mSkillHurt != null))
        {
            mSkillHurt.HurtBalance(hurt);
        }
        Remain(hurt);
    }

    public void Remain(CSkillHurtData hurt)
    {
        pSkill.Remain(hurt.attacker, hurt.allTargets, hurt.belast);
    }

    private void OnUpdate(object sender)
    {
        // sender is cast to a float delta, then converted through Timer.ToRT with the mode set by
        // SetUTMode before being subtracted.
        var delay = (float)sender;
        bool over = true;
        for (var i = 0; i < mObjHurts.Count; i++)
        {
            if (mObjHurts[i].active)
            {
                mObjHurts[i].delay -= Timer.ToRT(delay, mUTMode);
                // For example, a delay of 0.25 with 0.1 per update goes 0.15, 0.05, -0.05 and
                // fires on the third update.
                if (mObjHurts[i].delay <= 0f)
                {
                    mObjHurts[i].active = false;
                    Hit(mObjHurts[i]);
                }
                else
                {
                    over = false;
                }
            }
        }
        // over stays true only if no record was still active after this update.
        if (over && mbListening)
        {
            mbListening = false;
            Events.msInst.RemoveEventListener(enumGameEvent.GE_Update, mUpdateCallBack);
        }
    }

    public void SetUTMode(UTMode utm)
    {
        mUTMode = utm;
    }

    public void Dispose()
    {
        mSkillDB = null;
        pSkill = null;

        mAttacker = null;

        mobjHurt = null;
        mObjHurts.Clear();
        mObjHurts = null;

        if (mbListening)
        {
            mbListening = false;
            Events.msInst.RemoveEventListener(enumGameEvent.GE_Update, mUpdateCallBack);
        }
        mUpdateCallBack = null;

        if (mSkillHurt != null)
        {
            mSkillHurt.Dispose();
            mSkillHurt = null;
        }
    }
}
