/*
 * Holds the heroes of a team being edited as TeamInfo entries kept sorted by location and then
 * height, with a size cap set by SetOpenTeamNumber. Heroes come in as config ids through
 * AddHeroList or as prepared entries through AddHero. GetHeroArray turns the sorted list into a
 * fixed five-slot id array padded with zeros.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamInfo
{
	public int		id;				// 卡牌的编号
	public int 		height;		    // 卡牌的高度
	public int		location;	  	// 卡牌的位置  1:攻击前排  2:攻击中排 有技能的  3:中排强化位置   4：天空位置  5:防卫位置
	public float	HP;						// 血量
	public float	MP;						// 魔法量
	public int		dead;					// 是否死亡 0:还存在 1: 死亡
	public bool isShowInfo;				// 是否显示血量和魔法量
	public EBagTeamHeroState showState;	// 显示的状态 
	public EBagTeamHeroState originalState;	// 原始状态
	public bool isUnlock = true;

	public void ResetState()
	{
		showState = originalState;
	}
}

/// <summary>
/// 排序类:卡牌的排序
/// </summary>
public class HeroLocationComparer : IComparer<TeamInfo>
{
	private	int type;
	public HeroLocationComparer(int _type)
	{
		type = _type;
	}
	public int Compare(TeamInfo _teamInfo_1, TeamInfo _teamInfo_2)
	{
		// Type 0 orders by location alone; any other type breaks location ties by height, lower
		// first.
		if(type == 0)
		{
			return _teamInfo_1.location.CompareTo(_teamInfo_2.location);
		}
		else
		{
			if(_teamInfo_1.location == _teamInfo_2.location)
			{
				return _teamInfo_1.height.CompareTo(_teamInfo_2.height);
			}
			return _teamInfo_1.location.CompareTo(_teamInfo_2.location);
		}
	}
}

public class TeamHeroLibrary
{
	private const int MAX_TEAM_NUMBER = 5;
	private bool isExistSky;				// 是否存在放在天空的卡牌
	private int teamNumber;					// 团队的数量
	private int[] teamHero;					// 上阵的英雄
	private List<TeamInfo> teamInfoList = new List<TeamInfo>();
	public TeamHeroLibrary()
	{
		teamHero = new int[MAX_TEAM_NUMBER];
	}

	public void SetOpenTeamNumber(int _teamNumber)
	{
		teamNumber = _teamNumber;
	}

	public void AddHeroList(List<int> _heroListID)
	{
		if(null == _heroListID)
		{
			Debug.LogError("_heroListID value null");
			return;
		}
		
		for(int i = 0; i < _heroListID.Count; ++i)
		{
			TeamInfo teamInfo = new TeamInfo();
			teamInfo.id = _heroListID[i];
			// Each id must exist in the hero config, or the dictionary lookup throws. Unlike
			// AddHero, this path skips the team-size cap and the sky flag.
			teamInfo.height = ConfigMgr.Instance.HeroHero.configs[_heroListID[i]].height;
			teamInfo.location = ConfigMgr.Instance.HeroHero.configs[_heroListID[i]].location;
			teamInfoList.Add(teamInfo);
		}

		// The final order comes from the second pass: by location, then height. Entries equal on
		// both can land in any order, because List.Sort is not stable.
		for(int i = 0; i < 2; ++i)
		{
			teamInfoList.Sort(new HeroLocationComparer(i));
		}
	}

	public ETeamHeroState AddHero(TeamInfo _teamInfo)
	{
		// teamNumber starts at 0, so every add reports TeamFull until SetOpenTeamNumber is called.
		if(teamInfoList.Count >= teamNumber) 
		{
			return ETeamHeroState.TeamFull;
		}

		if(_teamInfo.location == 4)
		{
			isExistSky = true;
		}
		
		teamInfoList.Add(_teamInfo);
		for(int i = 0; i < 2; ++i)
		{
			teamInfoList.Sort(new HeroLocationComparer(i));
		}
		return ETeamHeroState.CanUseHero;
	}
	
	public void RemoveHero(int _heroID)
	{
		for(var i = 0; i < teamInfoList.Count; ++i)
		{
			if(teamInfoList[i].id == _heroID)
			{
				// Only the first entry with the id is removed; removing a location-4 entry clears
				// the sky flag.
				if(teamInfoList[i].location == 4)
				{
					isExistSky = false;
				}
				teamInfoList.RemoveAt(i);
				break;
			}
		}
	}
	
	public void ClearAll()
	{
		isExistSky = false;
		teamInfoList.Clear();
		for(int i = 0; i < teamHero.Length; i++)
		{
			teamHero[i] = 0;
		}
	}

	public List<TeamInfo> TeamInfoList
	{
		get
		{
			return teamInfoList;
		}
	}

	public int[] GetHeroArray()
	{
		// The same array is refilled and returned on every call. With three heroes it holds their
		// ids in sorted order followed by two zeros, and any heroes past the fifth are left out.
		for(int i = 0; i < teamHero.Length; ++i)
		{
			if(i < teamInfoList.Count) 
			{
				teamHero[i] = teamInfoList[i].id;
			}
			else 
			{
				teamHero[i] = 0;
			}
		}
		return teamHero;
	}
	
	public int GetTeamHeroCount()
	{
		if(null == teamInfoList)
		{
			Debug.LogError("teamInfo value null");
			return 0;
		}
		return teamInfoList.Count;
	}
}
