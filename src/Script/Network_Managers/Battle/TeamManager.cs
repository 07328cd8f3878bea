/*
 * A singleton component that loads and saves team line-ups over the network and keeps a
 * TeamLibrary cache in step with the server. Each request shows the loading indicator, registers a
 * listener for its API name and sends. The callback hides the indicator, removes the listener, and
 * on errno 0 updates the cache and raises a team event; any other errno raises a manager error.
 * RequestSet stores the target type and ids in fields that the callbacks read later, so a callback
 * applies whatever was requested last. A separate list of bag cards is edited through AddCard and
 * RemoveCard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamManager : MonoBehaviour
{
	private int[] numbers;
	private TeamType teamType;
	private TeamLibrary teamCardLibrary = new TeamLibrary();
	public static TeamManager msInst = null;
	private List<BagCardItem> teamCardList = new List<BagCardItem>();

	public TeamLibrary TeamCardLibrary
	{
		get {
			return teamCardLibrary;
		}
	}
	
	private enumGameState mGameStateSet = enumGameState.GS_NONE;
	public enumGameState GameStateSet
	{
		set
		{
			mGameStateSet = value;
		}
		get
		{
			return mGameStateSet;
		}
	}
	
	private void Awake()
	{
		// msInst is set in Awake, so other components can reach this manager only after it has
		// awoken.
		msInst = this;
		
		RegisterResendRule();
	}
	
	private void RegisterResendRule()
	{
		Network.msInst.ReqQueue.AddResendApi("team.get");
		Network.msInst.ReqQueue.AddResendApi("team.set");			
	}

	/// <summary>
	/// Working copy of the three ore teams: RequestSet fills it, and the ore callback reads it back
	/// to update the cache.
	/// </summary>
	private int[][] oreTeam = new int[3][];

	public List<BagCardItem> GetTeamList(List<int> _heroListID)
	{
		List<BagCardItem> teamList = new List<BagCardItem>();
		for(int i = 0; i < _heroListID.Count; ++i)
		{
			// Zero ids are skipped, so a five-slot array with empty slots yields fewer cards. Each
			// card is built from its id with fixed constructor arguments rather than taken from
			// the bag.
			if(_heroListID[i] == 0) continue;
			BagCardItem card = new BagCardItem((uint)_heroListID[i], 0, 1, 1);
			teamList.Add(card);
		}
		return teamList;
	}

	public void AddCard(int _id)
	{    
		var card = (BagCardItem)BagManager.msInst.GetItemById((uint)_id);
		// Nothing is added if the list already contains the looked-up card.
		if(null == teamCardList || teamCardList.Contains(card)) 
		{
			return;
		}
		teamCardList.Add(card);
	}

	public void RemoveCard(int _id)
	{
		for(var i = 0; i < teamCardList.Count; ++i)
		{
			// Only the first card whose id matches is removed.
			if(teamCardList[i].id == _id)
			{
				teamCardList.RemoveAt(i);
				break;
			}
		}
	}

	public void ClearAll()
	{
		teamCardList.Clear();
	}

	public List<BagCardItem> GetTeamList()
	{
		return teamCardList;
	}

	#region 请求team get
	public void RequestTeamGet()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener ("team.get", typeof(TeamNP.Get.Response), new NetMsgListener (RequestTeamGetCallback),this);
		TeamNP.Get.Request request = new TeamNP.Get.Request();	
		Network.msInst.SendMsg(request);
	}
	
	private void RequestTeamGetCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener (this,"team.get");
		TeamNP.Get.Response response = (TeamNP.Get.Response)msg;
		if(null != response)
		{
			if(0 == response.errno) 
			{
				// The whole cache is emptied before the reply is applied, so team types missing
				// from the reply end up with empty lists instead of old ones.
				teamCardLibrary.ClearAll();
				if(null != response.data && null != response.data.teams)
				{
					for(int i = 0; i < response.data.teams.Length; i++)
					{
						teamCardLibrary.SetTeamCardItem(response.data.teams[i]);
					}
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_GET, null);
			}
			else 
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "team.get";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,error);
			}
		}
	}
	#endregion
	
	#region 请求team set
	private void TeamSet(TeamType _teamType, int[] _tempNumbers)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener ("team.set", typeof(TeamNP.Set.Response), new NetMsgListener (ReqSetCallback),this);
		TeamNP.Set.Request request = new TeamNP.Set.Request((int)_teamType, _tempNumbers);
		Network.msInst.SendMsg(request);
	}
	
	private void ReqSetCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener (this,"team.set");
		TeamNP.Set.Response response = (TeamNP.Set.Response)msg;
		if(null != response)
		{
			if(0 == response.errno) 
			{
				HeroFraudManager.msInst.RequestGetHero();
				// After a plain save, buffs are cleared for every type except dwarf and island.
				if(teamType != TeamType.Pvp_Dwarf && teamType != TeamType.Pve_Islet)
				{
					BuffAddAttriManager.msInst.RemoveAll();
				}
				List<BuffAddAttriItem> itemList = BuffAddAttriManager.msInst.GetBuffAddAttriList();
				// The cache is updated from the fields RequestSet stored, and only after the
				// server accepts the save.
				teamCardLibrary.SetTeamCardItem(teamType, numbers);
				Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_SET, teamType);
			}
			else 
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "team.get";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,error);
			}
		}
	}
	
	public void RequestSet(TeamType _teamType, int[] _numbers)
	{
		teamType = _teamType;
		numbers = _numbers;
		// The three ore teams share one hero pool. Ids in the new team are removed from the other
		// two ore lists, then all three lists are sent together. For example, saving Ore_One as
		// [5,7] while Ore_Two holds [7,9] sends Ore_Two as [9]. These are the cached lists
		// themselves, so the removals change the cache before the server replies.
		List<int> ore1 = teamCardLibrary.GetTeamCardIndexList(TeamType.Ore_One);
		List<int> ore2 = teamCardLibrary.GetTeamCardIndexList(TeamType.Ore_Two);
		List<int> ore3 = teamCardLibrary.GetTeamCardIndexList(TeamType.Ore_Three);
		if(teamType == TeamType.Ore_One)
		{
			for(int i = 0; i < _numbers.Length; i++)
			{
				if(ore2.Contains(_numbers[i]))
				{
					ore2.Remove(_numbers[i]);
				}
				if(ore3.Contains(_numbers[i]))
				{
					ore3.Remove(_numbers[i]);
				}
			}
			oreTeam[0] = _numbers;
			oreTeam[1] = ore2.ToArray();
			oreTeam[2] = ore3.ToArray();
			RequestOreTeam(oreTeam);
		}
		else if(teamType == TeamType.Ore_Two)
		{
			for(int i = 0; i < _numbers.Length; i++)
			{
				if(ore1.Contains(_numbers[i]))
				{
					ore1.Remove(_numbers[i]);
				}
				if(ore3.Contains(_numbers[i]))
				{
					ore3.Remove(_numbers[i]);
				}
			}
			oreTeam[0] = ore1.ToArray();
			oreTeam[1] = _numbers;
			oreTeam[2] = ore3.ToArray();
			RequestOreTeam(oreTeam);
		}
		else if(teamType == TeamType.Ore_Three)
		{
			for(int i = 0; i < _numbers.Length; i++)
			{
				if(ore1.Contains(_numbers[i]))
				{
					ore1.Remove(_numbers[i]);
				}
				if(ore2.Contains(_numbers[i]))
				{
					ore2.Remove(_numbers[i]);
				}
			}
			oreTeam[0] = ore1.ToArray();
			oreTeam[1] = ore2.ToArray();
			oreTeam[2] = _numbers;
			RequestOreTeam(oreTeam);
		}
		else
		{
			// Every non-ore type takes the plain team.set path.
			TeamSet(teamType, numbers);
		}
	}
	#endregion

	#region 矿石战队
	public void RequestOreTeam(int[][] _oreTeam)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener ("team.set_ore", typeof(TeamNP.SetOre.Response), new NetMsgListener (RequestOreTeam_Callback),this);
		TeamNP.SetOre.Request request = new TeamNP.SetOre.Request(_oreTeam);
		Network.msInst.SendMsg(request);
	}
	
	private void RequestOreTeam_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener (this,"team.set_ore");
		TeamNP.SetOre.Response response = (TeamNP.SetOre.Response)msg;
		if(null != response)
		{
			if(0 == response.errno) 
			{
				HeroFraudManager.msInst.RequestGetHero();
				// Unlike the plain save, an ore save clears buffs for every type.
				BuffAddAttriManager.msInst.RemoveAll();
				// RequestSet sends only ore types here. The else branch serves direct calls to
				// RequestOreTeam, which then apply the type and ids from the last RequestSet.
				if(teamType == TeamType.Ore_One
					|| teamType == TeamType.Ore_Two
					|| teamType == TeamType.Ore_Three)
				{
					teamCardLibrary.SetTeamCardItem(TeamType.Ore_One,oreTeam[0]);
					teamCardLibrary.SetTeamCardItem(TeamType.Ore_Two,oreTeam[1]);
					teamCardLibrary.SetTeamCardItem(TeamType.Ore_Three,oreTeam[2]);
				}
				else
				{
					teamCardLibrary.SetTeamCardItem(teamType, numbers);
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_SET, teamType);
			}
			else 
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "team.get";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,error);
			}
		}
	}
	#endregion
}
