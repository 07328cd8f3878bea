/*
 * Sends hero upgrade requests to the server (level up, stage up, star up, equipment mount and the
 * "ehat" forge) and applies each successful reply to the matching card in BagManager's card
 * library. After applying a reply it dispatches a game event for the UI and, where it applies,
 * updates mission progress. Each request registers a listener for its API name before sending, and
 * the callback removes that listener first. The card id and parameters are kept in fields between
 * the request and its callback, so a second request of the same kind sent before the reply
 * overwrites them. Each callback with a body publishes a ManagerError carrying errno and the API
 * name when errno is nonzero, and does nothing when the response is null. hasTips separately scans
 * owned cards and hero configs to decide whether a hint should be shown.
 */
using System.Collections.Generic;
using UnityEngine;
using HeroNP;
using StorageNP;
using EhatNP;


public class CardManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; other code reaches the single manager through this field, so it stays null
	/// until the component has woken.
	/// </summary>
	public static CardManager msInst = null ;

	//=============原函数==============
	private void Awake() {
		msInst = this ;
		RegisterResendRule() ;
	}
	
	/// <summary>
	/// Runs from Awake, so Network.msInst and its request queue must already exist. All APIs here
	/// use the resend rule except "hero.skillup", which is registered with the ignore-and-get-bag
	/// rule instead.
	/// </summary>
	private void RegisterResendRule() {
		Network.msInst.ReqQueue.AddResendApi("hero.lvup") ;
		Network.msInst.ReqQueue.AddResendApi("hero.stageup") ;
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("hero.skillup") ;
		Network.msInst.ReqQueue.AddResendApi("hero.starup") ;
		Network.msInst.ReqQueue.AddResendApi("hero.mountequip") ;
		Network.msInst.ReqQueue.AddResendApi("hero.ehat") ;
	}

	public CardStrengthenConfig GetStrengthConfig(int level) {
		return null ;
	}

	/// <summary>
	/// The uint id is cast to int to match the dictionary key. An id with no config returns null
	/// instead of throwing.
	/// </summary>
	public ItemItemConfig GetItemConfig(uint itemId)
	{
		Dictionary<int,ItemItemConfig> itemConfigs = ConfigMgr.Instance.ItemItem.configs;
		if(itemConfigs.ContainsKey((int)itemId))
		{
			return itemConfigs[(int)itemId];
		}
		return null;
	}

	public CardSkillItem GetSkillItem(int skillId) {
		return null ;
	}
	
	// ====================================
	
	
	private uint optGid;
	/// <summary>
	/// Read by the skill-up callback to find the skill that was raised.
	/// </summary>
	private int optSkill;
	public int optLevel = 1 ;	//强化时提升的等级数
	public int allEquipExp = 0;//装备吞噬总经验
	public bool isInEvo = false;//吞噬进化
	/// <summary>
	/// Items from the last successful evolution response, kept so listeners of GE_CARD_EVOLUTION
	/// can read them.
	/// </summary>
	public StorageNP.Get.ItemData[] mItems;
	private BagEquipItem[] mEquips;  
		
	//卡片强化
	public void RequestStrength(uint gid, int level = 1) {
		// The listener is added before SendMsg so the reply cannot arrive before anything is
		// waiting for it. optGid and optLevel are then read back by the callback.
		Network.msInst.AddMsgListener("hero.lvup", typeof(HeroNP.Strength.Response), new NetMsgListener(ReqStrengthCallback), this);
		optGid = gid;
		optLevel = level ;	
		HeroNP.Strength.Request req = new HeroNP.Strength.Request(gid, level);
		Network.msInst.SendMsg(req);
	}
	private void ReqStrengthCallback(object msg) {
		Network.msInst.RemoveMsgListener(this, "hero.lvup");
		
		HeroNP.Strength.Response response = (HeroNP.Strength.Response)msg;
		if (response != null) {
			if (response.errno == 0) {
				BagItem item = BagManager.msInst.CardLibrary.GetItemById(optGid);
				// Mission progress is reported once for each level gained, before item.level
				// changes. For example, level 10 with optLevel 3 reports 11, 12 and 13, and the
				// level then becomes 13. Raising the level first would shift every reported value
				// up by optLevel.
				for(int i=1; i<=optLevel; i++)
				{
					MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.HeroLevel, 1, item.level + i);
				}
				item.level += optLevel;
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_CARD_STRENGTH, item) ;
			} else {
				Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
				ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.lvup";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
			}
		}
	}
	
	//进行进化
	public void RequestEvolution(uint id) {
		// Set before the request goes out. Only the error branch of the callback clears it again.
		isInEvo = true ;
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		
		// Same ordering as the strength request: listener first, then the loading indicator is
		// already showing when the message is sent.
		Network.msInst.AddMsgListener("hero.stageup", typeof(HeroNP.Evolution.Response), new NetMsgListener(ReqEvolutionCallback), this);
		optGid = id;
		HeroNP.Evolution.Request req = new HeroNP.Evolution.Request(id);
		Network.msInst.SendMsg(req);
	}

	public BagEquipItem[] Equips {
		get { return mEquips; }
		set { mEquips = value;}
	}

	private void ReqEvolutionCallback(object msg) {
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "hero.stageup");
		
		HeroNP.Evolution.Response response = (HeroNP.Evolution.Response)msg;
		
		if (response != null) {
			if (response.errno == 0) {
				BagCardItem item = BagManager.msInst.CardLibrary.GetItemById(optGid) as BagCardItem;

				// The card's equipped items are cloned into mEquips before AddEvo runs, so Equips
				// exposes the equipment as it was just before the evolution. The array length
				// matches item.equipedItems.
				mEquips = new BagEquipItem[item.equipedItems.Length];
				for(int i=0;i<item.equipedItems.Length;i++)
				{
					mEquips[i] = item.equipedItems[i].Clone() as BagEquipItem;
				}
				
				item.AddEvo();
				
				mItems = response.data.items;

				// item.evo is read after AddEvo, so the mission sees the new stage.
				MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.HeroEvo, 1, item.evo);
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_CARD_EVOLUTION, item) ;				
			} else {
				isInEvo = false ;
				ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.stageup";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
			}
		}
	}
	

	/// <summary>
	/// Star-up keeps its own id field, so it does not share optGid with the strength and evolution
	/// requests.
	/// </summary>
	private uint mStarUpId;
	//升星请求
	public void RequestHero_StarUp(uint id) {
		mStarUpId = id ;
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("hero.starup", typeof(HeroNP.StarUp.Response), new NetMsgListener(RequestHero_StarUpCallback), this);
		HeroNP.StarUp.Request req = new HeroNP.StarUp.Request((int)id);
		Network.msInst.SendMsg(req);
	}
	private void RequestHero_StarUpCallback(object msg) {
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "hero.starup");
		
		HeroNP.StarUp.Response response = (HeroNP.StarUp.Response)msg;
		
		if (response != null) {
			if (response.errno == 0) {
				BagCardItem item = BagManager.msInst.CardLibrary.GetItemById(mStarUpId) as BagCardItem;
				item.Star = item.Star + 1;
				
				// The same new star value is reported under both the HeroStar and HeroToStar
				// conditions.
				MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.HeroStar, 1, item.star);
                MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.HeroToStar, 1, item.star);
					
				Events.msInst.DispatchEvent(enumGameEvent.GE_CARD_STARUP, item) ;
			} else {
				ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.starup";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
				Utility.Log("Hero_StarUp失败,errno=" + response.errno);
			}
		}
	}
	
	
	//卡片吞噬
	public void RequestFuse(int id) {
	}

	private void ReqFuseCallback(object msg) {
	}

	//卡片技能强化
	public void RequestSkillup(uint gid, int skill, uint skillbook) {
		
	}
	
	private void ReqSkillupCallback(object msg) {
		Network.msInst.RemoveMsgListener(this, "hero.skillup");
		
		HeroNP.Skillup.Response response = (HeroNP.Skillup.Response)msg;
		if (response != null) {		
			if (response.errno == 0) {
				// Unlike the other callbacks, the card is looked up with GetItemByGid, using
				// optGid.
				BagCardItem item = BagManager.msInst.CardLibrary.GetItemByGid(optGid) as BagCardItem;
				CardSkillItem skillItem1 = msInst.GetSkillItem(optSkill);
				
				CardSkillItem skillItem = msInst.GetSkillItem(skillItem1.Next);
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_CARD_SKILLUP, skillItem) ;
			} else {
                ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.skillup";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
			}			
		}
	}

	
	private int mCardId;
	/// <summary>
	/// Slot index of the last equip request. It is public, so other code can read which slot was
	/// targeted.
	/// </summary>
	public int mIndex ;
	
	/// <summary>
	/// Stores the card id and slot index for the callback, shows loading, then registers the
	/// listener before sending.
	/// </summary>
	public void RequestHero_Equip(int cardid, int index) {
		mCardId = cardid ;
		mIndex = index ;
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true) ;
		Network.msInst.AddMsgListener("hero.mountequip", typeof(HeroNP.Equip.Response), new NetMsgListener(RequestHero_EquipCallback), this) ;
		HeroNP.Equip.Request req = new HeroNP.Equip.Request(cardid, index) ;
		Network.msInst.SendMsg(req) ;
	}
	
	private void RequestHero_EquipCallback(object msg) {
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false) ;
		Network.msInst.RemoveMsgListener(this, "hero.mountequip") ;
		
		HeroNP.Equip.Response response = (HeroNP.Equip.Response)msg ;
		if (response != null) {
			if (response.errno == 0) {
				// If the card is not in the library, no slot is added. GE_Equip_Slot is still
				// dispatched so the UI refreshes either way.
				BagCardItem item = BagManager.msInst.CardLibrary.GetItemById((uint)mCardId) as BagCardItem ;
                if (item != null) {
                    item.AddEquipItem(mIndex);
                }
				Events.msInst.DispatchEvent(enumGameEvent.GE_Equip_Slot, null);
			} else {
                ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.mountequip";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
				Utility.Log("Hero_Equip失败,errno=" + response.errno) ;
			}
		}
	}

	
	//legend锻造系统
	private int heroID;
	private int equitPos;
	private EhatNP.Materials[] materialsList;
	private BagEquipItem bagEquipItem;
	/// <summary>
	/// Keeps the hero, slot, materials and target equipment item for the callback. GetAddStrengExp
	/// later reads materialsList to work out the exp gained. The loading indicator is raised after
	/// the send here.
	/// </summary>
	public void OnHeroEhat(int _heroID, int _equitPos, EhatNP.Materials[] _materialsList, BagEquipItem _bagEquipItem)
	{
		heroID = _heroID;
		equitPos = _equitPos;
		materialsList = _materialsList;
		bagEquipItem = _bagEquipItem;
		
		Network.msInst.AddMsgListener("hero.ehat", typeof(EhatNP.Response), new NetMsgListener(OnHeroEhatCallback), this);
		EhatNP.Request req = new EhatNP.Request(_heroID, _equitPos, _materialsList);
		Network.msInst.SendMsg(req);
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
	}
	
	private void OnHeroEhatCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "hero.ehat");
		EhatNP.Response response = (EhatNP.Response)msg;
		
		if(response != null)
		{
			if(response.errno == 0)
			{
				// The level is captured before exp is added. The equipment-levelup mission counts
				// only when manaLv differs after Exp is raised, so a gain that stays within the
				// same level reports nothing.
				int previousLv = bagEquipItem.manaLv;
				
                int addExp = GetAddStrengExp();
                bagEquipItem.Exp += addExp;
				
				// 任务系统,装备强化
				if( previousLv != bagEquipItem.manaLv)
				{
					MissionManager.msInst.UpdateMissionNum(EMissionCondition.EquipLevelup, 1, int.MaxValue);
				}
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_Ehat_Win, bagEquipItem.manaLv);
			}
			else
			{
                ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.ehat";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
			}
		}
	}

    /// <summary>
    /// Sums num times mana for each material whose id has an item config, skipping unknown ids. A
    /// null list yields 0. For example, 3 of an item with mana 50 plus 1 of an item with mana 200
    /// gives 350.
    /// </summary>
    private int GetAddStrengExp()
    {
        int ret = 0;
        if (materialsList != null)
        {
			for(int i=0; i<materialsList.Length; i++)
			{
				if(ConfigMgr.Instance.ItemItem.configs.ContainsKey(materialsList[i].id))
				{
					ItemItemConfig itemConfig = ConfigMgr.Instance.ItemItem.configs[materialsList[i].id];
					ret += materialsList[i].num * itemConfig.mana;	
				}
			}
        }
        return ret;
    }
	
	#region legend提示相关
    /// <summary>
    /// Only checked while the role is below level 30; from level 30 on it is always false. It is
    /// true if any owned card has isShowTips set, or if any open hero the player lacks has enough
    /// fragments to be fused.
    /// </summary>
    public bool hasTips
    {
        get
        {
            if (RoleManager.msInst.RoleInfo.level < 30)
            {
                foreach (BagItem item in BagManager.msInst.CardLibrary.BagItems)
                {
                    BagCardItem card = item as BagCardItem;
                    if (card != null && card.isShowTips)
                    {
                        return true;
                    }
                }

                // 根据碎片判断
                Dictionary<int, HeroHeroConfig> heroes = ConfigMgr.Instance.HeroHero.configs;
                foreach (KeyValuePair<int, HeroHeroConfig> kvp in heroes)
                {
                    // A throwaway card is built only to reach CardConfig. Heroes whose show flag
                    // is not 1 are skipped.
                    BagCardItem card = new BagCardItem((uint)kvp.Value.id, 0, 1, 0);
                    if (card.CardConfig.show != 1) // 1：开放 0：未开放
                    {
                        continue;
                    }

                    card.star = ConfigMgr.Instance.HeroHero.configs[kvp.Value.id].star;

                    bool exist = false;
                    // Linear scan of owned cards by id, so the whole check costs heroes times
                    // cards.
                    foreach (BagItem item in BagManager.msInst.CardLibrary.BagItems)
                    {
                        if (item.id == kvp.Value.id)
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        BagItem frag = BagManager.msInst.GetItemById((uint)kvp.Value.fra_id);
                        // The fragment count must reach fra_fuse from the HeroStar config keyed by
                        // the hero's base star. For example, with fra_fuse 30, holding 30
                        // fragments is enough.
                        if (frag != null && frag.num >= ConfigMgr.Instance.HeroStar.configs[kvp.Value.star].fra_fuse)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
    #endregion
}
