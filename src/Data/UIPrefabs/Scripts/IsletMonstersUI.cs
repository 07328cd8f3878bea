/*
 * Boss preview panel for the current islet stage. On enable it reads the manager's cached log and
 * instance config, fills the stage name and counter, and builds the boss list either from the
 * config's waves or from the server's saved monsters. The start button opens team selection, and
 * the GE_TEAM_SET event the panel listens for then starts the battle and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using IsletNP;
using Log = IsletNP.Log;
using Startbattle = IsletNP.Startbattle;

public class IsletMonstersUI : MonoBehaviour 
{
	public tk2dUILabel levelNameLabel;
	public tk2dUILabel levelProgresLabel;
	public ItemContainer itemContainer;

	private int index;
	
	private Log.ResponseData resp;
	private List<IsletMonstersInfo> bossMonsterList = new List<IsletMonstersInfo>();
	private List<Startbattle.Monsters> monstersList = new List<Startbattle.Monsters>();

	
	private void OnEnable()
	{
		// Registered with this as owner, so RemoveEventListener(this) in OnDisable drops it even
		// when an early return below is taken.
		Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSet,this);

		if (itemContainer == null)
		{
			Debug.LogError("itemContainer value null");
			return;
		}
		
		if (bossMonsterList == null)
		{
			Debug.LogError("bossMonsterList value null");
			return;
		}
		bossMonsterList.Clear();
		
		resp = IsletManager.msInst.GetIsletLogResp();
		if (resp == null)
		{
			Debug.LogError("tempResp value null");
			return;
		}
		
		IsletInstanceConfig instanceConfig = IsletManager.msInst.InstanceConfig;

		levelNameLabel.text = instanceConfig.name;
		// The stage counter shows NumberID against a fixed 15.
		levelProgresLabel.text = "(" + IsletManager.msInst.NumberID + "/15)";
		
		// No saved monsters means a fresh stage: bosses come from the instance's boss waves,
		// keeping only monsters whose config type is 1, with one entry per unit of num, each at
		// full HP.
		if (resp.ins.monsters == null)
		{
			for (int i = 0; i < instanceConfig.bosswave.Length; i++)
			{
				//BossWave
				int tempConfigId = instanceConfig.bosswave[i];
				if (!ConfigMgr.Instance.IsletWave.configs.ContainsKey(tempConfigId))
				{
					continue;
				}
				IsletWaveConfig tempIsletWaveConfig = ConfigMgr.Instance.IsletWave.configs[tempConfigId];

				for (int j = 0; j < tempIsletWaveConfig.monster.Length; j++)
				{
					int tempMonsterID = tempIsletWaveConfig.monster[j].id;
					if (!ConfigMgr.Instance.MonsterMonster.configs.ContainsKey(tempMonsterID))
					{
						continue;
					}
					
					MonsterMonsterConfig tempMonsterMonsterConfig = ConfigMgr.Instance.MonsterMonster.configs[tempMonsterID];
				
					for (int k = 0; k < tempIsletWaveConfig.monster[j].num; k++)
					{
						if (tempMonsterMonsterConfig.type == 1)
						{
							bossMonsterList.Add(new IsletMonstersInfo(tempMonsterMonsterConfig, tempMonsterID));
						}
					}
				}
			}
		}
		else
		{
			// Saved monsters are shown with their level, hp, mana and dead flag from the log.
			for (int i = 0; i < resp.ins.monsters.Length; i++)
			{
				Log.Monsters monsterInfo = resp.ins.monsters[i];
				int tempMonsterID = monsterInfo.id;
				MonsterMonsterConfig tempMonsterMonsterConfig = ConfigMgr.Instance.MonsterMonster.configs[tempMonsterID];

				IsletMonstersInfo info = new IsletMonstersInfo(tempMonsterMonsterConfig,
				                                               tempMonsterID,
				                                               monsterInfo.level);

				info.SetMonsterInfo(monsterInfo.hp, monsterInfo.mana, monsterInfo.dead == 1);
				
				bossMonsterList.Add(info);
			}
		}

		itemContainer.SetData(bossMonsterList.ToArray());
	}

	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	private void OnClose()
	{
		gameObject.SetActive(false);
	}
	
	private void OnStartBattle()
	{
		IsletInstanceConfig config = IsletManager.msInst.InstanceConfig;
		if (config == null)
		{
			Debug.LogError("tempIsletInstanceConfig value null");
			return;
		}

		// Team selection receives the instance's pvecond; the battle request waits for
		// GE_TEAM_SET.
		UiTransmit.msInst.ShowHeroTeam(TeamType.Pve_Islet, config.pvecond);
	}
	
	/// <summary>
	/// Any team-set event raised while this panel is enabled starts an islet battle and then hides
	/// the panel.
	/// </summary>
	private void OnTeamSet(object msg)
	{
		//访问服务器进入战斗
		IsletManager.msInst.RequestIsletStartbattle();
		
		gameObject.SetActive(false);
	}
}
