/*
 * Drives the game's step-by-step tutorial guides. TutorialManager loads every configured guide
 * into one library. It moves a guide into a triggered library when player level, chapter progress,
 * cards, missions or UI-specific conditions are met, and runs one triggered guide at a time as the
 * current guide. Finished steps are tracked by a history library fed from the role info and are
 * reported to the server with the "role.updateguide" message, while per-user show counts live in
 * PlayerPrefs. The tutorial UI is shown and hidden by dispatching GE_Show_CurTutorial events, and
 * TutorialStep wraps one step config row with on-screen layout values the UI fills in at run time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton set in Awake and reached through msInst. Guides flow from mTutorialLibrary (all
/// configured) to mTriggeredLibrary (eligible now) to mNowTutotrialGuide (the one being shown).
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Every guide from the config table, rebuilt by InitTutorialData; the trigger checks scan it
	/// in index order.
	/// </summary>
	private TutorialGuideLibrary mTutorialLibrary = new TutorialGuideLibrary();
	
	/// <summary>
	/// Guides whose conditions are met and that wait to be shown or are showing; the current guide
	/// stays here until ClearNowTutorial removes it.
	/// </summary>
	private TutorialGuideLibrary mTriggeredLibrary = new TutorialGuideLibrary();
	
	/// <summary>
	/// Exposed through ForceInputValid; ContinueTutorial resets it to false.
	/// </summary>
	private bool mForceInputValid = false;
	 
	/// <summary>
	/// The guide being shown, or null when none. NextStep, SetCurStep, QueryByKeyStep and the
	/// UpdateTutorial methods dereference it without a check, so call them only while a guide is
	/// active.
	/// </summary>
	private TutorialGuide mNowTutotrialGuide = null;

    /// <summary>
    /// Set through IsSkip; while true, CheckTriggeredTutorial and SetMeetCondition add nothing.
    /// </summary>
    private bool mIsSkip = false;
	
	/// <summary>
	/// Ids of guides completed during this session, filled by SetFinishStep when a guide's last
	/// step is stored. The trigger checks use it to restart such guides at step -1 instead of
	/// resuming them, and ClearAll empties it.
	/// </summary>
	private List<int> finishGuides=new List<int>();
	
	//history
	private TutorialHistoryLibrary mHisLibrary = new TutorialHistoryLibrary();
	
	/// <summary>
	/// Last request built by SetFinishStep from the history library; ClearAll resets it to null.
	/// </summary>
	public RoleNP.GuideData mGuidesTmp;
	
	private const string BATTLE_TUTORIAL_KEY = "battle_tutorial";
	private const int BATTLE_TUTORIAL_START_ID = 1;



	/// <summary>
	/// Held so that OnLoadFinish can remove the same delegate ShowBattleTutorial registered.
	/// </summary>
	private GameEventCallBack eventCallback;
	
	/// <summary>
	/// Registers the instance and listens for role info updates. It loads history from the role
	/// info immediately instead of waiting for the first event, and marks "role.updateguide" as an
	/// API the request queue may resend.
	/// </summary>
	void Awake()
	{
		msInst = this;
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, new GameEventCallBack(RoleInfoUpdate));
		
		RoleInfoUpdate(null);
		
		Network.msInst.ReqQueue.AddResendApi("role.updateguide");
	}
	
	/// <summary>
	/// Resets per-account state: the cached request, the history data and the session finish list.
	/// Triggered guides and the current guide are left as they are.
	/// </summary>
	public void ClearAll()
	{
		mGuidesTmp = null;
		//history
		mHisLibrary.SetData(null);
		finishGuides.Clear();
	}
	
	void RoleInfoUpdate(object param)
	{
		mHisLibrary.SetData(RoleManager.msInst.RoleInfo.guide);
	}
	
	/// <summary>
	/// Rebuilds the full guide library with one TutorialGuide per key in the guide config table. It
	/// must run before any trigger check, because those checks only scan this library.
	/// </summary>
	public void InitTutorialData()
	{
		mTutorialLibrary.ClearAll();
		
		var guides = ConfigMgr.Instance.TutorialGuide.configs;
		foreach(var guide in guides)
		{
			TutorialGuide tutorial = new TutorialGuide(guide.Key);
			mTutorialLibrary.AddGuideItem(tutorial);
		}
	}
	
	public void InitTestData()
	{
		TutorialGuide tutorial1 = new TutorialGuide(14);
		mTriggeredLibrary.AddGuideItem(tutorial1);
	}
	
	public bool ForceInputValid
	{
		get
		{
			return mForceInputValid;
		}
		set
		{
            mForceInputValid = value;
		}
	}
	
	public TutorialGuideLibrary TutorialLibrary
	{
		get
		{
			return mTutorialLibrary;
		}
	}
	
    public TutorialGuideLibrary TriggeredLibrary
	{
		get
		{
			return mTriggeredLibrary;
		}
	}
	
    /// <summary>
    /// Null when no guide is active; otherwise whatever step the guide reports as current.
    /// </summary>
    public TutorialStep NowTutorialStep
	{
		get
		{
            if (mNowTutotrialGuide != null)
            {
                return mNowTutotrialGuide.NowTutorialStep();
            }
			return null;
		}
	}
	
	/// <summary>
	/// A paused guide still exists but counts as not shown.
	/// </summary>
	public bool IsTutorialShowNow()
	{
		return mNowTutotrialGuide != null&&!IsPause;
	}
	
	/// <summary>
	/// Force comes from the guide config, where only the value 1 counts as forced.
	/// </summary>
	public bool IsTutorialForce()
	{
        if (mNowTutotrialGuide != null)
        {
            return mNowTutotrialGuide.GuideConfig.force == 1;
        }
		return false;
	}
	
	public bool HaveTutorialGuild(string ui)
	{
		TutorialGuide guide = mTriggeredLibrary.QueryByUi(ui);
		return null != guide;
	}
	
	public string GetFirstTutorailUiName()
	{
		if (mTriggeredLibrary.GetGuideCount() > 0)
		{
			return mTriggeredLibrary.GetFirstGuide().Ui;
		}
		return string.Empty;
	}
	
    /// <summary>
    /// Does nothing while another guide is active. Otherwise it makes the given guide current,
    /// bumps its PlayerPrefs show count, advances to its next step and shows the UI, delayed by one
    /// frame unless immediately is true.
    /// </summary>
    public void StartTutorialGuide(TutorialGuide guide,bool immediately=false)
	{
		if (mNowTutotrialGuide != null)
		{
			return;
		}

		mNowTutotrialGuide = guide;
		AddHistoryTimes(mNowTutotrialGuide.Id);
		NextStep();
		
		ShowTutorialUi(immediately);
	}
	
	/// <summary>
	/// Starts the head of the triggered library unless that same guide is already current; a
	/// different active guide is replaced, not kept. The guide is first positioned at its first
	/// unfinished step from the history via getNoFinishNextStep, then NextStep advances from there.
	/// </summary>
	public void StartFirstTutorialGuide(bool immediately=false)
	{
		if (mNowTutotrialGuide != null&&mNowTutotrialGuide==mTriggeredLibrary.GetFirstGuide())
		{
			return;
		}
		
		mNowTutotrialGuide = mTriggeredLibrary.GetFirstGuide();
		AddHistoryTimes(mNowTutotrialGuide.Id);
				
		int nextstep = getNoFinishNextStep(mNowTutotrialGuide.Id);
		mNowTutotrialGuide.SetNowStep(nextstep);
		
		NextStep();
		
		ShowTutorialUi(immediately);		
	}
	
	
	public bool HaveNextStep()
	{
		bool haveNext = false;
		
		if (mNowTutotrialGuide != null)
		{
			haveNext = mNowTutotrialGuide.HaveNextStep();	
		}
		
		return haveNext;
	}
	
	public TutorialStep NextStep()
	{
		return mNowTutotrialGuide.NextStep();
	}
	
	/// <summary>
	/// Linear search of the session finish list.
	/// </summary>
	private bool IsFinishId(int finishid)
	{
		foreach(int id in finishGuides)
		{
			if(id==finishid)
				return true;
		}
		
		return false;
	}
	
	private void AddFinishId(int finishid)
	{
		foreach(int id in finishGuides)
		{
			if(id==finishid)
				return;
		}
		//new id
		finishGuides.Add(finishid);
	}
	
	/// <summary>
	/// Scans all configured guides and adds each one whose condition holds to the triggered
	/// library, then drops triggered guides whose disappear condition holds. Nothing happens during
	/// login, while skipping, or before a user id is known. Only the condition types handled here
	/// are checked; other types are added through SetMeetCondition.
	/// </summary>
	public void CheckTriggeredTutorial()
	{
		if (LoginManager.msInst.isInLogin )
		{
			return;
		}
		if (IsSkip)
		{
			return;
		}

		if (LoginManager.msInst.mUserId == 0)
		{
			return;
		}

		// In the first five cases, because && binds tighter than ||, a guide not finished in the
		// history passes without the disappear check. A finished guide passes only if it may
		// appear again, was not finished this session and has no disappear condition.
		for (int i=0;i<mTutorialLibrary.GetGuideCount();i++)
		{
			TutorialGuide guide = mTutorialLibrary.GetGuideByIndex(i);
			switch (guide.Condition)
			{
			// Fires only for forced guides and only at exactly the configured level; with
			// ConditionParam 5, level 5 triggers but levels 4 and 6 do not.
			case TutorialCondition.Level:
				int myLvl = RoleManager.msInst.RoleInfo.level;
				bool included = mTriggeredLibrary.ExistGuide(guide.Id);
				if (!included && myLvl >= 1 && myLvl == guide.ConditionParam&&guide.GuideConfig.force == 1)
				{
					bool isfinishid = IsFinishId(guide.Id);
					bool isFinishAllOneTime = isFinished(guide.Id);
					if (!isFinishAllOneTime || (!isfinishid &&guide.GuideConfig.multiappear == 1)&&!isDisapperCondition(guide))
					{
						// A repeatable guide on the "main" ui is held back until the game is in
						// the main state; a later check can still add it.
						if (guide.GuideConfig.multiappear == 1 && guide.GuideConfig.ui == "main" && State.msInst.GetGameState () != enumGameState.GS_Main)
						{
							continue;
						}
						// Guides finished this session restart at step -1; the others resume at
						// their first unfinished step.
						int nextstep = getNoFinishNextStep(guide.Id);
						if(isfinishid)
							guide.SetNowStep(-1);
						else
							guide.SetNowStep(nextstep);
						mTriggeredLibrary.AddGuideItem(guide);
					}
				}
				break;
			// Like Level, but fires at any level at or above ConditionParam.
			case TutorialCondition.MiniLevel:
				int myLvl2 = RoleManager.msInst.RoleInfo.level;
				bool included2 = mTriggeredLibrary.ExistGuide(guide.Id);
				if (!included2 && myLvl2 >= 1 && myLvl2 >= guide.ConditionParam&&guide.GuideConfig.force == 1)
				{
					bool isfinishid = IsFinishId(guide.Id);
					bool isFinishAllOneTime = isFinished(guide.Id);
					if (!isFinishAllOneTime || (!isfinishid && guide.GuideConfig.multiappear == 1)&&!isDisapperCondition(guide))
					{
						int nextstep = getNoFinishNextStep(guide.Id);
						if(isfinishid)
							guide.SetNowStep(-1);
						else							
							guide.SetNowStep(nextstep);
						mTriggeredLibrary.AddGuideItem(guide);
					}
				}
				break;
			// Needs the chapter instance ConditionParam to be won and no card in the bag above evo
			// 1.
			case TutorialCondition.ChapterPassAndAllEvo0:
				bool included3 = mTriggeredLibrary.ExistGuide(guide.Id);
				if (!included3)
				{
					bool isfinishid = IsFinishId(guide.Id);
					bool isfinishAllOneTime = isFinished(guide.Id);
					if(!isfinishAllOneTime || !isfinishid&&guide.GuideConfig.multiappear == 1&&!isDisapperCondition(guide))
					{
						
						InstanceItem instance = ChapterManager.msInst.Query_Unlock_Instance(guide.ConditionParam);
						if (null != instance && instance.iswin)
						{
							bool isAllCard1= true;
							foreach (BagItem item in BagManager.msInst.CardLibrary.BagItems)
							{
								BagCardItem cardItem = item as BagCardItem;
								if (cardItem.evo > 1)
								{
									isAllCard1 = false;
									break;
								}
							}
							if (isAllCard1)
							{
								int nextstep = getNoFinishNextStep(guide.Id);
								if(isfinishid)
									guide.SetNowStep(-1);
								else
									guide.SetNowStep(nextstep);
								mTriggeredLibrary.AddGuideItem(guide);
							}
						}
					}
				}
				break;
			
			// Only guides on the "main" or "mainexpand" ui are considered; they fire once the
			// chapter instance ConditionParam has been won.
			case TutorialCondition.ChapterPass:
				bool included4 = mTriggeredLibrary.ExistGuide(guide.Id);
				if (!included4)
				{
					if (guide.GuideConfig.ui == "main" || guide.GuideConfig.ui == "mainexpand")
					{
						bool isfinishid = IsFinishId(guide.Id);
						bool isFinishAllOneTime = isFinished(guide.Id);
						if(!isFinishAllOneTime||(!isfinishid&&guide.GuideConfig.multiappear == 1&&!isDisapperCondition(guide)))
						{
							InstanceItem instance = ChapterManager.msInst.Query_Unlock_Instance(guide.ConditionParam);
													if (null != instance && instance.iswin)
							{
								int nextstep = getNoFinishNextStep(guide.Id);
								if(isfinishid)
									guide.SetNowStep(-1);
								else
									guide.SetNowStep(nextstep);
								mTriggeredLibrary.AddGuideItem(guide);
							}
						}
					}
				}
				break;
				
			// Suspended while the chapter manager is in quick finish. Otherwise it needs a level
			// of at least ConditionParam and a win on the fixed instance 10016, not on
			// ConditionParam.
			case TutorialCondition.LevelAndChapterPass:
				if (!ChapterManager.msInst.isInQuickFinish)
				{
					int myLvl3 = RoleManager.msInst.RoleInfo.level;
					bool included5 = mTriggeredLibrary.ExistGuide(guide.Id);
					if (!included5 && myLvl3 >= 1 && myLvl3 >= guide.ConditionParam)
					{
						bool isfinishid = IsFinishId(guide.Id);
						bool isFinishAllOneTime = isFinished(guide.Id);
						if (!isFinishAllOneTime || !isfinishid&&guide.GuideConfig.multiappear == 1&&!isDisapperCondition(guide))
						{
							InstanceItem instance = ChapterManager.msInst.Query_Unlock_Instance(10016);
							if (null != instance && instance.iswin)
							{
								int nextstep = getNoFinishNextStep(guide.Id);
								if(isfinishid)
									guide.SetNowStep(-1);
								else
									guide.SetNowStep(nextstep);
								mTriggeredLibrary.AddGuideItem(guide);
							}
						}
					}
				}
				break;
			// Ignores the session list and the repeat flag. The guide fires while it is not
			// finished in history and the player owns the card whose id is ConditionParam with
			// enough star-up material.
			case TutorialCondition.StarUpCondition:
				bool included7 = mTriggeredLibrary.ExistGuide(guide.Id);
				if (!included7)
				{
					bool isFinishAllOneTime = isFinished(guide.Id);
					if (!isFinishAllOneTime)
					{						
						BagCardItem card = BagManager.msInst.GetItemById((uint)guide.ConditionParam) as BagCardItem;
						if (null != card&&card.num > 0 && card.StarMaterilItem.isEnough)
						{
							int nextstep = getNoFinishNextStep(guide.Id);							
							guide.SetNowStep(nextstep);
							mTriggeredLibrary.AddGuideItem(guide);
						}
					}
				}
				break;
			default:
				break;
			}
		}
		
		// Walks backwards so that RemoveAt does not shift entries still to be visited.
		for(int i =mTriggeredLibrary.GetGuideCount()-1;i>=0;--i)
		{
			TutorialGuide guide = mTriggeredLibrary.GetGuideByIndex(i);
			if(isDisapperCondition(guide))
			{
				if(mNowTutotrialGuide==null || mNowTutotrialGuide.Id!= guide.Id)//防止清教学中的东西，还有一些其他的on destory也会调用，但那些不管
					mTriggeredLibrary.GuideItems.RemoveAt(i);
			}
			
		}
		
	}
	
	/// <summary>
	/// Decides from disappear_id and disappear_param whether a guide should no longer show. Level
	/// is true once the level is above the param: param 10 gives false at level 10 and true at 11.
	/// LevelGiftRecved mirrors the activity flag, and ChapterPass is true once that instance is
	/// won. LevelGift is true when no level gift in the list has the param as its level, and any
	/// other id gives false.
	/// </summary>
	bool isDisapperCondition(TutorialGuide guide)
	{
		switch ((TutorialDisapperCondition)guide.GuideConfig.disappear_id)
			{
			case TutorialDisapperCondition.Level:
				int myLvl = RoleManager.msInst.RoleInfo.level;
				if(guide.GuideConfig.disappear_param< myLvl)
					return true;
				break;
			case TutorialDisapperCondition.LevelGiftRecved:
				return ActivityManager.msInst.isRecvedOneLevelGift;
			case TutorialDisapperCondition.ChapterPass:
				InstanceItem instance = ChapterManager.msInst.Query_Unlock_Instance(guide.GuideConfig.disappear_param);
					if (null != instance && instance.iswin)
					{
						return true;
					}
				return false;
			case TutorialDisapperCondition.LevelGift:
				foreach (LevelGiftItem levelgift in ActivityManager.msInst.LevelGift_ItemLibray.mLevelGiftList)
				{
					if(levelgift.giftLevelConfig.level == guide.GuideConfig.disappear_param)
					{
						return false;
					}
				}
				return true;
			default:
				break;
			}
		return false;
	}

    /// <summary>
    /// Setting true clears the current guide and every triggered guide and hides the tutorial UI.
    /// Setting false only clears the flag, so guides come back only through later trigger checks.
    /// </summary>
    public bool IsSkip
	{
		get
		{
			return mIsSkip;

		}
		set
		{
            mIsSkip = value;
			if (mIsSkip)
			{
				ClearNowTutorial();
				ClearAllTutorial();
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
			}
		
		}
	}
	
	/// <summary>
	/// Event-driven trigger for one condition and ui name; forced guides are ignored unless
	/// canForce is true. Each condition applies its own check. On success the guide is added if it
	/// is absent, is unfinished or repeatable, and is not under its disappear condition. Repeatable
	/// guides always start at step -1.
	/// </summary>
	public void SetMeetCondition(TutorialCondition condition, string tutorialName,bool canForce=false)
	{
		if (IsSkip)
		{
			return;
		}

		for (int i=0;i<mTutorialLibrary.GetGuideCount();i++)
		{
			TutorialGuide guide = mTutorialLibrary.GetGuideByIndex(i);
			
			if (guide.Condition == condition)
			{
				if(!canForce&&guide.GuideConfig.force != 0)
				{
					continue;	
				}
				if (guide.Ui == tutorialName)
				{
					
					// Level 0 skips this check; any other level must equal ConditionParam exactly.
					if(guide.Condition==TutorialCondition.CanLevelUpAndLevelEnough||guide.Condition==TutorialCondition.Level)
					{
						int myLvl = RoleManager.msInst.RoleInfo.level;
						if (myLvl >= 1 && myLvl != guide.ConditionParam)
						{
							continue;
						}
					}
					
					// Requires a level of at least ConditionParam; level 0 again passes.
					if(guide.Condition==TutorialCondition.MiniLevel||guide.Condition==TutorialCondition.LevelAndUi)
					{
						int myLvl = RoleManager.msInst.RoleInfo.level;
						if (myLvl >= 1 && myLvl<guide.ConditionParam)
						{
							continue;
						}
					}
                    // Fires only on the level-up that crosses ConditionParam. With param 10,
                    // lastLevel 9 and level 10 pass, but lastLevel 10 and level 11 do not.
                    if (guide.Condition == TutorialCondition.LevelAndLastLevelUi)
                    {
                        int myLvl = RoleManager.msInst.RoleInfo.level;
                        int lastLevel = RoleManager.msInst.RoleInfo.lastLevel;
                        if (myLvl >= 1 && (myLvl < guide.ConditionParam || lastLevel >= guide.ConditionParam))
                        {
                            continue;
                        }
                    }
					
					// Blocks only when the level is below ConditionParam and the vip is also below
					// the vip of market config 1, so either one being enough lets the guide
					// through.
					if(guide.Condition==TutorialCondition.LevelAndVip2)
					{
						int myLvl = RoleManager.msInst.RoleInfo.level;
						if (myLvl >= 1 && myLvl<guide.ConditionParam&& RoleManager.msInst.RoleInfo.vip < ConfigMgr.Instance.MarketMarket.configs[1].vip)
						{
							continue;
						}
					}
					
					// Needs at least ConditionParam cards in the bag and fewer than ConditionParam
					// in the PVE team. With param 3 and 5 cards, the guide passes with 2 placed
					// and is skipped with 3 placed.
					if(guide.Condition==TutorialCondition.HeroEmbattle)
					{
						int totalHeroNum = BagManager.msInst.CardLibrary.BagItems.Count;
						int embattleNum = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Pve).Count;
						if(guide.ConditionParam>totalHeroNum|| guide.ConditionParam<=embattleNum)
						{
							continue;
						}
					}
					// Both condition kinds need the chapter instance ConditionParam to have been
					// won.
					if (guide.Condition == TutorialCondition.ChapterPass || guide.Condition == TutorialCondition.BattleFail)
					{
						InstanceItem instance = ChapterManager.msInst.Query_Unlock_Instance(guide.ConditionParam);
						if (null == instance || !instance.iswin)
						{
							continue;
						}
					}
					
					// ConditionParam is a 1-based slot index on card 1000005, and that slot must
					// be in the CanEquip state.
					if(guide.Condition == TutorialCondition.CanEquip)//装备可穿
					{
						BagCardItem card = BagManager.msInst.GetItemById(1000005) as BagCardItem;
						if(card==null ||card.SlotEquipLib.GetItemAtIndex(guide.ConditionParam-1).slotState!=EEquipSlotState.CanEquip)
						{
							continue;
						}
					}
					
					// Passes only when the daily mission whose config id is ConditionParam is
					// listed and Finished.
					if(guide.Condition == TutorialCondition.DailyTask)//每日任务提示
					{
						List<MissionItem> lists= MissionManager.msInst.GetDailyMissions();
						bool isTaskFinish = false;
						foreach(MissionItem item in lists)
						{
							if(item.mMissionConfig.id==guide.ConditionParam)
							{
								if(item.state==MissionState.Finished)
								{
									isTaskFinish = true;
								}
								break;
							}
						}
						if(!isTaskFinish)
						{
							continue;	
						}
					}
					
					if(guide.Condition == TutorialCondition.InstanceOpen )//副本开放提示 需要根据之前开启的副本类型进行提示
					{
						if(PveManager.msInst.LastDoingInstanceId != guide.ConditionParam)//上次最后一次进入的副本类型不一样，不引导
						{
							continue;	
						}
					}
						
					
					// Unlike CheckTriggeredTutorial, this path does not consult the session finish
					// list.
					bool included = mTriggeredLibrary.ExistGuide(guide.Id);
					if (!included)
					{
						bool isFinishAllOneTime = isFinished(guide.Id);
						if (!isFinishAllOneTime||guide.GuideConfig.multiappear == 1)
						{
							if(!isDisapperCondition(guide))
							{
								int nextstep = getNoFinishNextStep(guide.Id);
								if(guide.GuideConfig.multiappear == 1)
									guide.SetNowStep(-1);
								else
									guide.SetNowStep(nextstep);
								mTriggeredLibrary.AddGuideItem(guide);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Removes triggered guides that match the condition and ui, honouring canForce like
	/// SetMeetCondition. If the current guide is among them, it is cleared instead. When another
	/// guide for the same ui is still triggered, the first triggered guide is then started
	/// immediately.
	/// </summary>
	public void SetNotMeetCondition(TutorialCondition condition, string tutorialName,bool canForce=false)
	{
		bool needReinit = false;
		// Backward loop so that removing entries keeps the remaining indexes valid.
		for (int i = mTriggeredLibrary.GetGuideCount() - 1; i >= 0; --i)
		{
			if (mTriggeredLibrary.GuideItems[i].Condition == condition)
			{
				if(!canForce&&mTriggeredLibrary.GuideItems[i].GuideConfig.force != 0)
				{
					continue;	
				}
				if (mTriggeredLibrary.GuideItems[i].Ui == tutorialName)
				{
					if (mTriggeredLibrary.GuideItems[i] == mNowTutotrialGuide)
					{
						needReinit = true;
						ClearNowTutorial();
					}
					else
					{
						mTriggeredLibrary.RemoveGuideById(mTriggeredLibrary.GuideItems[i].Id);
					}
				}
			}
		}

		if(needReinit&&TutorialManager.msInst.HaveTutorialGuild(tutorialName))
		{
			this.StartFirstTutorialGuide(true);
		}
	}
	
	/// <summary>
	/// Ends a current repeatable guide on the "main" ui; any other guide continues.
	/// </summary>
	public void SetInChapterNoMain()
	{
		bool needReinit = false;
		if( null != mNowTutotrialGuide&&mNowTutotrialGuide.GuideConfig.multiappear==1&&mNowTutotrialGuide.Ui == "main")
		{
			this.ClearNowTutorial();
		}
	}
	
	/// <summary>
	/// Writes the screen positions into the current step when its identifier matches keyStp, then
	/// passes the same values to the guide's own update. Requires an active guide with a current
	/// step.
	/// </summary>
	public void UpdateTutorialData(string keyStp, Vector3 finger, Vector3 visible, Vector3 visiblePoint)
	{
		TutorialStep nowStep = mNowTutotrialGuide.NowTutorialStep();
		if (nowStep.Identify == keyStp)
		{
			nowStep.fingerPoint = finger;
			nowStep.visibleSize = visible;
			nowStep.visiblePoint = visiblePoint;
		}

		mNowTutotrialGuide.UpdateTutorialData(keyStp, finger, visible, visiblePoint);
	}
	
	
	public void UpdateTutorialShowBg(string keyStp, bool showed)
	{
		TutorialStep nowStep = mNowTutotrialGuide.NowTutorialStep();
		if (nowStep.Identify == keyStp)
		{
			nowStep.IsShowBg = showed;
		}
		
		mNowTutotrialGuide.UpdateTutorialShowBg(keyStp, showed);
	}
	
	public void UpdateTutorialMsg(string keyStp, string msg)
	{
		TutorialStep nowStep = mNowTutotrialGuide.NowTutorialStep();
		if (nowStep.Identify == keyStp)
		{
			nowStep.Msg = msg;
		}
		
		mNowTutotrialGuide.UpdateTutorialMsg(keyStp, msg);
	}
	
	/// <summary>
	/// True when keyStp is the current step, or when the guide finds a step with that identifier by
	/// searching from its current step index.
	/// </summary>
	public bool ContainTutorialStep(string keyStp)
	{
		bool found = false;
        if (mNowTutotrialGuide == null)
        {
            return found;
        }

		TutorialStep step = mNowTutotrialGuide.NowTutorialStep();
		if (null != step && step.Identify == keyStp)
		{
			found = true;
		}

		if (!found)
		{
			TutorialStep next = mNowTutotrialGuide.QueryByIdentify(keyStp, mNowTutotrialGuide.NowStep());
			found = (null != next);
		}

		return found;
	}
	
	/// <summary>
	/// Only the current step counts here, unlike ContainTutorialStep.
	/// </summary>
	public bool isCurTutorialStep(string keyStp)
	{
		bool found = false;
        if (mNowTutotrialGuide == null)
        {
            return found;
        }

		TutorialStep step = mNowTutotrialGuide.NowTutorialStep();
		if (null != step && step.Identify == keyStp)
		{
			found = true;
		}
		return found;
	}
	
    /// <summary>
    /// Searches the current guide from index 0; an active guide is required.
    /// </summary>
    public TutorialStep QueryByKeyStep(string keyStp)
	{
		TutorialStep step = mNowTutotrialGuide.QueryByIdentify(keyStp, 0);
		return step;
	}
	
	public bool HaveNowTutorial()
	{
		return null != mNowTutotrialGuide;
	}
	
	public bool HaveTriggeredTutorial()
	{
		return mTriggeredLibrary.GetGuideCount() > 0;
	}
	
	/// <summary>
	/// Removes the current guide from the triggered library, clears its state and leaves no guide
	/// active.
	/// </summary>
	public void ClearNowTutorial()
	{
        if (mNowTutotrialGuide != null)
        {
            mTriggeredLibrary.RemoveGuideById(mNowTutotrialGuide.Id);
            mNowTutotrialGuide.ClearAll();
            mNowTutotrialGuide = null;
        }
	}
	
	public void ClearAllTutorial()
	{
		mTriggeredLibrary.ClearAll();
	}
	
	public bool IsTutorialIdentify(string identify)
	{
		if (null != mNowTutotrialGuide)
		{
			TutorialStep step = mNowTutotrialGuide.NowTutorialStep();
			if (null != step)
			{
				return step.Identify == identify;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// With immediately true the show event goes out now. Otherwise DelayShow runs on the main
	/// thread after one frame's delta time in milliseconds, so 0.02 s gives a 20 ms delay.
	/// </summary>
	public void ShowTutorialUi(bool immediately=false)
	{
		Utility.Log(">>>>>>>>>>>>>ShowTutorialUi immediately = "+immediately);
		if(immediately)
		{		
			Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, true);
		}
		else
		{
			OperationManager.DoVoidFuncOnMainThread(this.DelayShow,(long)(tk2dUITime.deltaTime * 1000),null);
		}
	}
	
	/// <summary>
	/// Rechecks because the guide may have been cleared or ended before the delay ran.
	/// </summary>
	void DelayShow()
	{
		Utility.Log(">>>>>>>>>>>>>ShowTutorialUi DelayShow ");
		if(mNowTutotrialGuide == null || mNowTutotrialGuide.NowTutorialStep()== null )
		{
			Utility.Log("do not have tutorial!");
			return;
		}
		Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, true);
	}
	
	/// <summary>
	/// Resets the history and triggered guides and queues only the given guide, ready for
	/// ShowBattleTutorial.
	/// </summary>
	public void InitBattleTutorial(int guideid)
	{
		ClearAll();
		ClearAllTutorial();
		TutorialGuide tutorial1 = new TutorialGuide(guideid);
		mTriggeredLibrary.AddGuideItem(tutorial1);
	}
	
	/// <summary>
	/// Adds 1 to the step before passing it to the current guide.
	/// </summary>
	public void SetCurStep(int step)
	{
		mNowTutotrialGuide.SetNowStep(step+1);
	}
	
	/// <summary>
	/// Makes the guide that owns the given step current. getLastStep finds the first step of the
	/// step's chain, and the guide whose config starts at that step is looked up. That guide is
	/// added to the triggered library if absent, then set to the given step. Nothing happens when
	/// no guide starts there.
	/// </summary>
	public void SetNowStep(int step)
	{
		int tempstep = getLastStep(step);
		int tempguideid = 0;
		foreach(var guidecon in ConfigMgr.Instance.TutorialGuide.configs.Values)
		{
			if(guidecon.step==tempstep)
			{
				tempguideid = guidecon.id;
				break;
			}
		}
		if(tempguideid!=0)
		{
			bool guideexist = false;
			for (int i=0;i<mTriggeredLibrary.GetGuideCount();i++)
			{
				TutorialGuide guide = mTriggeredLibrary.GetGuideByIndex(i);
				if(guide.Id == tempguideid)
				{
					guideexist = true;
					break;
				}
			}
			if(!guideexist)
			{
				TutorialGuide tutorial1 = new TutorialGuide(tempguideid);
				mTriggeredLibrary.AddGuideItem(tutorial1);
			}
			mNowTutotrialGuide = mTriggeredLibrary.GetGuideById(tempguideid);
			mNowTutotrialGuide.SetNowStep(step);
		}
	}
	
	/// <summary>
	/// Follows next links backwards to the first step of a chain. With 101.next = 102 and 102.next
	/// = 103, getLastStep(103) finds 102 and recurses to 101. No step points at 101, so 101 is
	/// returned up the chain.
	/// </summary>
	private int getLastStep(int step)
	{
		foreach(var stepcon in ConfigMgr.Instance.TutorialStep.configs.Values)
		{
			if(stepcon.next==step)
			{
				int tempstep = getLastStep(stepcon.id);
				if(tempstep != step)
				{
					return tempstep;
				}
				else
				{
					return step;
				}
			}
		}
		return step;
	}
	
	/// <summary>
	/// Registers a one-shot load-finish listener, then requests the battle transition; the tutorial
	/// UI appears after loading ends.
	/// </summary>
	public void ShowBattleTutorial()//等待战斗加载
	{
		eventCallback = new GameEventCallBack(this.OnLoadFinish);
		Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, eventCallback);
		Events.msInst.DispatchEvent(enumGameEvent.GE_Tran_Battle, false);
	}
	
	/// <summary>
	/// Removes its own listener first so it runs once per ShowBattleTutorial. It then enters battle
	/// tutorial mode and shows the UI with the one-frame delay.
	/// </summary>
	void   OnLoadFinish(object obj)
	{
		Events.msInst.RemoveEventListener(enumGameEvent.GE_Load_finish, eventCallback);
		Events.msInst.DispatchEvent(enumGameEvent.GE_EnterBattleTutorial,null);
		ShowTutorialUi();
	}
	
   /// <summary>
   /// Marks the step finished with the skip flag set and stores it on the server through
   /// SetFinishStep.
   /// </summary>
   public void  SkipTutorialByStep(int step)
	{
		SetFinishStep(step,true,true);
	}
	
	
	public static TutorialManager msInst = null;
	
	/// <summary>
	/// Set by PauseTutorial and cleared by ContinueTutorial; while it is set, IsTutorialShowNow
	/// returns false.
	/// </summary>
	private bool mIsPause=false;
	public void PauseTutorial()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
		mIsPause = true;
	}
	
	public bool IsPause
	{
		get { return this.mIsPause; }
	}
	
	/// <summary>
	/// The UI show is scheduled with the usual delay before the pause flag is cleared.
	/// </summary>
	public void ContinueTutorial()
	{
		mForceInputValid = false;
		ShowTutorialUi();
		UnityEngine.Debug.LogWarning(">>>>>>>>>>>>>>>ContinueTutorial");
		mIsPause = false;
	}
	
	/// <summary>
	/// Counts shows per user and guide in PlayerPrefs. A missing key reads as 0, so the first call
	/// stores 1, and ClearAllHistory deletes these keys.
	/// </summary>
	public void AddHistoryTimes(int tutorialId)
	{
		ulong userId = RoleManager.msInst.UserId;
		string key = userId + "_tutorial_" + tutorialId + "_history_times";
		int count = PlayerPrefs.GetInt(key) + 1;
		PlayerPrefs.SetInt(key, count);
	}
	
	public int GetHistoryTimes(int tutorialId)
	{
		ulong userId = RoleManager.msInst.UserId;
		string key = userId + "_tutorial_" + tutorialId + "_history_times";
		int count = PlayerPrefs.GetInt(key);
		return count;
	}
	
	/// <summary>
	/// True once the stored show count reaches the guide's MaxNum; MaxNum 3 gives false after two
	/// shows and true after three.
	/// </summary>
	public bool OverMaxTimes(int tutorialId)
	{
		int count = this.GetHistoryTimes(tutorialId);
		TutorialGuide tutorialGuide = mTutorialLibrary.GetGuideById(tutorialId);

		if(count >= tutorialGuide.MaxNum)
		{
			return true;	
		}
		
		return false;
	}
	
	/// <summary>
	/// A guide is finished when the history library says so or when getNoFinishNextStep returns 0.
	/// </summary>
	public bool isFinished(int tutorialId)
	{
		if(mHisLibrary.isFinished(tutorialId))
		{
			return true;
		}
		//0 finish step
		int nextstep = getNoFinishNextStep(tutorialId);
		return nextstep==0;
	}
	
	/// <summary>
	/// Walks the guide's step chain from its first configured step, skipping steps the history
	/// marks finished. At the first unfinished step it returns linkid if that is set, or follows
	/// nextlinkid if that is set (returning -1 when it is -1), and otherwise returns 0. Reaching
	/// next 0 also returns 0. With 101 finished and 102 unfinished with linkid 105, the result is
	/// 105.
	/// </summary>
	public int getNoFinishNextStep(int tutorialId)
	{
		int beginStep = ConfigMgr.Instance.TutorialGuide.configs[tutorialId].step;
		int nextStep = beginStep;
		int forwardnextStep = -1;
		int forwardnextlinkStep=-1;
		int nextlinktrueStep=-1;
		while(true)
		{
			forwardnextStep = ConfigMgr.Instance.TutorialStep.configs[nextStep].next;
			forwardnextlinkStep = ConfigMgr.Instance.TutorialStep.configs[nextStep].linkid;
			nextlinktrueStep = ConfigMgr.Instance.TutorialStep.configs[nextStep].nextlinkid;	
			if(IsFinishStep(nextStep))
			{
				nextStep = forwardnextStep;
			}
			else
			{
				if(forwardnextlinkStep!=0)//如果一次引导中有多种形式的引导 则执行此处
				{
					return forwardnextlinkStep;//有几种条件都可以完成一次新手引导
				}
				else if(nextlinktrueStep!=0)//未完成状态中有step中会设置nextlinkstep（如任务/强化界面） 执行nextstep
				{
					// A link to a lower step id is only logged; the walk still follows it.
					if(nextlinktrueStep!=-1 && nextlinktrueStep < nextStep) {
						Utility.LogError("nextlinkStep < curStep "+nextStep);
					}
					
					nextStep = nextlinktrueStep;
					if(nextStep == -1)
						return nextStep;
				}
				else
				{
					return 0;
				}
			}
			if(nextStep == 0)//step走到新手引导最后一个，直接退出
				return 0;
		}
	}
	
	/// <summary>
	/// Records the step as finished in the history library, keeps the resulting request in
	/// mGuidesTmp and sends it as a StoreGuide request. When the step has no next step, or isClear
	/// is true, its guide id joins the session finish list and the current guide is cleared. The
	/// step id must exist in the step config table.
	/// </summary>
	public void SetFinishStep(int step,bool isFinisheddata=false,bool isSkip=false,bool isClear=false)
	{
		RoleNP.GuideData req = mHisLibrary.SetCurFinishStep(step,isFinisheddata,isSkip);
		mGuidesTmp = req;
		Utility.LogWarning(">>>>>>>>>>>>>>>setcurstep "+step+" "+isFinisheddata+" "+req.fin.Length+" "+req.guide.Length);
		
		if(ConfigMgr.Instance.TutorialStep.configs[step].next == 0||isClear)//走到最后的step 表示一次引导完成 清掉缓存
		{
			finishGuides.Add(ConfigMgr.Instance.TutorialStep.configs[step].guideid);
			ClearNowTutorial();
		}
        
		// Removing before adding keeps a single response listener no matter how many stores are
		// sent.
		Network.msInst.RemoveMsgListener(this, "role.updateguide");
        Network.msInst.AddMsgListener("role.updateguide", typeof(RoleNP.StoreGuide.Response), RequestGuide_GetCallback, this);
        RoleNP.StoreGuide.Request msg = new RoleNP.StoreGuide.Request(req);
        Network.msInst.SendMsg(msg);
	}
	/// <summary>
	/// One-shot handler: it drops the listener, then reports a non-success errno as a manager error
	/// event for "role.updateguide". A null response is ignored.
	/// </summary>
	void RequestGuide_GetCallback(object msg)
	{
		Network.msInst.RemoveMsgListener(this, "role.updateguide");
        RoleNP.StoreGuide.Response resp = (RoleNP.StoreGuide.Response)msg;
        if (resp != null)
        {
            if (resp.errno != (int)ErrorCode.ERR_SUCCEED)
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = resp.errno;
				error.ProtocolApi = "role.updateguide";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("StoreGuide失败");
            }
        }
	}
	
	public bool IsFinishStep(int step)
	{
		return mHisLibrary.isFinishStep(step);
	}
	
	/// <summary>
	/// Linear search by identifier; returns -1 when nothing matches.
	/// </summary>
	public int getStep(string stepname)
	{
		foreach(var stepcon in ConfigMgr.Instance.TutorialStep.configs.Values)
		{
			if(stepcon.identify==stepname)
			{
				return stepcon.id;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Deletes this user's PlayerPrefs show counts for every guide, the battle tutorial key, and
	/// the per-step times key of every configured step. Server-side history is not touched.
	/// </summary>
	public void ClearAllHistory()
	{
		for (int i=0;i<mTutorialLibrary.GetGuideCount();i++)
		{
			TutorialGuide guide = mTutorialLibrary.GetGuideByIndex(i);
			ulong userId = RoleManager.msInst.UserId;
			string key = userId + "_tutorial_" + guide.Id + "_history_times";
			PlayerPrefs.DeleteKey(key);
		}
		
		ulong roleid = RoleManager.msInst.UserId;
		string key1 = roleid +  "_" + BATTLE_TUTORIAL_KEY;
		
		PlayerPrefs.DeleteKey(key1);
		
		foreach(var stepcon in ConfigMgr.Instance.TutorialStep.configs.Values)
		{
			ulong roleid2 = RoleManager.msInst.UserId;
			string key2 = roleid2 + "_step_" + stepcon.id + "_times";
			
			PlayerPrefs.DeleteKey(key2);
		}
	}
	
	//判断当前步骤的界面相应是否界面要应该被强制
	public bool isForceCurGuide()
	{
		bool isforce=false;
		if(null == this.mNowTutotrialGuide)
		{
			return isforce;
		}
	    isforce = this.mNowTutotrialGuide.GuideConfig.force == 1;
		return isforce;
	}

}

/// <summary>
/// Wraps one step config row plus run-time layout values, which TutorialManager fills in through
/// UpdateTutorialData and UpdateTutorialShowBg.
/// </summary>
public class TutorialStep
{
	public TutorialStepConfig mStepConfig;
	
    public TutorialDirection geezerDirection = TutorialDirection.Right;
    /// <summary>
    /// Starts at (Screen.width, Screen.height) until real positions arrive.
    /// </summary>
    public Vector3 fingerPoint = new Vector3(Screen.width, Screen.height, 0);
    /// <summary>
    /// An x of twice the screen width marks the point as not yet set. IsVisiblePointValid tests for
    /// exactly that value, so Screen.width must be unchanged between creation and the test.
    /// </summary>
    public Vector3 visiblePoint = new Vector3(Screen.width*2, 0, 0);
    public Vector3 visibleSize = Vector3.zero;
	
    private bool isShowBg = true;
	
	/// <summary>
	/// If the id is not in the step config table, mStepConfig stays null.
	/// </summary>
	public TutorialStep(int step)
	{
		Dictionary<int, TutorialStepConfig> steps = ConfigMgr.Instance.TutorialStep.configs;
		if (steps.ContainsKey(step))
		{
			mStepConfig = steps[step];
		}
	}
	
	public string Msg
	{
		get
		{
			return mStepConfig.msg;
		}
		set
		{
			mStepConfig.msg = value;
		}
	}
	
	public string Identify
	{
		get
		{
			return mStepConfig.identify;
		}
	}
	
	public TutorialPrompt ItemType
	{
		get
		{
			return (TutorialPrompt)mStepConfig.type;
		}
	}
	
	public Vector3 GeezerPoint
	{
		get
		{
			// z is fixed at -1.
			return new Vector3(mStepConfig.point_x, mStepConfig.point_y, -1);
		}
	}

    public TutorialDirection GeezerDir
	{
		get
		{
            return (TutorialDirection)mStepConfig.point_dir;
		}
	}
	
    public bool IsVisiblePointValid()
    {
        return this.visiblePoint.x != Screen.width * 2;
    }
	
	/// <summary>
	/// Left gives 0 degrees and Right gives 180; any other direction gives 0.
	/// </summary>
	public int GeezerRotationDegree()
	{
		int degree = 0;
		
		switch ((TutorialDirection)mStepConfig.point_dir)
		{
		case TutorialDirection.Left:
			degree = 0;
			break;
		case TutorialDirection.Right:
			degree = 180;
			break;
		default:
			break;
		}
		
		return degree;
	}

    public bool IsShowBg
	{
		get
		{
            return isShowBg;

		}
		set
		{
            isShowBg = value;

		}
	}
	
    public string SpriteIconName
    {
        get 
        {
            // Icons 0 and 1 share a sprite; values outside 0 to 5 give an empty name.
            switch (mStepConfig.icon)
            {
                case 0:
                    return "icon_ghost";
                case 1:
                    return "icon_ghost";
                case 2:
                    return "icon_datianshi";
                case 3:
                    return "icon_shuiyuansu";
                case 4:
                    return "icon_suxiaodi";
                case 5:
                    return "icon_fuwang";
                default:
                    return string.Empty;
            }
        }
    }

    public string SpriteNameName
    {
        get 
        {
            // Icon 1 picks one word sprite, and every other value picks the other.
            return mStepConfig.icon == 1 ? "word_klszm" : "word_kljl";
        }
    }
}
