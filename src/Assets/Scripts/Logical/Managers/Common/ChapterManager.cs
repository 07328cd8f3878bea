/*
 * Tracks the player's PvE chapter and instance progress on the client and drives the server calls
 * that change it. ChapterManager is a scene singleton (msInst) that fills a ChapterLibrary of
 * ChapterItem and InstanceItem records from the pve.getHistory response. It then updates those
 * records when the open-box, quick-finish and refresh responses arrive. Each request stores its
 * arguments in fields and registers a one-shot listener, and the callback reads those fields back,
 * so one request of a kind should be pending at a time. ChapterRewardLibrary and ChapterRewardItem
 * describe a chapter's star boxes from config and read received flags and star totals through
 * ChapterManager.msInst, so the manager must exist before they are queried.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ChapterPkg = ChapterNP;

public class ChapterManager : MonoBehaviour
{
	//--------------------------------------------------------------------------------------------------------
	public bool Instance1Win = false;
	public bool Instance2Win = false;
	// Chapter 2 instances
	private ChapterLibrary mChapter2Instances = new ChapterLibrary();	
	/// <summary>
	/// Read by QueryChapterDB; ClearAll empties it.
	/// </summary>
	private Dictionary<int, List<EachUnit> > mAllChapters = new Dictionary<int, List<EachUnit> >();
	/// <summary>
	/// Cache of reward box descriptions per chapter id, filled lazily by getChapterRewardData.
	/// </summary>
	private Dictionary<int, ChapterRewardLibrary> mChapterRewardDict = new Dictionary<int, ChapterRewardLibrary>();
	public static ChapterManager msInst = null;
	/// <summary>
	/// Per-chapter box received flags; getted holds three slots, one per box index, where 1 means
	/// received.
	/// </summary>
	Dictionary<int, ChapterPkg.GetHistory.ChapterReward> chapterRewardDict = new Dictionary<int, ChapterPkg.GetHistory.ChapterReward>();

	#region Mono
	void Awake()
	{
		// Other classes and the reward helper classes reach the manager through msInst.
		msInst = this;
		Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, PveTeamSetRes);
		// InstanceTimeLsn is registered as a timer callback here; it refills every instance's
		// attempts.
		TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 1,InstanceTimeLsn, true);

		RegisterResendRule();
	}
	void RegisterResendRule()
	{
		// Registers the four state-changing chapter APIs with the request queue's resend list;
		// pve.getHistory is not among them.
		Network.msInst.ReqQueue.AddResendApi("pve.openChapBox");
		Network.msInst.ReqQueue.AddResendApi("pve.openInsBox");
		Network.msInst.ReqQueue.AddResendApi("pve.quickFin");
		Network.msInst.ReqQueue.AddResendApi("pve.refreshIns");
	}

	void InstanceTimeLsn()
	{
		// Restores every recorded instance to its full configured attempt count and zero resets,
		// then raises GE_Chapter_History so views redraw.
		foreach(ChapterItem item in mChapter2Instances.mChapterList){
			foreach(InstanceItem instanceItem in item.instanceLibarary.mInstanceList){
				instanceItem.reset = 0;
				instanceItem.leftTimes = instanceItem.instanceConfig.times;
			}
		}
		Events.msInst.DispatchEvent(enumGameEvent.GE_Chapter_History,null);
	}
	public void ClearAll()
	{
		mCurGuideInstanceId = 0;
		// The chapter tree in mChapter2Instances is not cleared here; the next successful history
		// response empties and rebuilds it.
		mAllChapters.Clear();
		mChapterRewardDict.Clear();
		chapterRewardDict.Clear();
		Instance1Win = false;
		Instance2Win = false;
		isInQuickFinish = false;
	}
	public ChapterLibrary Chapter2Instances {
		get { return mChapter2Instances; }
	}

	#endregion
	#region Network
	/// <summary>
	/// Shows the loading indicator, registers the callback for pve.getHistory and sends the
	/// request; the callback hides the indicator and removes the listener.
	/// </summary>
	public void RequestChapter_GetHistory()
	{
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
					
		// Register
		Network.msInst.AddMsgListener("pve.getHistory", typeof(ChapterPkg.GetHistory.Response), RequestChapter_GetHistoryCallback, this);
		
		// Request
		ChapterPkg.GetHistory.Request req = new ChapterPkg.GetHistory.Request();
		Network.msInst.SendMsg(req);
	}
	private void RequestChapter_GetHistoryCallback(object msg)
	{
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		// Unregister
		Network.msInst.RemoveMsgListener(this, "pve.getHistory");
		
		// Response
		ChapterPkg.GetHistory.Response res = (ChapterPkg.GetHistory.Response)msg;
		
		// Process
		if (res != null)
		{
			if (res.errno == 0)
			{
				// A successful response rebuilds all history from scratch: the tree, the win flags
				// and the box flags are reset before the four response lists are applied in order.
				mChapter2Instances.ClearAll();
				Instance1Win = false;
				Instance2Win = false;
				
				chapterRewardDict.Clear();

				// clear_chap lists fully cleared chapters: all three box flags are marked received
				// and every configured instance of the chapter is synthesized as won.
				if(res.data.clear_chap != null){
					foreach(int item in res.data.clear_chap){
						ChapterPkg.GetHistory.ChapterReward tmpChapter = new ChapterNP.GetHistory.ChapterReward();
						tmpChapter.id = item;
						tmpChapter.getted = new int[3];
						for(int j = 0; j < tmpChapter.getted.Length; j++){
							tmpChapter.getted[j] = 1;
						}
						// Dictionary.Add needs each chapter id once across clear_chap and chap; a
						// repeated id throws ArgumentException and stops the rest of the rebuild.
						chapterRewardDict.Add(item,tmpChapter);
						foreach(ChapterInstanceConfig config in ConfigMgr.Instance.ChapterInstance.configs.Values){
							if(config.chapter == item){

								// Box instances (box == 1) are stored with one use, no stars and
								// the current time. Battle instances get three stars and no uses,
								// so Init gives them full attempts.
								if(config.box == 1){
									EachInstance each = new EachInstance();
									each.iswin = 1;
									each.instance = config.id;
									each.times = 1;
									each.star = 0;
									each.reset = 0;
									each.ts = RoleManager.msInst.current_time;
									InsertInstance(each);	
								}else{
									EachInstance each = new EachInstance();
									each.iswin = 1;
									each.instance = config.id;
									each.times = 0;
									each.star = 3;
									each.reset = 0;
									each.ts = 0;
									if(each.instance == 1){
										Instance1Win = true;
									}else if(each.instance == 2){
										Instance2Win = true;
									}
									InsertInstance(each);
								}
							}
						}
					}
				}

				if(res.data.chap != null && res.data.chap.Length > 0){
					foreach(ChapterPkg.GetHistory.ChapterReward chapter in res.data.chap){
						// Only chapters flagged cleared get synthesized instances, but every
						// listed chapter's box flags are stored as the server sent them.
						if(chapter.cleared == 1){
							foreach(ChapterInstanceConfig config in ConfigMgr.Instance.ChapterInstance.configs.Values){
								if(config.chapter == chapter.id){
									if(config.box == 1){
										EachInstance each = new EachInstance();
										each.iswin = 1;
										each.instance = config.id;
										each.times = 1;
										each.star = 0;
										each.reset = 0;
										each.ts = RoleManager.msInst.current_time;
										InsertInstance(each);	
									}else{
										EachInstance each = new EachInstance();
										each.iswin = 1;
										each.instance = config.id;
										each.times = 0;
										each.star = 3;
										each.reset = 0;
										each.ts = 0;
										if(each.instance == 1){
											Instance1Win = true;
										}else if(each.instance == 2){
											Instance2Win = true;
										}
										InsertInstance(each);
									}
								}
							}
						}
						chapterRewardDict.Add(chapter.id,chapter);
					}
				}
				
				// box lists instance ids whose box has been opened; each becomes a won entry with
				// one use at the current time.
				if(res.data.box != null){
					foreach(int each in res.data.box){
						EachInstance instance = new EachInstance();
						instance.iswin = 1;
						instance.instance = each;
						instance.times = 1;
						instance.star = 0;
						instance.reset = 0;
						instance.ts = RoleManager.msInst.current_time;
						InsertInstance(instance);
					}
				}
				
				// ins carries the server's real per-instance records. QueryInstanceHistory returns
				// the entry already made above when there is one, and Init merges into it.
				// Example: a synthesized 3-star entry meeting an ins record with star 2 and times
				// 1 ends at star 3, with the configured times minus 1 attempts.
				if (res.data.ins != null)
				{
					for (int i = 0; i < res.data.ins.Length; ++i)
					{
						// Query instance history
						InstanceItem history = QueryInstanceHistory(res.data.ins[i].id);
						EachInstance instance = new EachInstance();
						instance.iswin = 1;
						instance.instance = res.data.ins[i].id;
						instance.times = res.data.ins[i].times;
						instance.star = res.data.ins[i].star;
						instance.reset = res.data.ins[i].reset;
						instance.ts = res.data.ins[i].ts;

						if(instance.instance == 1){
							Instance1Win = true;
						}else if(instance.instance == 2){
							Instance2Win = true;
						}
				
						history.Init(instance);
					}
				}
				
				// Raised only after all four lists are applied, so listeners see the complete
				// tree.
				Events.msInst.DispatchEvent(enumGameEvent.GE_Chapter_History, null);
			}
			else
			{
				// On a server error the history is left untouched, and GE_MANAGER_ERROR carries
				// the code and api name.
				ManagerError errorObj = new ManagerError();
				errorObj.ErrorCode = res.errno;
				errorObj.ProtocolApi = "pve.getHistory";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorObj);
			
				Utility.Log("Chapter_GetHistory失败,errno=" + res.errno);
			}
		}
	}

	/// <summary>
	/// Adds one instance record under its chapter, creating the chapter entry if needed. Ids
	/// missing from the instance config, and ids already present in that chapter, are logged and
	/// skipped. The first insert for an id therefore wins, and later data must merge through Init.
	/// </summary>
	void InsertInstance(EachInstance each)
	{
		if (ConfigMgr.Instance.ChapterInstance.configs.ContainsKey(each.instance))
		{
			ChapterInstanceConfig cfg = ConfigMgr.Instance.ChapterInstance.configs[each.instance];
			
			// Query chapter history
			ChapterItem chapter = QueryChapterHistory(cfg.chapter);

			bool isRepeat = false;
			
			// repeat check
			for (int i = 0; i < chapter.instanceLibarary.mInstanceList.Count; ++i)
			{
				InstanceItem inst = chapter.instanceLibarary.GetItemAtIndex(i);
				if (inst.id == each.instance)
				{
					Utility.LogError("Repeat instance-id: " + each.instance);
					isRepeat = true;
					break;
				}
			}

			if (!isRepeat)
			{
				InstanceItem instance = new InstanceItem();
				instance.Init(each);
				chapter.instanceLibarary.AddItem(instance);
			}
		}
		else
		{
			Utility.LogError("Not-Existed instance-id: " + each.instance);
		}
	}
    
	/// <summary>
	/// Sums the star field of every recorded instance in the chapter; an unknown chapter yields 0.
	/// Example: instances with 3, 2 and 0 stars give 5.
	/// </summary>
	public int GetChapterStarCount(int chapterid){
		int starCount = 0;
		ChapterItem chapter = QueryChapterHistory_CanNull(chapterid);
		if(chapter != null){
			foreach(InstanceItem instance in chapter.instanceLibarary.mInstanceList){
				starCount += instance.star;
			}
		}
		return starCount;
	}

	/// <summary>
	/// Returns the cached box list for the chapter, building it from config on the first call; the
	/// cache lives until ClearAll.
	/// </summary>
	public ChapterRewardLibrary getChapterRewardData(int chapterId){
		if(mChapterRewardDict.ContainsKey(chapterId)){
			return mChapterRewardDict[chapterId];
		}else{

			ChapterRewardLibrary rewardLibrary = new ChapterRewardLibrary();
			rewardLibrary.SetHistory(chapterId);
			mChapterRewardDict.Add(chapterId,rewardLibrary);
			return rewardLibrary;
		}
	}

	
	/// <summary>
	/// Get-or-create lookup that returns null only when the id is not in the instance config.
	/// Otherwise it creates any missing chapter entry and an unwon, zero-star instance entry with
	/// full attempts, so calling it grows the tree.
	/// </summary>
	public InstanceItem QueryInstanceHistory(int instance_id)
	{
		if (ConfigMgr.Instance.ChapterInstance.configs.ContainsKey(instance_id))
		{
			ChapterInstanceConfig instanceConfig = ConfigMgr.Instance.ChapterInstance.configs[instance_id];
			
			// Query chapter history
			ChapterItem chapter = QueryChapterHistory(instanceConfig.chapter);
			
			// Query instance history
			InstanceItem instance = chapter.instanceLibarary.getInstanceItem(instance_id);
			if(instance == null){
				instance = new InstanceItem();
				instance.id = instance_id;
				instance.iswin = false;
				instance.star = 0;
				instance.leftTimes = instance.instanceConfig.times;
				instance.reset = 0;
				instance.ts = 0;
				chapter.instanceLibarary.AddItem(instance);
			}

			return instance;
		}
		
		return null;
	}

	/// <summary>
	/// Unlike QueryInstanceHistory, this never adds to the tree. An unrecorded instance gets a
	/// detached item whose unlock flag is computed here, while recorded instances are returned as
	/// stored with unlock at its default of true.
	/// </summary>
	public InstanceItem Query_Unlock_Instance(int instance_id){
		if(ConfigMgr.Instance.ChapterInstance.configs.ContainsKey(instance_id)){
			ChapterInstanceConfig instanceConfig = ConfigMgr.Instance.ChapterInstance.configs[instance_id];

			ChapterItem chapter = mChapter2Instances.getChapterItem(instanceConfig.chapter);

			InstanceItem instance = null;
			if(chapter != null){
				instance = chapter.instanceLibarary.getInstanceItem(instance_id);
			}
			if(instance == null){
				instance = new InstanceItem();
				instance.id = instance_id;
				instance.iswin = false;
				instance.star = 0;
				instance.leftTimes = instance.instanceConfig.times;
				instance.reset = 0;
				instance.ts = 0;

				ChapterItem chapterItem = null;
				// prev names the instance that must already be recorded; its chapter is looked up
				// only when prev is non-zero.
				if(instanceConfig.prev != 0){
					chapterItem = mChapter2Instances.getChapterItem(ConfigMgr.Instance.ChapterInstance.configs[instanceConfig.prev].chapter);
				}
				ChapterItem preChapter = null;
				bool preChapterAllPass = true;
				// prechap 0 means no chapter prerequisite; otherwise the prerequisite chapter must
				// be in the tree with isAllPass true.
				if(instance.ChapterConfig.prechap != 0){
					preChapter = Chapter2Instances.getChapterItem(instance.ChapterConfig.prechap);
					if(preChapter != null){
						preChapterAllPass = preChapter.isAllPass;
					}else{
						preChapterAllPass = false;
					}
				}

				InstanceItem instancetmp = null;
				if(chapterItem != null){
					instancetmp = chapterItem.instanceLibarary.getInstanceItem(instanceConfig.prev);
				}
				
				// Instance 10001 skips every check. Any other unrecorded instance is locked when
				// the prerequisite chapter is not passed, when the prev instance or its chapter is
				// not in the tree (including prev == 0), or when the role level is below the
				// chapter's configured level.
				if(instance_id != 10001 && (!preChapterAllPass || chapterItem == null || instancetmp == null || RoleManager.msInst.RoleInfo.level < ConfigMgr.Instance.ChapterChapter.configs[instanceConfig.chapter].level)){
					instance.unlock = false;
				}
			}
			
			

			return instance;
		}
		
		return null;
	}

	/// <summary>
	/// Get-or-create for box flags: a chapter with no entry gets three zeroed slots that are
	/// stored, so later writes to getted persist.
	/// </summary>
	public ChapterNP.GetHistory.ChapterReward QueryChapterRewardHistory(int chapterId){
		if(!chapterRewardDict.ContainsKey(chapterId)){
			ChapterNP.GetHistory.ChapterReward chapter = new ChapterNP.GetHistory.ChapterReward();
			chapter.id = chapterId;
			chapter.getted = new int[3];
			for(int i = 0; i < chapter.getted.Length; i++){
				chapter.getted[i] = 0;
			}
			chapterRewardDict.Add(chapterId,chapter);
			return chapter;
		}
		else{
			return chapterRewardDict[chapterId];
		}
	
	}
	
	/// <summary>
	/// Linear search of the tree that returns null for an unknown chapter and never creates one.
	/// </summary>
	private ChapterItem QueryChapterHistory_CanNull(int chapter_id)
	{
		foreach(ChapterItem item in mChapter2Instances.mChapterList){
			if(item.id == chapter_id){
				return item;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Same search, but a missing chapter is created with only its id and appended to the tree.
	/// </summary>
	private ChapterItem QueryChapterHistory(int chapter_id)
	{
		ChapterItem chapterItem = null;
		foreach(ChapterItem item in mChapter2Instances.mChapterList){
			if(item.id == chapter_id){
				return item;
			}
		}
		
		chapterItem = new ChapterItem();
		chapterItem.id = chapter_id;
		mChapter2Instances.AddItem(chapterItem);
		
		return chapterItem;
	}
	
	/// <summary>
	/// Returns null and logs an error when the chapter id has no entry in mAllChapters.
	/// </summary>
	public List<EachUnit> QueryChapterDB(int chapter_id)
	{
		List<EachUnit> instanceList = null;
		if (!mAllChapters.TryGetValue(chapter_id, out instanceList))
		{
			Utility.LogError("Not existed chapter_id: " + chapter_id);
		}
		
		return instanceList;
	}
	
	// Open chapter-box
	int mChapterBoxChapter;
	int mChapterBoxIndex;
	/// <summary>
	/// The callback receives only the response, so it reads the chapter and box index from these
	/// fields; a second call before the reply overwrites them.
	/// </summary>
	public void RequestChapter_OpenChapterBox(int chapter, int box)
	{
		mChapterBoxIndex = box;
		mChapterBoxChapter = chapter;
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
				
		// Register
		Network.msInst.AddMsgListener("pve.openChapBox", typeof(ChapterPkg.OpenChapterBox.Response), RequestChapter_OpenChapterBoxCallback, this);
		
		// Request
		ChapterPkg.OpenChapterBox.Request req = new ChapterPkg.OpenChapterBox.Request(chapter, box);
		Network.msInst.SendMsg(req);
	}
	private void RequestChapter_OpenChapterBoxCallback(object msg)
	{
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		// Unregister
		Network.msInst.RemoveMsgListener(this, "pve.openChapBox");
		
		// Response
		ChapterPkg.OpenChapterBox.Response res = (ChapterPkg.OpenChapterBox.Response) msg;
		
		// Process
		if (res != null)
		{
			if (res.errno == 0){

				// On success the box's received flag is set locally, then a notice lists the box
				// contents.
				ChapterRewardLibrary chapterLibarary = getChapterRewardData(mChapterBoxChapter);
				msInst.QueryChapterRewardHistory(mChapterBoxChapter).getted[mChapterBoxIndex] = 1;
				string detail = " ";
				// The text starts with a space and joins entries as name, "x", count, separated by
				// commas. Example: item A with 2 and item B with 1 give " Ax2,Bx1".
				List<DropItem> itemList = chapterLibarary.rewardList[mChapterBoxIndex].rewardList;
				for(int i = 0; i < itemList.Count; i++){
					ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[itemList[i].id];
					detail += (config.name+ "x" + itemList[i].num);
					if(i != itemList.Count - 1){
						detail += ",";
					}
				}

				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(300056,new object[]{detail}));
				Events.msInst.DispatchEvent(enumGameEvent.GE_Open_Chapter_Box,mChapterBoxChapter);
			}
			else
			{
				ManagerError errorObj = new ManagerError();
				errorObj.ErrorCode = res.errno;
				errorObj.ProtocolApi = "pve.openChapBox";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorObj);

				Utility.Log("Chapter_OpenChapterBox失败,errno=" + res.errno);
			}
		}
	}
	
	// Open Instance-Box
	int mBoxId;
	/// <summary>
	/// mBoxId is the instance id whose box is opened and is read by the callback.
	/// </summary>
	public void RequestChapter_OpenInstanceBox(int id)
	{
		mBoxId = id;
		
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
				
		// Register
		Network.msInst.AddMsgListener("pve.openInsBox", typeof(ChapterPkg.OpenInstanceBox.Response), RequestChapter_OpenInstanceBoxCallback, this);
		
		// Request
		ChapterPkg.OpenInstanceBox.Request req = new ChapterPkg.OpenInstanceBox.Request(id);
		Network.msInst.SendMsg(req);
	}
	private void RequestChapter_OpenInstanceBoxCallback(object msg)
	{
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		// Unregister
		Network.msInst.RemoveMsgListener(this, "pve.openInsBox");
		
		// Response
		ChapterPkg.OpenInstanceBox.Response res = (ChapterPkg.OpenInstanceBox.Response)msg;
		
		// Process
		if (res != null)
		{
			if (res.errno == 0)
			{
				// Add a chapter instance
				InstanceItem instance = msInst.QueryInstanceHistory(mBoxId);
				instance.id = mBoxId;
				instance.canbattle = true;
				instance.iswin = true;
				instance.leftTimes = 0;
				instance.star = 0;
				
				string detail = " ";
				for(int i = 0; i < res.data.reward.Length;i++){
					ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[res.data.reward[i].id];
					detail += (config.name+ "x" + res.data.reward[i].num);
					if(i != res.data.reward.Length - 1){
						detail += ",";
					}
				}
				// Vitality is deducted locally by the instance's configured cost, and the same
				// cost is shown in the notice alongside reward text built like the chapter box
				// notice.
				RoleManager.msInst.RoleVitalityChanage(-1 * instance.instanceConfig.vitality);

				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(300118,new object[]{instance.instanceConfig.vitality,detail}));
				Events.msInst.DispatchEvent(enumGameEvent.GE_Open_Instance_Box,instance.instanceConfig.chapter);
			}
			else
			{
				ManagerError errorObj = new ManagerError();
				errorObj.ErrorCode = res.errno;
				errorObj.ProtocolApi = "pve.openInsBox";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorObj);
	
				Utility.Log("Chapter_OpenInstanceBox失败,errno=" + res.errno);
			}
		}
	}
	
	/// <summary>
	/// Instance to start when the PvE team is confirmed; it must be set before the GE_TEAM_SET
	/// event fires.
	/// </summary>
	public int CurInstanceId { get; set; }

	void PveTeamSetRes(System.Object param)
	{
		// The event parameter is a boxed int holding a TeamType value. A battle starts only for
		// the PvE team while the game state is GS_ISel.
		TeamType type = (TeamType)(int)param;
		if (type == TeamType.Pve  && TeamManager.msInst.GameStateSet == enumGameState.GS_ISel)
		{
			PveManager.msInst.PveStartRequest(CurInstanceId);
		}
	}
	
	int mQuickFinishId;
	int mQuickFinishTimes;
	int mCostVitality;
	/// <summary>
	/// isInQuickFinish is raised before sending and lowered in the callback only on a server error;
	/// the success path leaves it set.
	/// </summary>
	public void RequestChapter_QuickFinish(int instance, int times,int costvitality)
	{
		isInQuickFinish = true;
		mQuickFinishId = instance;
		mQuickFinishTimes = times;
		mCostVitality = costvitality;

		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
				
		// Register
		Network.msInst.AddMsgListener("pve.quickFin", typeof(ChapterPkg.QuickFinish.Response), RequestChapter_QuickFinishCallback, this);
		
		// Request
		ChapterPkg.QuickFinish.Request req = new ChapterPkg.QuickFinish.Request(instance, times);
		Network.msInst.SendMsg(req);
	}
	private void RequestChapter_QuickFinishCallback(object msg)
	{
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		// Unregister
		Network.msInst.RemoveMsgListener(this, "pve.quickFin");
		
		// Response
		ChapterPkg.QuickFinish.Response res = (ChapterPkg.QuickFinish.Response)msg;
		
		// Process
		if (res != null)
		{
			if (res.errno == 0)
			{
				// Update instance history
				InstanceItem history = QueryInstanceHistory(mQuickFinishId);
				if (history != null)
				{
					// The leftTimes getter runs before the subtraction, so an entry stamped on
					// another day is refilled first. Example: config times 5, a stamp from an
					// earlier day and 2 runs turn 5 into 3. ts is then restamped so the refill
					// does not repeat.
					history.leftTimes -= mQuickFinishTimes;
					history.ts = RoleManager.msInst.current_time;
					// Update vitality
					RoleManager.msInst.RoleVitalityChanage(-mQuickFinishTimes * mCostVitality);

					// Mission progress passes 1 for chapters with difficult 1 and 2 for any other
					// value.
					if(history.ChapterConfig.difficult == 1){
						MissionManager.msInst.UpdateMissionNum(EMissionCondition.SpecialInstance,mQuickFinishTimes,1);
					}else{
						MissionManager.msInst.UpdateMissionNum(EMissionCondition.SpecialInstance,mQuickFinishTimes,2);
					}
				}
				
				if(res.data.result != null){
					// Each result entry with a non-null thief of non-zero id adds one thief
					// mission count and flags ThiefManager.
					foreach(ChapterNP.QuickFinish.ResponseItemData item in res.data.result){
						if(item.thief != null && item.thief.id != 0){
							MissionManager.msInst.UpdateMissionNum(EMissionCondition.Thief,1,Int32.MaxValue);
							ThiefManager.msInst.hasNewThief = true;
						}
					}
				}
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_Instance_QuickFinish,res.data.result);

			}
			else
			{
				ManagerError errorObj = new ManagerError();
				errorObj.ErrorCode = res.errno;
				errorObj.ProtocolApi = "pve.quickFin";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorObj);

				Utility.Log("Chapter_QuickFinish失败,errno=" + res.errno);

				isInQuickFinish = false;
			}
		}
	}

	// Refresh instance times
	int mRefreshInstanceId;
	public void RequestChapter_RefreshInstance(int instance)
	{
		// mRefreshInstanceId is read back by the callback.
		mRefreshInstanceId = instance;
		
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
				
		// Register
		Network.msInst.AddMsgListener("pve.refreshIns", typeof(ChapterPkg.RefreshInstance.Response), RequestChapter_RefreshInstanceCallback, this);
		
		// Request
		ChapterPkg.RefreshInstance.Request req = new ChapterPkg.RefreshInstance.Request(instance);
		Network.msInst.SendMsg(req);
	}
	private void RequestChapter_RefreshInstanceCallback(object msg)
	{
		// Loading
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		// Unregister
		Network.msInst.RemoveMsgListener(this, "pve.refreshIns");
		
		// Response
		ChapterPkg.RefreshInstance.Response res = (ChapterPkg.RefreshInstance.Response)msg;
		
		// Process
		if (res != null)
		{
			if (res.errno == 0)
			{
				InstanceItem history = QueryInstanceHistory(mRefreshInstanceId);
				if (history != null)
				{
					// A refresh restores the full configured attempts, stamps the current time and
					// counts one more reset.
					history.leftTimes = history.instanceConfig.times;
					history.ts = RoleManager.msInst.current_time;
					history.reset++;
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_Instance_Refresh, null);
			}
			else
			{
				ManagerError errorObj = new ManagerError();
				errorObj.ErrorCode = res.errno;
				errorObj.ProtocolApi = "pve.refreshIns";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorObj);

				Utility.Log("Chapter_RefreshInstance失败,errno=" + res.errno);
			}
		}
	}
	#endregion
	
	int mCurGuideInstanceId;
	/// <summary>
	/// Setting a non-zero id raises GE_Hide_MainMenu on every set, even when the value is
	/// unchanged; setting zero raises nothing.
	/// </summary>
	public int CurGuideInstanceId{
		get { return mCurGuideInstanceId; }
		set { mCurGuideInstanceId = value;
			if(mCurGuideInstanceId != 0){
				Events.msInst.DispatchEvent(enumGameEvent.GE_Hide_MainMenu, null);
			}
		}
	}

	public enumGameState LastGameState;
	public bool isInQuickFinish;		//是否在快速完成翻牌过程中
	public bool isHardOpenLevel;		//是否是困难章节开启等级（玩家升级时用）
	/// <summary>
	/// For each fully passed chapter, takes the first hard chapter (difficult 2), in config
	/// enumeration order, whose prechap is that chapter and whose level is at most the given level.
	/// It then takes the first instance config of that hard chapter and counts it when that
	/// instance's prev is recorded as won, so each passed chapter adds at most one.
	/// </summary>
	public int getHardWillOpenCount(int level){
		int instanceCount = 0;
		foreach(ChapterItem chapter in msInst.Chapter2Instances.mChapterList){
			if(chapter.isAllPass){
				foreach(ChapterChapterConfig config in ConfigMgr.Instance.ChapterChapter.configs.Values){
					if(config.prechap == chapter.id && config.difficult == 2 && config.level <= level){
						foreach(ChapterInstanceConfig config2 in ConfigMgr.Instance.ChapterInstance.configs.Values){
							if(config2.chapter == config.id){
								bool isFind = false;
								foreach(ChapterItem item in msInst.Chapter2Instances.mChapterList){
									foreach(InstanceItem instance in item.instanceLibarary.mInstanceList){
										if(config2.prev == instance.id){
											if(instance.iswin){
												instanceCount++;
											}
											isFind = true;
											break;
										}
									}
									if(isFind){
										break;
									}
								}	
								break;
							}
								
						}		
						break;
					}
				}
			}
		}
		return instanceCount;
	}
	public int hardWillOpenCount{//处于困难难度的未通关副本数量
		get{
			return getHardWillOpenCount(RoleManager.msInst.RoleInfo.level);
		}
	}
	/// <summary>
	/// Same count as getHardWillOpenCount, without the level limit.
	/// </summary>
	public int hardCount{//处于困难难度的未通关副本数量
		get{
			int instanceCount = 0;
			foreach(ChapterItem chapter in msInst.Chapter2Instances.mChapterList){
				if(chapter.isAllPass){
					foreach(ChapterChapterConfig config in ConfigMgr.Instance.ChapterChapter.configs.Values){
						if(config.prechap == chapter.id && config.difficult == 2){
							foreach(ChapterInstanceConfig config2 in ConfigMgr.Instance.ChapterInstance.configs.Values){
								if(config2.chapter == config.id){
									bool isFind = false;
									foreach(ChapterItem item in msInst.Chapter2Instances.mChapterList){
										foreach(InstanceItem instance in item.instanceLibarary.mInstanceList){
											if(config2.prev == instance.id){
												if(instance.iswin){
													instanceCount++;
												}
												isFind = true;
												break;
											}
										}
										if(isFind){
											break;
										}
									}	
									break;
								}
								
							}		
							break;
						}
					}
				}
			}
			return instanceCount;
		}
	}
	/// <summary>
	/// Sets isHardOpenLevel when a level-up crosses the level of chapter config 2 from below.
	/// Example: with threshold 20, going from 19 to 21 sets it, but going from 20 to 22 does not.
	/// The flag is never cleared here.
	/// </summary>
	public void setNowLevel(int lastlevel, int nowlevel){
		if(lastlevel < ConfigMgr.Instance.ChapterChapter.configs[2].level &&
		   nowlevel >= ConfigMgr.Instance.ChapterChapter.configs[2].level){
			isHardOpenLevel = true;
		}
	}
}

#region ChapterLibrary

/// <summary>
/// One star box of a chapter, identified by chapterId and its slot index in the chapter config's
/// box array; every value is read live from config and ChapterManager.
/// </summary>
public class ChapterRewardItem{
	public int chapterId;
	public int index;

	private List<DropItem> mRewardList = new List<DropItem>();

	public bool isRecv{
		get{
			// True when the box's slot in the chapter's received flags is 1; the lookup creates a
			// zeroed entry if none exists.
			return ChapterManager.msInst.QueryChapterRewardHistory(chapterId).getted[index] == 1;
		}
	}
	public bool isCondition{
		get{
			// True once the chapter's summed instance stars reach the box's star threshold.
			return stars >= chapterConfig.box[index].star;
		}
	}
	public int stars{
		get{
			return ChapterManager.msInst.GetChapterStarCount(chapterId);
		}
	}
	public int maxStars{
		get{
			return chapterConfig.box[index].star;
		}
	}
	public ChapterChapterConfig chapterConfig{
		get{
			return ConfigMgr.Instance.ChapterChapter.configs[chapterId];
		}
	}
	public ChapterAwardConfig awardConfig{
		get{
			return ConfigMgr.Instance.ChapterAward.configs[chapterConfig.box[index].award];
		}
	}
	public int rewardId{
		get{
			return awardConfig.id;
		}
	}
	/// <summary>
	/// Rebuilds and returns the same list object on each read, skipping award rows with id 0, so a
	/// list held from an earlier read changes on the next one.
	/// </summary>
	public List<DropItem> rewardList{
		get{
			mRewardList.Clear();
			foreach(ChapterAwardItemConfig config in ConfigMgr.Instance.ChapterAward.configs[chapterConfig.box[index].award].item){
				if(config.id != 0){
					DropItem item = new DropItem();
					item.num = (uint)config.num;
					item.icon = ConfigMgr.Instance.ItemItem.configs[config.id].head;
					item.name = ConfigMgr.Instance.ItemItem.configs[config.id].name;
					item.desc = ConfigMgr.Instance.ItemItem.configs[config.id].desc;
					item.id = config.id;
					item.detailType = Utility.getDetailType(config.id);
					mRewardList.Add(item);
				}
			}
			return mRewardList;
		}
	}
}

/// <summary>
/// Box descriptions for one chapter, built by SetHistory.
/// </summary>
public class ChapterRewardLibrary{
	public List<ChapterRewardItem> rewardList = new List<ChapterRewardItem>();

	private int mChapterId;

	/// <summary>
	/// Adds one item per box slot whose award is non-zero and keeps the slot index. Slots with
	/// award 0 are left out, so list positions can differ from slot indexes.
	/// </summary>
	public void SetHistory(int chapterId){
		mChapterId = chapterId;
		rewardList.Clear();
		ChapterChapterConfig config = ConfigMgr.Instance.ChapterChapter.configs[chapterId];
		for(int i = 0; i < config.box.Length; i++){
			if(config.box[i].award != 0){
				ChapterRewardItem item = new ChapterRewardItem();
				item.chapterId = chapterId;
				item.index = i;
				rewardList.Add(item);
			}
		}
	}

	public int stars{
		get{
			return ChapterManager.msInst.GetChapterStarCount(mChapterId);
		}
	}
	public ChapterChapterConfig chapterConfig{
		get{
			return ConfigMgr.Instance.ChapterChapter.configs[mChapterId];
		}
	}
	public int maxStars{
		get{
			// Returns the threshold of the box slot at position rewardList.Count - 1; with three
			// slots and three awarded items it is box[2].star. It falls back to 1 when the config
			// has no boxes or fewer slots than items.
			if(chapterConfig.box != null && chapterConfig.box.Length != 0 && chapterConfig.box.Length >= rewardList.Count)
				return chapterConfig.box[rewardList.Count - 1].star;
			return 1;
		}
	}
}

/// <summary>
/// Instance item.
/// 1. id: 副本ID
/// 2. star: 副本被攻打的最高星级
/// 3. leftTimes: 还可以攻打的次数
/// 4. ts: 本副本被攻打的最后一次时间戳
/// </summary>
public class InstanceItem
{
	public int id;
	public int star;
	/// <summary>
	/// Stored attempts, read through leftTimes, which may refill it.
	/// </summary>
	private int mLeftTimes;
	/// <summary>
	/// Server timestamp of the last run, converted by RoleManager.getTimeFromUint for the day
	/// check.
	/// </summary>
	public uint ts;
	public bool iswin;
	public int reset;
	/// <summary>
	/// Only Query_Unlock_Instance sets this to false, and only on items it does not store.
	/// </summary>
	public bool unlock = true;
	public bool canbattle = true;
	
	private List<BagItem> mDropList;
	
	public int leftTimes {
		get{
			// Compares only the Day component of the current time and the stamp. When they differ,
			// the stored count is refilled to the configured times before it is returned.
			DateTime now = RoleManager.msInst.NowRealDateTime;
			DateTime rectime = RoleManager.msInst.getTimeFromUint(ts);
			if(now.Day != rectime.Day){
				mLeftTimes = instanceConfig.times;
				return instanceConfig.times;
			}
			return mLeftTimes;
		}
		set{
			mLeftTimes = value;
		}
	}

	public bool canDecTimes {
		get{
			DateTime now = RoleManager.msInst.NowRealDateTime;
			DateTime rectime = RoleManager.msInst.getTimeFromUint(ts);
			// False when the stamp's Day differs from today's, and true on the same Day.
			if(now.Day != rectime.Day){
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// Logs and returns null when the id has no config; ChapterConfig relies on this null.
	/// </summary>
	public ChapterInstanceConfig instanceConfig {
		get {
			if (!ConfigMgr.Instance.ChapterInstance.configs.ContainsKey(id)){
				Utility.LogError("Instance dont contain id = " + id);
				return null;
			}
			return ConfigMgr.Instance.ChapterInstance.configs[id];
		}
	}
	
	public ChapterChapterConfig ChapterConfig {
		get {
			if(instanceConfig == null)
				return null;
			int chapterId = instanceConfig.chapter;
			if (!ConfigMgr.Instance.ChapterChapter.configs.ContainsKey(chapterId)){
				Utility.LogError("Instance dont contain id = " + chapterId);
				return null;
			}
			return ConfigMgr.Instance.ChapterChapter.configs[chapterId];
		}
	}
	
	/// <summary>
	/// Rebuilt on every read into one reused list, with one BagItem per positive drop id.
	/// </summary>
	public List<BagItem> dropList {
		get {
			if(mDropList == null){
				mDropList = new List<BagItem>();
			}
			
			mDropList.Clear();
			foreach(int instanceID in instanceConfig.dropItem){
				if(instanceID > 0){
					BagItem bagitem = new BagItem((uint)instanceID,0, 1, 1, 0);
					mDropList.Add(bagitem);
				}
			}
			return mDropList;
		}
	}
	
	// Initialize
	public void Init(EachInstance instance)
	{
		id = instance.instance;
		// Merging keeps the higher star and a true iswin, while attempts, reset and ts take the
		// new record's values. Attempts are the configured times minus the used count, so 5 and 2
		// give 3.
		star = star < instance.star ? instance.star : star;
		mLeftTimes = instanceConfig.times - instance.times;
		iswin =	iswin? true : instance.iswin == 1;
		canbattle = true;
		reset = instance.reset;
		ts = instance.ts;
	}
}


#endregion
