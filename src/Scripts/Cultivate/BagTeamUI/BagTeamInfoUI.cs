/*
 * Shows one bag hero as a cell in the team screen and turns its clicks into team changes. SetData
 * takes a TeamInfo, reads the card's star, level, head and evolution frame from the bag by id, and
 * shows the overlay that matches the hero's show state. OnItemClick then sends Normal heroes to
 * BagTeamUI.AddHero and UseHero heroes to BagTeamUI.RemoveHero.
 */
using UnityEngine;

/// <summary>
/// 组队中间的包裹英雄信息
/// </summary>
public class BagTeamInfoUI : BaseItem
{
    #region hero data

    public tk2dSprite heroIcon;
    public tk2dUILabel levelLabel;
    public SpawnStar star;
    public BagTeamUI bagTeamUI;
    public GameObject useHeroObj;
    public GameObject heroDeadObj;
    public tk2dUILabel cannotUseLabel;
    public GameObject heroInfoObj;

    public tk2dUIProgressBar hpProgressBar;
    public tk2dUIProgressBar mpProgressBar;

    #endregion

    #region member fiele

    TeamInfo teamInfo;

    #endregion
    public string warningSound = "sound_tongyong_6";

    /// <summary>
    /// 注入数据
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data)
    {
        teamInfo = (TeamInfo)data;

        BagCardItem cardItem = (BagCardItem)BagManager.msInst.GetItemById((uint)teamInfo.id);

        //改变状态
        if (teamInfo.showState == EBagTeamHeroState.Normal)   //普通
        {
            useHeroObj.SetActive(false);
            heroDeadObj.SetActive(false);
            cannotUseLabel.gameObject.SetActive(false);
        }
        else if (teamInfo.showState == EBagTeamHeroState.UseHero)   //使用
        {
            useHeroObj.SetActive(true);
            heroDeadObj.SetActive(false);
            cannotUseLabel.gameObject.SetActive(false);
        }
        else if (teamInfo.showState == EBagTeamHeroState.OreUseHero)   //矿山正在使用
        {
            useHeroObj.SetActive(false);
            heroDeadObj.SetActive(false);
            cannotUseLabel.gameObject.SetActive(true);
            cannotUseLabel.text = Utility.GetFormatString(300082);
        }
        else if (teamInfo.showState == EBagTeamHeroState.HeroDead)  //英雄死亡
        {
            useHeroObj.SetActive(false);
            heroDeadObj.SetActive(true);
            cannotUseLabel.gameObject.SetActive(false);
        }

        // The bars only show and update when isShowInfo is set, which DwarfTeam does. Its HP and
        // MP values are fractions of full, such as 0.75.
        heroInfoObj.SetActive(teamInfo.isShowInfo);

        if (teamInfo.isShowInfo)
        {
            hpProgressBar.Value = teamInfo.HP;
            mpProgressBar.Value = teamInfo.MP;
        }

        star.SetStar(cardItem.star);

        levelLabel.text = cardItem.level.ToString();

        UIUtility.SetHeadSpriteName(heroIcon, cardItem.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(cardItem.evo), false);
    }

    /// <summary>
    /// 点击响应事件
    /// </summary>
    void OnItemClick()
    {
        if (null == bagTeamUI)
        {
            Debug.LogError("bagTeamUI value null");
            return;
        }

        if (teamInfo.showState == EBagTeamHeroState.Normal)
        {
            bagTeamUI.AddHero(teamInfo);
        }
        else if (teamInfo.showState == EBagTeamHeroState.UseHero)
        {
            bagTeamUI.RemoveHero(teamInfo.id);
        }
        else
        {
            // OreUseHero and HeroDead heroes are not moved, so a click only plays the warning
            // sound; a dead hero also gets the alert below.
            Audio.msInst.PlayAudioEffect(warningSound);
        }

        //英雄死亡处理
        if (teamInfo.showState == EBagTeamHeroState.HeroDead)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100142));
        }
    }
}
