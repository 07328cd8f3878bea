/*
 * Gives bag heroes their state for the three ore teams, where a hero working in another team's ore
 * production shows as in use elsewhere. The base calls GetTeamHeroState once per hero while it
 * builds the list. Each call reads all three team card lists and asks OreManager which ore teams
 * are producing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 矿山队伍窗口
/// </summary>
public class OreBagTeamHero : BaseBagTeamHero
{
    /// <summary>
    /// Indexes into the edited team's card list of cards also held by a producing team; cleared at
    /// the start of each call.
    /// </summary>
    List<int> cardItemID = new List<int>();
    protected override EBagTeamHeroState GetTeamHeroState(int _id)
    {
        cardItemID.Clear();   //清空要删除的一队英雄
        //得到三队英雄
        List<BagCardItem> teamOneCardIdList = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Ore_One);
        List<BagCardItem> teamTwoCardIdList = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Ore_Two);
        List<BagCardItem> teamThreeCardIdList = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Ore_Three);

        //遍历三队英雄判断是否存在重复的，如果重复得到要删除的英雄
        Predicate<BagCardItem> predicate = delegate(BagCardItem bagCardItem)
        {
            return (int)bagCardItem.id == _id;
        };

        //判断当前编辑的队伍，然后对每个队伍进行比较，删除已经判断的英雄
        if (teamType == TeamType.Ore_One)
        {
            for (int i = 0; i < teamOneCardIdList.Count; i++)
            {
                // A card shared with team two only counts when team two is producing; with team
                // two idle the card stays in team one's list.
                if(GetOreProduceState(TeamType.Ore_Two))
                {
                    for (int j = 0; j < teamTwoCardIdList.Count; j++)
                    {
                        if (teamTwoCardIdList[j].id == teamOneCardIdList[i].id && !cardItemID.Contains(i))
                        {
                            cardItemID.Add(i);
                        }
                    }
                }

                if(GetOreProduceState(TeamType.Ore_Three))
                {
                    for (int j = 0; j < teamThreeCardIdList.Count; j++)
                    {
                        if (teamThreeCardIdList[j].id == teamOneCardIdList[i].id && !cardItemID.Contains(i))
                        {
                            cardItemID.Add(i);
                        }
                    }
                }
            }

            // Indexes were collected in ascending order, so removing from the last one keeps the
            // earlier indexes pointing at the same cards.
            for (int i = cardItemID.Count - 1; i >= 0; i--)
            {
                teamOneCardIdList.RemoveAt(cardItemID[i]);
            }


            //判断是否在队伍中
            if (teamOneCardIdList != null && teamOneCardIdList.Find(predicate) != null)
            {
                return EBagTeamHeroState.UseHero;
            }
            else if (teamTwoCardIdList != null && teamTwoCardIdList.Find(predicate) != null)
            {
                return GetOreTeamState(TeamType.Ore_Two);
            }
            else if (teamThreeCardIdList != null && teamThreeCardIdList.Find(predicate) != null)
            {
                return GetOreTeamState(TeamType.Ore_Three);
            }
        }
        else if (teamType == TeamType.Ore_Two)
        {
            for (int i = 0; i < teamTwoCardIdList.Count; i++)
            {
                if (GetOreProduceState(TeamType.Ore_One))
                {
                    for (int j = 0; j < teamOneCardIdList.Count; j++)
                    {
                        if (teamOneCardIdList[j].id == teamTwoCardIdList[i].id && !cardItemID.Contains(i))
                        {
                            cardItemID.Add(i);
                        }
                    }
                }

                if (GetOreProduceState(TeamType.Ore_Three))
                {
                    for (int j = 0; j < teamThreeCardIdList.Count; j++)
                    {
                        if (teamThreeCardIdList[j].id == teamTwoCardIdList[i].id && !cardItemID.Contains(i))
                        {
                            cardItemID.Add(i);
                        }
                    }
                }
            }

            for (int i = cardItemID.Count - 1; i >= 0; i--)
            {
                teamTwoCardIdList.RemoveAt(cardItemID[i]);
            }

            //判断是否在队伍中
            if (teamOneCardIdList != null && teamOneCardIdList.Find(predicate) != null)
            {
                return GetOreTeamState(TeamType.Ore_One);
            }
            else if (teamTwoCardIdList != null && teamTwoCardIdList.Find(predicate) != null)
            {
                return EBagTeamHeroState.UseHero;
            }
            else if (teamThreeCardIdList != null && teamThreeCardIdList.Find(predicate) != null)
            {
                return GetOreTeamState(TeamType.Ore_Three);
            }
        }
        else if (teamType == TeamType.Ore_Three)
        {
            for (int i = 0; i < teamThreeCardIdList.Count; i++)
            {
                if (GetOreProduceState(TeamType.Ore_One))
                {
                    for (int j = 0; j < teamOneCardIdList.Count; j++)
                    {
                        if (teamOneCardIdList[j].id == teamThreeCardIdList[i].id && !cardItemID.Contains(i))
                        {
                            cardItemID.Add(i);
                        }
                    }
                }

                if (GetOreProduceState(TeamType.Ore_Two))
                {
                    for (int j = 0; j < teamTwoCardIdList.Count; j++)
                    {
                        if (teamTwoCardIdList[j].id == teamThreeCardIdList[i].id && !cardItemID.Contains(i))
                        {
                            cardItemID.Add(i);
                        }
                    }
                }
            }

            for (int i = cardItemID.Count - 1; i >= 0; i--)
            {
                teamThreeCardIdList.RemoveAt(cardItemID[i]);
            }

            //判断是否在队伍中
            if (teamOneCardIdList != null && teamOneCardIdList.Find(predicate) != null)
            {
                return GetOreTeamState(TeamType.Ore_One);
            }
            else if (teamTwoCardIdList != null && teamTwoCardIdList.Find(predicate) != null)
            {
                return GetOreTeamState(TeamType.Ore_Two);
            }
            else if (teamThreeCardIdList != null && teamThreeCardIdList.Find(predicate) != null)
            {
                return EBagTeamHeroState.UseHero;
            }
        }

        // Reached when no team list holds the id, or when the team type is not one of the three
        // ore teams.
        return EBagTeamHeroState.Normal;
    }
    /// <summary>
    /// A producing team gives OreUseHero and an idle one gives Normal, so heroes in an idle team
    /// stay selectable.
    /// </summary>
    private EBagTeamHeroState GetOreTeamState(TeamType _teamType)
    {
        return GetOreProduceState(_teamType) ? EBagTeamHeroState.OreUseHero : EBagTeamHeroState.Normal;
    }

    private bool GetOreProduceState(TeamType _teamType)
    {
        return OreManager.msInst.OreProduceState(_teamType);
    }
}
