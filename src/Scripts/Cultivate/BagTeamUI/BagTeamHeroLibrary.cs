/*
 * Keeps the bag's hero list for the team screen and serves a filtered view of it by position tab.
 * AddHeroList stores the caller's list as is. UseHero and RemoveHero change the state of the first
 * entry with a matching id. TeamInfoList reads the list through the tab index set by
 * SetTeamHeroLocationIndex.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 包裹背包
/// </summary>
public class BagTeamHeroLibrary
{
    //当前索引
    private int index;

    //上阵英雄
    private List<TeamInfo> teamHeroLocationList = new List<TeamInfo>();

    //包裹背包列表
    private List<TeamInfo> teamInfoList = new List<TeamInfo>();

    /// <summary>
    /// 包裹背包英雄列表属性
    /// </summary>
    public List<TeamInfo> TeamInfoList
    {
        // Tab 0 returns the whole stored list. Tabs 1 and 2 both return heroes whose location is 1
        // or 2, and any other tab returns heroes whose location equals the tab, so tab 3 keeps
        // only location 3. The filtered result is one reused list that is cleared on every read,
        // so a list got earlier changes on the next read.
        get
        {
            teamHeroLocationList.Clear();

            if (index == 0)
            {
                return teamInfoList;
            }

            for (int i = 0; i < teamInfoList.Count; i++)
            {
                //如果是前锋、替补位置
                if (index == 1 || index == 2)
                {
                    if (teamInfoList[i].location == 1
                        || teamInfoList[i].location == 2)
                    {
                        teamHeroLocationList.Add(teamInfoList[i]);
                    }
                }
                else if (teamInfoList[i].location == index)
                {
                    teamHeroLocationList.Add(teamInfoList[i]);
                }
            }

            return teamHeroLocationList;
        }
    }

    /// <summary>
    /// 添加英雄
    /// </summary>
    /// <param name="_teamInfoList"></param>
    public void AddHeroList(List<TeamInfo> _teamInfoList)
    {
        teamInfoList = _teamInfoList;
    }

    /// <summary>
    /// 使用英雄
    /// </summary>
    /// <param name="_heroID"></param>
    public void UseHero(int _heroID)
    {
        for (int i = 0; i < teamInfoList.Count; i++)
        {
            if (teamInfoList[i].id == _heroID)
            {
                // Stops at the first match, so a later entry with the same id keeps its state.
                teamInfoList[i].showState = EBagTeamHeroState.UseHero;
                break;
            }
        }
    }

    /// <summary>
    /// 背包英雄列表去掉某个英雄
    /// </summary>
    /// <param name="_heroID"></param>
    public void RemoveHero(int _heroID)
    {
        for (int i = 0; i < teamInfoList.Count; i++)
        {
            if (teamInfoList[i].id == _heroID)
            {
                teamInfoList[i].ResetState();
                break;
            }
        }
    }

    /// <summary>
    /// 设置当前英雄列表类型索引
    /// </summary>
    /// <param name="_index"></param>
    public void SetTeamHeroLocationIndex(int _index)
    {
        index = _index;
    }
}
