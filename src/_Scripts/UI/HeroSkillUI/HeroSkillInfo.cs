/*
 * Holds one row of the hero skill list as read-only values. HeroSkillManager creates the rows, and
 * HeroSkillInfoUI reads them through the getters to choose layout and colour. Evolution name and
 * description are filled only for Evolution rows and default to empty.
 */
using UnityEngine;

public enum EHeroSkillState {
    Personal = 0,  //角色技能
    Evolution = 1, //角色进化
}

public class HeroSkillInfo {
    private EHeroSkillState heroSkillState;
    /// <summary>
    /// True when the row is unlocked or matches the card's current stage, depending on which list
    /// built it.
    /// </summary>
    private bool isStage;
    private int stage;
    private int id;

    private string evolutionName;
    private string evolutionDesc;

    public HeroSkillInfo(EHeroSkillState _heroSkillState, bool _isStage, int _stage, int _id,
                         string _evolutionName = "",  /*进化名称*/
                         string _evolutionDesc = ""   /*进化描述*/    ) {
        heroSkillState = _heroSkillState;
        isStage = _isStage;
        stage = _stage;
        id = _id;
        evolutionName = _evolutionName;
        evolutionDesc = _evolutionDesc;
    }

    //获取阶别
    public int GetStage() { return stage; }
    //是否突破
    public bool IsStage() { return isStage; }
    //获取ID
    public int GetID() { return id; }
    public EHeroSkillState GetState() { return heroSkillState; }

    /// <summary>
    /// 进化名称
    /// </summary>
    /// <returns>The evolution name.</returns>
    public string GetEvolutionName() {
        return evolutionName;
    }

    /// <summary>
    /// 进化描述
    /// </summary>
    /// <returns>The evolution desc.</returns>
    public string GetEvolutionDesc() {
        return evolutionDesc;
    }
}
