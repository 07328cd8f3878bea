/*
 * Runs the team setup panel, which has five slots. SetTeamType reads the number of open slots once
 * from the role-level config and toggles the indicator objects for the team type. It then clears
 * teamHeroLibrary and TeamManager and re-adds every stored entry marked UseHero. AddHero and
 * RemoveHero keep the library and TeamManager in step and rebuild the slot list. OnCommitTeamList
 * checks per-type conditions and refuses an empty team before sending the library's hero array
 * through TeamManager.RequestSet.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamHeroUI : MonoBehaviour
{
	private const int MAX_TEAM_NUMBER = 5;
	public tk2dUIItem setBtn;
	public tk2dUILabel powerLabel;
	public GameObject oreSpriteObj;
	public GameObject battleSpriteObj;
	public GameObject sureLabelObj;
	public ItemContainer itemContainer;
	private TeamType teamType;
	/// <summary>
	/// Zero means not read yet; in this class it is set only on the first SetTeamType call and is
	/// not refreshed after that.
	/// </summary>
	private int		openTeamNumber = 0;
	private List<TeamInfo> teamInfoList = new List<TeamInfo>();
	private TeamHeroLibrary teamHeroLibrary = new TeamHeroLibrary();
	private TeamInfoLibrary teamInfoLibrary = new TeamInfoLibrary();
	public void SetTeamType(TeamType _teamType)
	{
		if(null == teamHeroLibrary)
		{
			Debug.LogError("teamHeroLibrary value null");
			return;
		}

		teamType = _teamType;
		if(openTeamNumber == 0)
		{
			// The configs are indexed by the role's current level, and teammembercount gives how
			// many slots are open.
			openTeamNumber = ConfigMgr.Instance.RoleRole.configs[RoleManager.msInst.RoleInfo.level].teammembercount;
			teamHeroLibrary.SetOpenTeamNumber(openTeamNumber);
		}
		if(teamType == TeamType.Pvp_Defense)
		{
			SetSureObj(true);
			SetOreSpriteObj(false);
			SetBattleSpriteObj(false);
		}
		else
		{
			bool isOre = teamType == TeamType.Ore_One || teamType == TeamType.Ore_Two || teamType == TeamType.Ore_Three;
			SetOreSpriteObj(isOre);
			SetBattleSpriteObj(!isOre);
			SetSureObj(false);
		}

		// Both stores are cleared before re-adding, so heroes from a previously shown team type
		// don't carry over.
		teamHeroLibrary.ClearAll();
		TeamManager.msInst.ClearAll();
		List<TeamInfo> itemList = teamInfoLibrary.GetTeamInfoList(teamType);
		for(int i = 0; i < itemList.Count; ++i)
		{
			if(itemList[i].showState == EBagTeamHeroState.UseHero)
			{
				AddHero(itemList[i]);
			}
		}
		UpdateTeamList();
	}

	void SetOreSpriteObj(bool _isActive)
	{
		if(!oreSpriteObj)
		{
			Debug.LogError("oreSpriteObj value null");
			return;
		}
		oreSpriteObj.SetActive(_isActive);
	}
	
	void SetBattleSpriteObj(bool _isActive)
	{
		if(!battleSpriteObj)
		{
			Debug.LogError("battleSpriteObj value null");
			return;
		}
		battleSpriteObj.SetActive(_isActive);
	}
	
	void SetSureObj(bool _isActive)
	{
		if(!	sureLabelObj)
		{
			Debug.LogError("sureLabelObj value null");
			return;
		}
		sureLabelObj.SetActive(_isActive);
	}
	
	public bool AddHero(TeamInfo _teamInfo)
	{
		if(null == teamHeroLibrary)
		{
			Debug.LogError("teamHeroLibrary value null");
			return false;
		}
		
		// Only CanUseHero adds the card to TeamManager and refreshes; TeamFull shows a message;
		// any other state returns false silently.
		ETeamHeroState state = teamHeroLibrary.AddHero(_teamInfo);
		if(ETeamHeroState.CanUseHero == state)
		{
			UpdateTeamList();
			TeamManager.msInst.AddCard(_teamInfo.id);
			return true;
		}
		else if(ETeamHeroState.TeamFull == state)
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100117));
		}
		return false;
	}

    public void RemoveHero(int _heroID)
	{
		if(null == teamHeroLibrary)
		{
			Debug.LogError("teamHeroLibrary value null");
			return;
		}

		teamHeroLibrary.RemoveHero(_heroID);
		TeamManager.msInst.RemoveCard(_heroID);
		UpdateTeamList();
	}
	
	private void UpdateTeamList()
	{
		float powerAll = 0;
		// A zero in the hero array marks an empty slot and is skipped; the power of each other id
		// is summed and shown truncated to an int.
		for(int i = 0; i < teamHeroLibrary.GetHeroArray().Length; i++)
		{
			if(0 != teamHeroLibrary.GetHeroArray()[i])
			{
				BagCardItem bagCardItem = (BagCardItem)BagManager.msInst.GetItemById((uint)teamHeroLibrary.GetHeroArray()[i]);
				powerAll += (float)bagCardItem.power;
			}
		}
		
		teamInfoList.Clear();
		// Example: with 3 open slots and 2 heroes, the list becomes hero, hero, null, locked,
		// locked; lockCount is 5 - 3 = 2.
		for(int i = 0; i < openTeamNumber; i++)
		{
			if(i < teamHeroLibrary.TeamInfoList.Count)
			{
				teamInfoList.Add(teamHeroLibrary.TeamInfoList[i]);
			}
			else
			{
				teamInfoList.Add(null);
			}
		}
		
		// If openTeamNumber exceeded MAX_TEAM_NUMBER, this would be negative and no locked slots
		// would be added.
		int lockCount = MAX_TEAM_NUMBER - openTeamNumber;
		for(int i = 0; i < lockCount; i++)
		{
			TeamInfo info = new TeamInfo();
			info.isUnlock = false;
			teamInfoList.Add(info);
		}
		
		powerLabel.text = ((int)powerAll).ToString();
		itemContainer.SetData(teamInfoList.ToArray());
	}
	
	private void OnCommitTeamList()
	{
		if (teamType == TeamType.Dobk_Attack)
		{
			var nowtime = RoleManager.msInst.NowRealDateTime;
			// This is seconds since midnight, so 36000 is 10:00:00; a Dobk attack at or before
			// that time is refused.
			if (nowtime.Hour * 3600 + nowtime.Minute * 60 + nowtime.Second <= 36000) {
				UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100089);
				return;
			}
		}
		else if (teamType == TeamType.Pvp_Attack && TeamManager.msInst.GameStateSet == enumGameState.GS_Credits && !CreditsManager.msInst.CreditsLsn())
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100086);
			Audio.msInst.PlayAudioEffect("sound_tongyong_6");
			return;
		}
		if(null == teamHeroLibrary)
		{
			Debug.LogError("teamHeroLibrary value null");
			return;
		}
		if(teamHeroLibrary.GetTeamHeroCount() <= 0)
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100115));
			return;
		}
		
		// The whole array is sent, including zero entries for empty slots.
		TeamManager.msInst.RequestSet(teamType, teamHeroLibrary.GetHeroArray());
	}
}
