/*
 * Marks a bag hero as UseHero when its id is among the cards of the current team type. Otherwise
 * it is Normal, and that includes a team with no card list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 普通组队列表
/// </summary>
public class NormalBagTeamHero : BaseBagTeamHero
{
    protected override EBagTeamHeroState GetTeamHeroState(int _id)
    {
        List<BagCardItem> teamCardIdList = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(teamType);

        Predicate<BagCardItem> predicate = delegate(BagCardItem bagCardItem)
        {
            return (int)bagCardItem.id == _id;
        };

        //判断是否在队伍中
        if (teamCardIdList != null && teamCardIdList.Find(predicate) != null)
        {
            return EBagTeamHeroState.UseHero;
        }

        return EBagTeamHeroState.Normal;
    }
}
