/*
 * Caches each team type's line-up in two forms: the id list as sent or received, and the bag card
 * items those ids resolve to. Server records and local saves both enter through SetTeamCardItem,
 * which stores the ids first and then resolves each one through the bag's card library.
 * GetTeamCardItem reads the cached cards, but returns fixed line-ups while tutorial conditions
 * hold. GetTeamForce sums card power over whatever that method returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamLibrary
{
	private float force;
	private Dictionary<TeamType, List<int>> teamIndexList = new Dictionary<TeamType, List<int>>();
	private Dictionary<TeamType, List<BagCardItem>> teamList = new Dictionary<TeamType, List<BagCardItem>>();
	
	public TeamLibrary()
	{
		// Seeds team types 1 through 13 with five zero ids, so lookups for those types return
		// lists instead of null before any server data arrives.
		for(int i = 1; i < 14; ++i)
		{
			SetTeamCardItem((TeamType)i, new int[5]);
		}
	}
	
	public void SetTeamCardItem(TeamNP.Get.Teams _team)
	{
		if(null == teamList) 
		{
			Debug.LogError("teamList value null");
			return;
		}
		// A record with no member array is skipped, and that team's previous lists stay as they
		// were.
		if(null == _team.members) return;
		SetTeamCardItem((TeamType)_team.ttype, _team.members);
	}
	
	public void SetTeamCardItem(TeamType _teamType, int[] _numbers)
	{
		// The id list keeps every entry, zeros included, so its positions match the input array.
		// The card list below drops ids the library does not resolve, so the two lists can differ
		// in length.
		List <int> tempIndexList = new List<int>();
		for(int i = 0; i < _numbers.Length; ++i)
		{
			tempIndexList.Add(_numbers[i]);
		}
		if(teamIndexList.ContainsKey(_teamType))
		{
			teamIndexList[_teamType] = tempIndexList;
		}
		else
		{
			teamIndexList.Add(_teamType, tempIndexList);
		}
		List <BagCardItem> tempList = new List<BagCardItem>();
		for(int i = 0; i < _numbers.Length; ++i)
		{
			BagCardItem cardItem = (BagCardItem)BagManager.msInst.CardLibrary.GetItemById((uint)_numbers[i]);
			if(null != cardItem)
			{
				tempList.Add(cardItem);
			}
		}
		SetTeamCardItem(_teamType, tempList);
	}
	
	public void SetTeamCardItem(TeamType _teamType, List<BagCardItem> _bagCardItem)
	{
		if(null == teamList)
		{
			Debug.LogError("teamList value null");
			return;
		}
		if(teamList.ContainsKey(_teamType))
		{
			teamList[_teamType] = _bagCardItem;
		}
		else
		{
			teamList.Add(_teamType, _bagCardItem);
		}
	}
	
	public List<BagCardItem> GetTeamCardItem(TeamType _teamType)
	{
		/// 负责修正英雄上阵数据
		if(TeamType.Pve_Tutorial == _teamType)
		{
			// In the tutorial team's first instance the team is one fixed hero, built fresh by
			// TeamManager rather than read from the cache.
			if(1 == PveManager.msInst.LastDoingInstanceId)
			{
				List<int> ids = new List<int>();
				ids.Add(2000001);
				return TeamManager.msInst.GetTeamList(ids);
			}
			else if(2 == PveManager.msInst.LastDoingInstanceId)
			{
				List<int> ids = new List<int>();
				ids.Add(2000001);
				ids.Add(2000002);
				ids.Add(2000004);
				return TeamManager.msInst.GetTeamList(ids);
			}
		}
		else if(TeamType.Pve == _teamType && State.msInst.GetGameState() == enumGameState.GS_PVE)
		{
			InstanceItem instanceData = ChapterManager.msInst.Query_Unlock_Instance(PveManager.msInst.LastDoingInstanceId);
			if(null != instanceData)
			{
				// During the PVE game state, an instance that is not yet won and matches the
				// tutorial guide's condition parameter gets two fixed heroes plus a third card
				// added directly, whatever the player saved.
				if(!instanceData.iswin && TutorialManager.msInst.getStep("New_Battle3_Begin") != -1)
				{
					int step = TutorialManager.msInst.getStep("New_Battle3_Begin");
                    TutorialStepConfig tutorial = ConfigMgr.Instance.TutorialStep.configs[step];
                    TutorialGuideConfig guideconfig = ConfigMgr.Instance.TutorialGuide.configs[tutorial.guideid];
                    if (PveManager.msInst.LastDoingInstanceId == guideconfig.condition_param )
					{
						List<int> ids = new List<int>();
						ids.Add(1000004);
						ids.Add(1000009);
						List<BagCardItem> bagCardItem = TeamManager.msInst.GetTeamList(ids);
						bagCardItem.Add(new BagCardItem(2000003, 0, 1, 1));
						return bagCardItem;
					}
				}
			}
		}
		
		if(null == teamList)
		{
			Debug.LogError("teamList value null");
			return null;
		}
		
		return teamList.ContainsKey(_teamType) ? teamList[_teamType] : null;
	}
	
	public List<int> GetTeamCardIndexList(TeamType _teamType)
	{
		if(null == teamIndexList)
		{
			Debug.LogError("teamIndexList value null");
			return null;
		}
		return teamIndexList.ContainsKey(_teamType) ? teamIndexList[_teamType] : null;
	}
	
	public float GetTeamForce(TeamType _teamType)
	{
		List<BagCardItem> tempList = GetTeamCardItem(_teamType);
		// The force field is reset and reused as the running total; for example, cards with power
		// 120 and 80 give 200.
		force = 0;
		for(int i = 0; i < tempList.Count; ++i)
		{
			force += tempList[i].power;
		}
		return force;
	}
	
	public void ClearAll()
	{
		// The lists are cleared in place and their keys are kept, so any list reference handed out
		// earlier becomes empty too.
		foreach(KeyValuePair<TeamType, List<BagCardItem>> kvp in teamList)
		{
			kvp.Value.Clear();
		}
		foreach(KeyValuePair<TeamType, List<int>> kvp in teamIndexList)
		{
			kvp.Value.Clear();
		}
	}
}
