/*
 * Singleton MonoBehaviour that keeps the client-side state of the islet mode and exchanges it with
 * the server: run log, item shop, buff shop, battle start and finish, box opening and reset. Each
 * request shows the loading overlay, registers a listener for its API name and sends. Its callback
 * hides the overlay, removes the listener, and then either updates state and raises a game event
 * or raises GE_MANAGER_ERROR with the errno. The log reply is the hub: it sets resp, levelID, the
 * hero library and the difficulty, then chains the buff shop request, which reads resp to count
 * owned buffs. A battle runs as start request, PVE scene, GE_BattleOver handler, then finish
 * request, and winning it and opening its box each advance levelID by one.
 */
using UnityEngine;
using System.Collections.Generic;
using IsletNP;
using Log = IsletNP.Log;
using Getshop = IsletNP.Getshop;
using Exchange = IsletNP.Exchange;
using Reset = IsletNP.Reset;
using Getbuffshop = IsletNP.Getbuffshop;
using BuyBuff = IsletNP.BuyBuff;
using Startbattle = IsletNP.Startbattle;
using Openbox = IsletNP.Openbox;
using Finbattle = IsletNP.Finbattle;

public class IsletManager : MonoBehaviour {
	/// <summary>
	/// Highest stage number; opening a box once NumberID has reached it counts toward the IsletEnd
	/// novice mission.
	/// </summary>
	private const int MaxLevelNum = 15;

	public static IsletManager msInst;

	/// <summary>
	/// Stale flags: they stay true until a successful log or shop reply, are set again by the daily
	/// timers and ClearAll, and are checked by UpdateLogTime and UpdateShopTime to decide whether
	/// to request.
	/// </summary>
	private bool firstOpenLog = true;
	private bool firstOpenShop = true;
	/// <summary>
	/// Request parameters kept for the matching callback, which matches its reply through these
	/// fields; a second call before the reply arrives overwrites them.
	/// </summary>
	private int buyItemID;
	private int heroID;
	/// <summary>
	/// Raw instance id of the current step: 0 until a log reply sets it to ins.id + ins.win, then
	/// raised by one on each won battle and each opened box.
	/// </summary>
	private int levelID;
	private int numberID;
	/// <summary>
	/// difficult is the one chosen through SetLevelDifficult and sent with requests; useDifficult
	/// starts from the server log and is copied from difficult after a buff purchase, a battle-over
	/// event or a finished battle.
	/// </summary>
	private int difficult;
	private int buyBuffID;
	private int useDifficult;
	/// <summary>
	/// Battle id from the last start reply; it is compared to spot a new battle and is sent back
	/// with the finish request.
	/// </summary>
	private int startbattleID;
	private int updateLogTime;
	/// <summary>
	/// Set by the midnight timer; while it is true, UpdateLogTime only redispatches the cached log,
	/// and only a successful log reply clears it.
	/// </summary>
	private bool resetIsletLog;

	/// <summary>
	/// Config for the current difficulty, whose first field is the instance id of stage one; it
	/// stays null until SetLevelDifficult finds a matching key, and the id properties below read
	/// it.
	/// </summary>
	private IsletIsletConfig isletConfig;

	private List<Getshop.List> shopList = new List<Getshop.List>();

	/// <summary>
	/// Last log reply data; its point field is changed locally by buff purchases and box openings
	/// between replies.
	/// </summary>
	private Log.ResponseData resp;

	private List<IsletBuffBuyInfo> isletBuffBuyInfoList = new List<IsletBuffBuyInfo>();
	private IsletCardLibrary isletCardLibrary = new IsletCardLibrary();

	/// <summary>
	/// Battle result kept from GE_BattleOver until the finish reply uses it, then cleared.
	/// </summary>
	private PveBattleResult pveBattleResult;
	
	public IsletCardLibrary CardLibrary
	{
		get { return isletCardLibrary; }
	}
	
	private void Awake()
	{
		// Other scripts reach the manager through msInst, so the most recent Awake sets the
		// instance.
		msInst = this;
		Events.msInst.AddEventListener(enumGameEvent.GE_BattleOver, OnBattleOver);

		// Registers each islet API named here with the request queue's resend list.
		Network.msInst.ReqQueue.AddResendApi("islet.reset");
		Network.msInst.ReqQueue.AddResendApi("islet.openbox");
		Network.msInst.ReqQueue.AddResendApi("islet.log");
		Network.msInst.ReqQueue.AddResendApi("islet.getshop");
		Network.msInst.ReqQueue.AddResendApi("islet.exchange");
		Network.msInst.ReqQueue.AddResendApi("islet.getbuffshop");
		Network.msInst.ReqQueue.AddResendApi("islet.buybuff");
		Network.msInst.ReqQueue.AddResendApi("islet.finbattle");		
	} 

	private void Start()
	{
		// The two timers differ only in the third argument, 0 and 22, which match the refresh
		// hours named on the handlers.
		TimerUtility.msInst.AddTimer(-1, -1, 0,  0, 1, OnIsletLog, true);
		TimerUtility.msInst.AddTimer(-1, -1, 22, 0, 1, OnIsletShop, true);
	}

	//猎龙奥秘每日0点刷新当日的打怪记录日志
	private void OnIsletLog()
	{
		// Only marks the log stale and rebroadcasts the cached resp; the actual fetch waits for
		// UpdateLogTime or a direct RequestIsletLog call.
		firstOpenLog = true;
		resetIsletLog = true;

		Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_Update, resp);
	}

	//猎龙奥秘每日22时刷新商店
	private void OnIsletShop()
	{
		firstOpenShop = true;
		// Unlike the log, the shop is refetched at once.
		RequestIsletGetshop();
	}
	//清除了一些数据
	public void ClearAll()
	{
		// Only the stale flags are reset; the cached resp, shop list and buff list stay until
		// later replies replace them.
		firstOpenLog = true;
		firstOpenShop = true;
	}

	public void UpdateLogTime()
	{
		// Once the midnight timer has fired, this path redispatches the cached log without
		// requesting; otherwise it sends a request only when the log has never loaded or was
		// marked stale.
		if (resetIsletLog)
		{
			Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_Update, resp);
		}
		else
		{
			if (firstOpenLog)
			{
				RequestIsletLog();
			}
		}
	}

	public void UpdateShopTime()
	{
		if (firstOpenShop)
		{
			RequestIsletGetshop();
		}
	}

	public bool FirstOpenLog
	{
		get{ return firstOpenLog; }
	}

	public bool FirstOpenShop
	{
		get{ return firstOpenShop; }
	}

	//乱七八糟的ID值
	public int LevelID
	{
		// Offset of the current step from stage one's instance id, e.g. first 1001 and levelID
		// 1004 give 3; it is 0 before any log.
		get { return levelID == 0 ? 0 : levelID - isletConfig.first; }
	}

	public int InsID
	{
		// Instance id used for config lookups and for starting a battle; it falls back to stage
		// one's id before a log has set levelID.
		get { return levelID == 0 ? isletConfig.first : levelID;}
	}

	public int NumberID
	{
		// Two steps per stage, since a win and a box each add one to levelID: with first 1001,
		// InsID 1001 gives (0+2)/2 = 1, 1002 gives 3/2 = 1, 1003 gives 2 and 1029 gives 15.
		get { return levelID == 0 ? 1 : (InsID - isletConfig.first + 2) / 2; } //（1，15）
	}

	public int Difficult
	{
		get{ return difficult; }
	}

	public int UseDifficult
	{
		get { return useDifficult; }
	}

	public IsletIsletConfig IsletConfig
	{
		get { return isletConfig; }
	}

	public Getshop.List[] ShopList
	{
		get
		{ 
			return shopList.ToArray();
		}
	}

	public IsletInstanceConfig InstanceConfig
	{
		get 
		{
			// Returns null rather than throwing when InsID has no instance config.
			if (!ConfigMgr.Instance.IsletInstance.configs.ContainsKey(InsID))
			{
				return null;
			}

			return ConfigMgr.Instance.IsletInstance.configs[InsID]; 
		}
	}
	//设置难度值
	public void SetLevelDifficult(int _difficult)
	{
		// difficult is stored even when the key is missing, in which case isletConfig keeps its
		// previous value.
		difficult = _difficult;
		if (ConfigMgr.Instance.IsletIslet.configs.ContainsKey(_difficult))
		{
			isletConfig = ConfigMgr.Instance.IsletIslet.configs[_difficult];
		}
	}
	
	//打怪日志
	public void RequestIsletLog()
	{
		// Every request in this class follows this pattern: show loading, register a listener
		// under the API name, then send, and the callback undoes the first two steps.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.log", typeof(Log.Response), RequestIsletLog_Callback, this);
		
		Log.Request request = new Log.Request();
		Network.msInst.SendMsg(request);
	}
	
	public Log.ResponseData GetIsletLogResp()
	{
		return resp;
	}
	//是否存在英雄有伤亡
	public bool IsExistHurtHero
	{
		get 
		{ 
			//在CardLibrary里面存在伤亡的话返回true,如果没有返回true的话就返回false;
			return CardLibrary == null ? false : CardLibrary.IsExistHurtHero(); 
		}
	}

	public void ResetHurtHero() 
	{
		if (CardLibrary == null)
		{
			Debug.LogError("isletCardLibrary value null");
			return;
		}

		CardLibrary.ResetHurtHero();
	}

	//获取英雄信息
	public Log.Heros GetHero(int _id)
	{
		if (CardLibrary == null)
		{
			Debug.LogError("isletCardLibrary value null");
			return null;
		}
		return CardLibrary.GetHero(_id);
	}

	public List<Log.Heros> GetDeadHeroList()
	{
		return CardLibrary == null ? null : CardLibrary.DeadHeroList;
	}

	public int GetBuffPoint()
	{
		// Buff points come from the cached log, so this returns 0 before the log has loaded.
		if ( resp != null )
		{
			return resp.point;
		}

		return 0;
	}

	public IsletBuffBuyInfo[] GetIsletBuffBuyInfoList()
	{
		if (isletBuffBuyInfoList == null) 
		{
			return null;
		}

		// ToArray returns a new array, so callers cannot change the manager's list through it.
		return isletBuffBuyInfoList.ToArray();
	}

	//打怪日志回调
	private void RequestIsletLog_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.log");
		
		// A null reply only hides the loading overlay, and no event is raised.
		Log.Response response = (Log.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				if (firstOpenLog)
				{
					firstOpenLog = false;
				}

				if (resetIsletLog)
				{
					resetIsletLog = false;
				}
			
				// resp must be stored before the buff shop request below, because its callback
				// counts owned buffs from resp.buffs.
				resp = response.data;

				// ins.win is added to ins.id, e.g. id 1001 with win 1 gives levelID 1002.
				levelID = resp.ins.id + resp.ins.win;
				
				if (CardLibrary == null)
				{
					Debug.LogError("isletCardLibrary value null");
					return;
				}

				CardLibrary.SetHeroList(resp.heros);
				
				// Sets both difficulties from the server, so later requests send the difficulty
				// this run was played on.
				SetLevelDifficult(resp.difficult);
				useDifficult = resp.difficult;
				
				RequestIsletGetbuffshop();

				// Raised before the buff shop reply arrives, so listeners see the new log before
				// the buff list is rebuilt.
				Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_Log, resp);
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.log";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	} 

	//重置
	public void RequestIsletReset()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.reset", typeof(Reset.Response), RequestIsletReset_Callback, this);
		
		Reset.Request request = new Reset.Request();
		Network.msInst.SendMsg(request);
	}
	
	private void RequestIsletReset_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.reset");
		
		Reset.Response response = (Reset.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				// Empties the buff list first; the log request that follows chains a buff shop
				// request that rebuilds it.
				ResetIsletBuffBuyInfoList();

				RequestIsletLog();
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.reset";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	} 
	

	//商店刷新
	public void RequestIsletGetshop()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.getshop", typeof(Getshop.Response), RequestIsletGetshop_Callback, this);
		
		Getshop.Request request = new Getshop.Request();
		Network.msInst.SendMsg(request);
	}
	
	private void RequestIsletGetshop_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.getshop");
		
		Getshop.Response response = (Getshop.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				if (firstOpenShop)
				{
					firstOpenShop = false;
				}

				// If the reply carries no list, the old entries stay, but GE_Islet_Getshop is
				// still raised.
				if (shopList != null && response.data != null && response.data.list != null)
				{
					shopList.Clear();
					for (int i = 0; i < response.data.list.Length; i++)
					{
						shopList.Add(response.data.list [i]);
					}
				}
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_Getshop, null);
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.getshop";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	} 

	//商店购买
	public void RequestIsletExchange(int _item)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.exchange", typeof(Exchange.Response), RequestIsletExchange_Callback, this);
		
		// The callback finds the bought shop entry by this id.
		buyItemID = _item;
		Exchange.Request request = new Exchange.Request(_item);
		Network.msInst.SendMsg(request);
	}
	
	private void RequestIsletExchange_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.exchange");
		
		Exchange.Response response = (Exchange.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				if (shopList != null)
				{
					for (int i = 0; i < shopList.Count; i++)
					{
						// Only the first entry with a matching id is marked exchanged and
						// announced through format string 300138 as name x count;
						// GE_Islet_Exchange is raised whether or not an entry matched.
						if (shopList[i].id == buyItemID)
						{
							shopList[i].exchanged = 1;

							string itemName = ConfigMgr.Instance.ItemItem.configs[shopList[i].item].name;
							Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300138, itemName + "x" + shopList[i].num));
							break;
						}
					}
					Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_Exchange, null);
				}
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.exchange";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	}

	public void RequestIsletGetbuffshop()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.getbuffshop", typeof(Getbuffshop.Response), RequestIsletGetbuffshop_Callback, this);

		Getbuffshop.Request request = new Getbuffshop.Request();
		Network.msInst.SendMsg(request);
	}

	private void RequestIsletGetbuffshop_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.getbuffshop");

		Getbuffshop.Response response = (Getbuffshop.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				if (isletBuffBuyInfoList == null)
				{
					Debug.LogError("isletBuffBuyInfoList value null");
					return;
				}

				if (response.data != null && response.data.list != null)
				{
					isletBuffBuyInfoList.Clear();
					for (int i = 0; i < response.data.list.Length; i++)
					{
						// Pairs each offered buff id with the count already owned according to
						// resp.buffs.
						isletBuffBuyInfoList.Add(new IsletBuffBuyInfo(response.data.list[i], GetBuffNum(response.data.list[i])));
					}
				}

				// Pushes the rebuilt counts into BuffAddAttriManager.
				UpdateBuffAttri();

				Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_Getbuffshop, response.data);
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.getbuffshop";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	}

	private int GetBuffNum(int _id)
	{
		// Linear search that returns the first match's num, or 0 when resp, its buff list or the
		// id is missing.
		if (resp != null && resp.buffs != null)
		{
			for (int i = 0; i < resp.buffs.Length; i++)
			{
				if (resp.buffs[i].id == _id)
				{
					return resp.buffs[i].num;
				}
			}
		}
		
		return 0;
	}
	//购买
	public void RequestIsletBuyBuff(int _id, int _hero = 0)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.buybuff", typeof(BuyBuff.Response), RequestIsletBuyBuff_Callback, this);

		heroID = _hero;
		buyBuffID = _id;
		// Sends the chosen difficult, not useDifficult; when _hero is 0, the callback skips
		// removing a dead hero.
		BuyBuff.Request request = new BuyBuff.Request(Difficult, _id, _hero);
		Network.msInst.SendMsg(request);
	}

	private void RequestIsletBuyBuff_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.buybuff");

		BuyBuff.Response response = (BuyBuff.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				// Applies the bought buff to BuffAddAttriManager before its value is read for the
				// message below.
				BuffAddAttriManager.msInst.SetIsletBuffAttri(buyBuffID , 1);

				IsletBuffConfig isletBuffConfig = ConfigMgr.Instance.IsletBuff.configs[buyBuffID];
				//+50%生命(+20%) //+50%生命
				int value = Mathf.RoundToInt(BuffAddAttriManager.msInst.GetBuffAddAttriValue((EBuffAttriType)buyBuffID) * (isletBuffConfig.type == 1 ? 100 : 1));
				// The value above is read by casting the buff id to EBuffAttriType; for config
				// type 1 it is scaled by 100, so 0.5 shows as 50, and then rounded.
				string strContent = Utility.GetFormatString(300138, Utility.getContentFromString(isletBuffConfig.name, value));
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, strContent);

				if (heroID != 0)
				{
					if (CardLibrary == null)
					{
						Debug.LogError("isletCardLibrary value null");
						return;
					}
					// Removes the hero named at purchase from the library's dead list.
					CardLibrary.RemoveDeadHero(heroID);
				}

				if (ConfigMgr.Instance.IsletBuff.configs.ContainsKey(buyBuffID))
				{
					// Points drop by the buff price and are clamped at 0, so 30 points minus a
					// price of 50 leaves 0.
					resp.point -= ConfigMgr.Instance.IsletBuff.configs[buyBuffID].price;
					if (resp.point <= 0)
					{
						resp.point = 0;
					}
				}

				if (isletBuffBuyInfoList != null)
				{
					for (int i = 0; i < isletBuffBuyInfoList.Count; i++)
					{
						// Raises the owned count of the first matching entry; a buff missing from
						// the shop list is not added.
						if (isletBuffBuyInfoList[i].ID == buyBuffID)
						{
							isletBuffBuyInfoList[i].AddNum();
							break;
						}
					}
				}

				if (buyBuffID == 12)
				{
					ResetHurtHero();
				}
				
				// Keeps useDifficult in line with the difficulty the buff was bought at.
				useDifficult = difficult;
				Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_BuyBuff, buyBuffID);
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.buybuff";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	}

	//重置isletBuffBuyInfoList所有数据
	private void ResetIsletBuffBuyInfoList()
	{
		if (isletBuffBuyInfoList == null)
		{
			Debug.LogError("isletBuffBuyInfoList value null");
			return;
		}
		isletBuffBuyInfoList.Clear();
	}

	//更新BuffAddAttri 属性
	public void UpdateBuffAttri()
	{
		if (isletBuffBuyInfoList == null)
		{
			Debug.LogError("isletBuffBuyInfoList value null");
			return;
		}
		BuffAddAttriManager.msInst.RemoveAll();
		for (int i = 0; i < isletBuffBuyInfoList.Count; i++)
		{
			BuffAddAttriManager.msInst.SetIsletBuffAttri(isletBuffBuyInfoList[i].ID , isletBuffBuyInfoList[i].Num);
		}
	}

	//请求战斗
	public void RequestIsletStartbattle()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.startbattle", typeof(Startbattle.Response), RequestIsletStartbattle_Callback, this);
		
		// Starts the battle for InsID, which is stage one's instance when no log has set levelID.
		Startbattle.Request request = new Startbattle.Request(Difficult, InsID);
		Network.msInst.SendMsg(request);
	}
	
	private void RequestIsletStartbattle_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.startbattle");
		
		Startbattle.Response response = (Startbattle.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				// The monster list is rebuilt from the reply's waves only for a new battle id; a
				// repeated id keeps the state OnBattleOver stored from the last fight.
				if (startbattleID != response.data.id)
				{
					if (CardLibrary == null)
					{
						Debug.LogError("isletCardLibrary value null");
						return;
					}
					CardLibrary.SetMonstersList(response.data.waves);
				}
				startbattleID = response.data.id;
				
				// Falls back to mission id 2 when InsID has no instance config.
				int misssionid = InstanceConfig == null ? 2 : InstanceConfig.pvecond;

				PveManager.msInst.SetBattleData(EBattleType.Islet, response.data, misssionid);
				PveManager.msInst.EnterPve();
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.startbattle";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	}
	
	//战斗结束
	private void OnBattleOver(object msg)
	{
		// GE_BattleOver also fires for other battles, so only an Islet result during the PVE state
		// is handled.
		if (State.msInst.GetGameState() != enumGameState.GS_PVE)
		{
			return;
		}

		pveBattleResult = (PveBattleResult)msg;
		if (pveBattleResult.type == EBattleType.Islet)
		{
			if (CardLibrary == null)
			{
				Debug.LogError("isletCardLibrary value null");
				return;
			}
			useDifficult = difficult;

			// When otype is not 1, camp, boss and full hero state are recorded; when it is 1, only
			// the hero index list is updated.
			bool monsterRecordsSuccess = pveBattleResult.otype != 1;
			if (monsterRecordsSuccess) 
			{
				CardLibrary.SetCampData(pveBattleResult.camp);
				CardLibrary.SetMonstersList(pveBattleResult.bosses);
				//英雄的状态包括死亡的存储到CardLibrary中去了
				CardLibrary.SetBattleHeroList(pveBattleResult.heros);
			} 
			else 
			{
				CardLibrary.SetBattleHeroIndexList(pveBattleResult.heros);
			}

			Finbattle.Result result = new Finbattle.Result();
			result.win = pveBattleResult.iswin;
			result.hp = pveBattleResult.castlehp;
			result.heros = CardLibrary.BattleHeroList;
			result.monsters = CardLibrary.MonstersList;
			
			// Reports against startbattleID with the library's hero and monster lists;
			// pveBattleResult stays set for the finish callback.
			RequestIsletFinbattle(startbattleID, result);
		}
	}

	//开箱子
	public void RequestIsletOpenbox(int _instance)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.openbox", typeof(Openbox.Response), RequestIsletOpenbox_Callback, this);
		
		Openbox.Request request = new Openbox.Request(Difficult, _instance);
		Network.msInst.SendMsg(request);
	}
	
	private void RequestIsletOpenbox_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.openbox");
		
		Openbox.Response response = (Openbox.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				// Checked before levelID is increased, so it uses the stage of the box just
				// opened.
				if (NumberID >= MaxLevelNum)
				{
					MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.IsletEnd, 1);
				}

				// levelID is used directly as the config key, without InsID's fallback, so a log
				// reply must have set it.
				resp.point += ConfigMgr.Instance.IsletInstance.configs[levelID].buffpoint;
				levelID++;
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_Islet_OpenBox, response.data);
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.openbox";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	}
	
	//战斗结果通知
	public void RequestIsletFinbattle(int _id, Finbattle.Result _result)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("islet.finbattle", typeof(Finbattle.Response), RequestIsletFinbattle_Callback, this);
		
		Finbattle.Request request = new Finbattle.Request(_id, _result);
		Network.msInst.SendMsg(request);
	}
	
	private void RequestIsletFinbattle_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "islet.finbattle");
		
		Finbattle.Response response = (Finbattle.Response)msg;
		if (response != null)
		{
			if (response.errno == 0) 
			{
				useDifficult = difficult;

				if (levelID == 0)
				{
					// Fills levelID if no log had set it: stage one's id when the server instance
					// id is 0, otherwise id + win.
					levelID = resp.ins.id == 0 ? isletConfig.first : resp.ins.id + resp.ins.win;
				}
				
				//打赢了当前关卡
				if (pveBattleResult.iswin == 1)
				{
					// The Islet mission count grows only when the current stage number exceeds it,
					// e.g. a recorded 3 with NumberID 4 adds 1, while replaying stage 2 adds
					// nothing.
					int misssionid = MissionManager.msInst.GetMissionNum(EMissionCondition.Islet);

					//小人岛记录
					if (NumberID > misssionid)
					{
						MissionManager.msInst.UpdateMissionNum(EMissionCondition.Islet, 1);
					}

					// NumberID is read above, before this increment.
					levelID++;

					if (isletBuffBuyInfoList != null)
					{
						BuffAddAttriManager.msInst.RemoveAll();
						for (int i = 0; i < isletBuffBuyInfoList.Count; i++)
						{
							// Each buff entry updates its count through UpdateNum and is reapplied
							// after BuffAddAttriManager was cleared.
							isletBuffBuyInfoList[i].UpdateNum();
							BuffAddAttriManager.msInst.SetIsletBuffAttri(isletBuffBuyInfoList[i].ID , isletBuffBuyInfoList[i].Num);
						}
					}
				}

				// Builds one result entry per hero in the battle from the library's record and the
				// bag card.
				HeroResultInfo[] heroResultInfoList = new HeroResultInfo[pveBattleResult.heros.Length];
				for (int i=0; i < pveBattleResult.heros.Length; i++)
				{
					HeroResultInfo info = new HeroResultInfo();

					Log.Heros record = GetHero(pveBattleResult.heros[i].id);

					info.id = record.id;
					info.hp = record.hp;
					info.mana = record.mana;
					info.maxHp = pveBattleResult.heros[i].inithp;
					
					BagCardItem item = (BagCardItem)BagManager.msInst.GetItemById((uint)pveBattleResult.heros[i].id);
					info.level = item.level;
					info.star = item.star;
					// dead is true when the recorded hp is at or above the hero's inithp.
					info.dead = info.hp >= info.maxHp;
					
					heroResultInfoList[i] = info;
				}
				
				HeroBattleResponseData data = new HeroBattleResponseData();
				data.star = response.data.star;
				data.iswin = pveBattleResult.iswin;
				data.heroResultInfoList = heroResultInfoList;
				
				BattleResultData battleResultData = new BattleResultData();
				battleResultData.resultType = EBattleResultType.Dwarf;
				battleResultData.battleResposeData = data;

				// Cleared before the event, so a later GE_BattleOver starts fresh.
				pveBattleResult = null;

				Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, battleResultData);
			}
			else
			{
				ManagerError error = new ManagerError();
				error.ErrorCode = response.errno;
				error.ProtocolApi = "islet.finbattle";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
			}
		}
	}
}
