/*
 * Builds the skill list for one card from its HeroStageConfig entries and exposes it through a
 * singleton set in Awake. SetBagCardItem clears every list and sorts the skills into groups: the
 * current stage's askill and cskill rows, unlocked cp and p skills, locked cp and p skills, and
 * evolution rows. It then concatenates the groups in that order. personalCount records where the
 * evolution rows start. The returned list is the same object each time, so its contents change on
 * the next SetBagCardItem or GetUnlockSkillID call.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillManager : MonoBehaviour {

    private int personalCount = 0;

    /// <summary>
    /// msInst is null until a HeroSkillManager has run Awake, and the last instance to wake
    /// replaces any earlier one.
    /// </summary>
    private static HeroSkillManager heroSkillManage;

    private List<HeroSkillInfo> heroSkillInfoList = new List<HeroSkillInfo>();

    /// <summary>
    /// Scratch lists rebuilt for each card and merged into heroSkillInfoList.
    /// </summary>
    private List<HeroSkillInfo> unlockAskillList = new List<HeroSkillInfo>();
    private List<HeroSkillInfo> unlockCskillList = new List<HeroSkillInfo>();
    private List<HeroSkillInfo> unlockCpskillList = new List<HeroSkillInfo>();
    private List<HeroSkillInfo> unlockPskillList = new List<HeroSkillInfo>();
    private List<HeroSkillInfo> notUnlockCpskillList = new List<HeroSkillInfo>();
    private List<HeroSkillInfo> notUnlockPskillList = new List<HeroSkillInfo>();
    private List<HeroSkillInfo> evolutionList = new List<HeroSkillInfo>();

    /// <summary>
    /// Every non-empty cp and p skill config across all stages, collected before they are split
    /// into unlocked and locked rows.
    /// </summary>
    private List<HeroStageCpskillConfig> heroStageCpskillConfigList = new List<HeroStageCpskillConfig>();
    private List<HeroStagePskillConfig> heroStagePskillConfigList= new List<HeroStagePskillConfig>();

    void Awake() { heroSkillManage = this; }
    public static HeroSkillManager msInst { get { return heroSkillManage; } }

    /// <summary>
    /// 设置卡片信息
    /// </summary>
    public void SetBagCardItem(BagCardItem _bagCardItem) {
        heroSkillInfoList.Clear();
        unlockAskillList.Clear();
        unlockCskillList.Clear();
        unlockCpskillList.Clear();
        unlockPskillList.Clear();
        notUnlockCpskillList.Clear();
        notUnlockPskillList.Clear();
        evolutionList.Clear();
        heroStagePskillConfigList.Clear();
        heroStageCpskillConfigList.Clear();

        List<HeroStageConfig> heroStageConfigList = _bagCardItem.HeroStageConfig;

        //整理进化分组的技能列表
        for (int i = 0; i < heroStageConfigList.Count; i++) {
            //是否激活
            EHeroSkillState heroSkillState = EHeroSkillState.Personal;
            // Only the config whose stage equals the card's evo is current, so the askill and
            // cskill rows come from that config alone.
            bool isStage = heroStageConfigList[i].stage == _bagCardItem.evo;
            int stage = heroStageConfigList[i].stage;
            int id = heroStageConfigList[i].askill;
            string evolutionName = heroStageConfigList[i].evolution;

            //突破技能id
            if (isStage) {
                unlockAskillList.Add(new HeroSkillInfo(heroSkillState, isStage, stage, id, string.Empty, string.Empty));
            }

            // id now holds cskill and is reused below as the evolution row's id.
            id = heroStageConfigList[i].cskill;
            //是否突破
            if (isStage) {
                unlockCskillList.Add(new HeroSkillInfo(heroSkillState, isStage, stage, id, string.Empty, string.Empty));
            }

            //是否解锁      ps: heroStageCpskillConfigList key值=stage -> 最大16 
            HeroStageCpskillConfig[] heroStageCpskillConfig = heroStageConfigList[i].cpskill;
            for (int j = 0; j < heroStageCpskillConfig.Length; j++) {
                // Stage 0 marks an empty slot.
                if (heroStageCpskillConfig[j].stage == 0) {
                    //空技能
                    continue;
                }
                heroStageCpskillConfigList.Add(heroStageCpskillConfig[j]);
            }

            //是否解锁      ps: heroStagePskillConfigList key值=stage -> 最大16 
            HeroStagePskillConfig[] heroStagePskillConfig = heroStageConfigList[i].pskill;
            for (int j = 0; j < heroStagePskillConfig.Length; j++) {
                if (heroStagePskillConfig[j].stage == 0) {
                    //空技能
                    continue;
                }
                heroStagePskillConfigList.Add(heroStagePskillConfig[j]);
            }

            // Stage 1 configs still add skills but no evolution row.
            if (stage == 1) {
                //不显示1阶的进化进阶属性
                continue;
            }

            heroSkillState = EHeroSkillState.Evolution;
            //进化阶别技能
            evolutionList.Add(new HeroSkillInfo(heroSkillState, stage <= _bagCardItem.evo, stage, id, _bagCardItem.Name, evolutionName));
        }

        //把所有解锁的列表集中到一个List中方便渲染
        for (int i = 0; i < unlockAskillList.Count; i++) {
            heroSkillInfoList.Add(unlockAskillList[i]);
        }

        for (int i = 0; i < unlockCskillList.Count; i++) {
            heroSkillInfoList.Add(unlockCskillList[i]);
        }

        //计算没有解锁阶别的技能
        HeroStageCpskillConfig[] cpskillCfg = null;
        for (int i = 0; i < heroStageCpskillConfigList.Count; i++) {
            EHeroSkillState heroSkillState = EHeroSkillState.Personal;
            // A cp skill counts as unlocked once evo exceeds its config stage. With evo 3, a
            // stage-2 skill is unlocked, while a stage-3 one is listed as locked with display
            // stage 4.
            bool isStage = heroStageCpskillConfigList[i].stage + 1 <= _bagCardItem.evo;
            int id = heroStageCpskillConfigList[i].id;
            //突破技能id
            if (isStage) {
                //合并所有已经解锁的阶别到一个数组中
                cpskillCfg = heroStageConfigList[_bagCardItem.evo - 1].cpskill;   //直接定义到最后一阶的属性
            } else {
                notUnlockCpskillList.Add(new HeroSkillInfo(heroSkillState, isStage, heroStageCpskillConfigList[i].stage + 1, id, string.Empty, string.Empty));
            }
        }

        //把所有解锁到当前阶的属性放到一个列表
        if (null != cpskillCfg) {
            for (int i = 0; i < cpskillCfg.Length; i++) {
                // Here empty slots are detected by an id of 0, not by stage.
                if (cpskillCfg[i].id == 0) {
                    //空技能
                    continue;
                }
                unlockCpskillList.Add(new HeroSkillInfo(EHeroSkillState.Personal, true, cpskillCfg[i].stage, cpskillCfg[i].id, string.Empty, string.Empty));
            }
        }

        //计算没有解锁阶别的技能
        HeroStagePskillConfig[] pskillCfg = null;
        for (int i = 0; i < heroStagePskillConfigList.Count; i++) {
            EHeroSkillState heroSkillState = EHeroSkillState.Personal;
            bool isStage = heroStagePskillConfigList[i].stage + 1 <= _bagCardItem.evo;
            int id = heroStagePskillConfigList[i].id;
            //突破技能id
            if (isStage) {
                //合并所有已经解锁的阶别到一个数组中
                pskillCfg = heroStageConfigList[_bagCardItem.evo - 1].pskill;    //直接定义到最后一阶的属性

            } else {
                notUnlockPskillList.Add(new HeroSkillInfo(heroSkillState, isStage, heroStagePskillConfigList[i].stage + 1, id, string.Empty, string.Empty));
            }
        }

        //把所有解锁到当前阶的属性放到一个列表
        if (null != pskillCfg) {
            for (int i = 0; i < pskillCfg.Length; i++) {
                if (pskillCfg[i].id == 0) {
                    //空技能
                    continue;
                }
                unlockPskillList.Add(new HeroSkillInfo(EHeroSkillState.Personal, true, pskillCfg[i].stage, pskillCfg[i].id, string.Empty, string.Empty));
            }
        }

        for (int i = 0; i < unlockCpskillList.Count; i++) {
            heroSkillInfoList.Add(unlockCpskillList[i]);
        }
        for (int i = 0; i < unlockPskillList.Count; i++) {
            heroSkillInfoList.Add(unlockPskillList[i]);
        }

        for (int i = 0; i < notUnlockCpskillList.Count; i++) {
            heroSkillInfoList.Add(notUnlockCpskillList[i]);
        }
        for (int i = 0; i < notUnlockPskillList.Count; i++) {
            heroSkillInfoList.Add(notUnlockPskillList[i]);
        }

        // Counts every row before the evolution rows; HeroSkillListUI passes this count to the
        // grid as NewLineIndex.
        personalCount = heroSkillInfoList.Count;

        for (int i = 0; i < evolutionList.Count; i++) {
            heroSkillInfoList.Add(evolutionList[i]);
        }
    }

    /// <summary>
    /// 获取解锁的技能ID(Stage必须为解锁状态)
    /// </summary>
    public int GetUnlockSkillID(BagCardItem _bagCardItem, int _stage) {
        // Rebuilds the lists for the card, then returns the id of the first locked personal row
        // whose display stage equals _stage, or 0 if none does. Locked personal rows come only
        // from the locked cp and p lists, so a _stage of 4 matches a config stage-3 skill while
        // evo is below 4.
        SetBagCardItem(_bagCardItem);

        for (int i = 0; i < heroSkillInfoList.Count; i++) {
            if (heroSkillInfoList[i].IsStage() == false && heroSkillInfoList[i].GetState() == EHeroSkillState.Personal && heroSkillInfoList[i].GetStage() == _stage) {
                return heroSkillInfoList[i].GetID();
            }
        }

        return 0;
    }

    /// <summary>
    /// 获取英雄技能信息数量
    /// </summary>
    public int GetPersonalCount() {
        return personalCount;
    }

    /// <summary>
    /// 获取英雄技能信息列表
    /// </summary>
    public List<HeroSkillInfo> GetHeroSkillInfoList() {
        // Returns the live list, not a copy.
        return heroSkillInfoList;
    }
}
