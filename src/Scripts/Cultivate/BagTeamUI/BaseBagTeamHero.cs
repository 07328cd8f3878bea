/*
 * Builds the TeamInfo list the team screen shows, one entry per card item in the bag, sorted
 * through HeroComparer. Subclasses choose each hero's show state by overriding GetTeamHeroState
 * and GetTeamHeroOriginalState. The base class gives Normal to every hero.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 包裹英雄列表抽象类
/// </summary>
public class BaseBagTeamHero
{
    protected TeamType teamType;
    protected List<TeamInfo> teamInfoList = new List<TeamInfo>();

    /// <summary>
    /// Returns the same teamInfoList instance on each call, cleared and rebuilt, so a list got
    /// earlier is emptied and refilled on the next call.
    /// </summary>
    public virtual List<TeamInfo> GetBagHeroInfoList(TeamType _teamType)
    {
        teamType = _teamType;
        teamInfoList.Clear();

        List<BagCardItem> bagCardItem = GetBagCardItemList();

        for (int i = 0; i < bagCardItem.Count; i++)
        {
            TeamInfo teamInfo = new TeamInfo();

            teamInfo.id = (int)bagCardItem[i].id;
            teamInfo.height = bagCardItem[i].CardConfig.height;
            teamInfo.location = bagCardItem[i].CardConfig.location;
            teamInfo.showState = GetTeamHeroState((int)bagCardItem[i].id);
            teamInfo.originalState = GetTeamHeroOriginalState((int)bagCardItem[i].id);
            teamInfo.isShowInfo = false;

            teamInfoList.Add(teamInfo);
        }

        return teamInfoList;
    }

    /// <summary>
    /// 获取包裹卡牌
    /// </summary>
    protected List<BagCardItem> GetBagCardItemList()
    {
        List<BagCardItem> bagCardItemList = new List<BagCardItem>();
        List<BagItem> cardBagItemList = BagManager.msInst.CardLibrary.BagItems;

        for (int i = 0; i < cardBagItemList.Count; i++)
        {
            // Only items whose detail type is Card are kept and cast to BagCardItem.
            if (cardBagItemList[i].DetailType == EItemPrimaryType.Card)
            {
                bagCardItemList.Add((BagCardItem)cardBagItemList[i]);
            }
        }

        // Lists of zero or one card skip sorting. Otherwise the list is sorted five times, once
        // for each HeroComparer sort type from 0 to 4, with type 4 applied last.
        if (bagCardItemList.Count >= 2)
        {
            for (int i = 0; i < 5; i++)
            {
                bagCardItemList.Sort(new HeroComparer((HeroComparer.HeroSortType)i));
            }
        }

        return bagCardItemList;
    }

    /// <summary>
    /// 获取队伍英雄状态
    /// </summary>
    /// <param name="_id"></param>
    protected virtual EBagTeamHeroState GetTeamHeroState(int _id)
    {
        return EBagTeamHeroState.Normal;
    }

    /// <summary>
    /// 获取队伍英雄原始状态
    /// </summary>
    /// <param name="_id"></param>
    protected virtual EBagTeamHeroState GetTeamHeroOriginalState(int _id)
    {
        return EBagTeamHeroState.Normal;
    }
}
