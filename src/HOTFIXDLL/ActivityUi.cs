/*
 * Drives the activity window: a toggle-button tab group picks which panel is visible, top and
 * bottom buttons jump a scrollable list to either end, and the close button pops the game state.
 * While enabled it listens for activity and mission events. Each handler shows any received reward
 * icons, then re-reads a flag from ActivityManager or MissionManager to show or hide a marker
 * object. When a triggered tutorial contains the step "LevelGift_List", several handlers pause or
 * resume it, so it runs only in the activity state with the list at the top.
 */
using UnityEngine;

public class ActivityUi : MonoBehaviour
{

	public UIGrid grid;

	public tk2dUIToggleButtonGroup bntGroup;
	
	public GameObject[] panels;
	
	public tk2dUIItem closeBtn;

	public GameObject newCheckinObj;

	public GameObject newPowerObj;

	public GameObject newMonthCardObj;

	public GameObject newExchangeObj;

	public GameObject newTaskObj;
    
	public GameObject newVipGiftObj;
    
	public GameObject newVipDailyObj;
    
	public GameObject newLogin7DayObj;
    
	public GameObject newLevelGiftObj;
	
	public GameObject newNoviceObj;
	
	public GameObject newNoviceBtnObj;

	public tk2dUIScrollableArea scrollArea;
	public tk2dUIItem topBtn;
	public tk2dUIItem bottomBtn;

	/// <summary>
	/// Static, so one value is shared by all instances; OnDisable resets it to -1.
	/// </summary>
	public static int selIndex = 0;
	
	/// <summary>
	/// Button handlers are attached once per component lifetime, unlike the event listeners in
	/// OnEnable.
	/// </summary>
	void Start()
	{
		closeBtn.OnClick += closeBtnClick;
		bntGroup.OnChange += btnGroupChange;
        
        topBtn.OnClick += topBtnClick;
        bottomBtn.OnClick += bottomBtnClick;

        // topBtnClick calls OnScrollClick directly, so this initial sync of button states and
        // tutorial pause does not depend on the OnScroll subscription made afterwards.
        topBtnClick();

        scrollArea.OnScroll += OnScrollClick;
    }
    
	// 红点和领取提示的监听
	void OnEnable()
	{
		// Each listener is registered with this as owner, so the single RemoveEventListener(this)
		// in OnDisable drops them all, and re-enabling registers them again.
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_DayCheckinRecv, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_PowerRecv, OnPowerStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_MonthCardRecv, OnMonthCardObj, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipGift, OnVipGift, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipDaily, OnVipDaily, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Login7Day, OnLogin7Day, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_LevelGift, OnLevelGift, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_DONE, OnNoviceObj, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_COMPLETE, OnTaskObj, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_LIST, OnNoviceBtnObj, this);
	}

	void topBtnClick()
	{
        // 0 is the top of the list and 1 the bottom; OnScrollClick is then called explicitly so
        // button states and tutorial pause follow the jump.
        scrollArea.Value = 0;
        OnScrollClick(scrollArea);
    }
    
    void bottomBtnClick()
	{
        scrollArea.Value = 1;
        OnScrollClick(scrollArea);
    }

	/// <summary>
	/// A BagItem array payload shows the claimed rewards; any other payload only refreshes markers.
	/// The month-card marker is refreshed too, with null so no second reward popup appears.
	/// </summary>
	void OnActivityStateEvent( object param )
	{
		BagItem[] bagItemList = param as BagItem[];
		if (bagItemList != null)
		{
			UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);
		}
		newCheckinObj.SetActive(ActivityManager.msInst.hasCheckInData);
        OnMonthCardObj(null);
	}


	void OnPowerStateEvent( object param )
	{
		newPowerObj.SetActive(ActivityManager.msInst.canRecvPowerData);
	}

	void OnMonthCardObj(object param )
	{
		BagItem[] bagItemList = param as BagItem[];
		if (bagItemList != null)
		{
			UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);
		}

		newMonthCardObj.SetActive(ActivityManager.msInst.canRecvMonthCardData);
	}

	void OnTaskObj(object param)
	{
		BagItem[] bagItemList = param as BagItem[];
		if (bagItemList != null)
		{
			UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);
		}

		newTaskObj.SetActive(ActivityManager.msInst.hasTaskData );
	}

	void OnExchangeObj(object param)
	{
		BagItem[] bagItemList = param as BagItem[];
		if (bagItemList != null)
		{
			UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);
		}

		newExchangeObj.SetActive(ActivityManager.msInst.hasExchangeData );
	}
		
	/// <summary>
	/// After showing the rewards, the first item whose DetailType is Card opens the hero summon
	/// display for its id; the break limits this to one card even when several are received.
	/// OnLogin7Day and OnLevelGift follow the same steps.
	/// </summary>
	void OnVipGift( object param )
	{        
		BagItem[] bagItemList = param as BagItem[];
		if( bagItemList != null )
        {
            if(bagItemList != null)
            {
				UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);

			    foreach( var item in bagItemList )
				{
					if( item.DetailType == EItemPrimaryType.Card )
                    {
                        UiTransmit.msInst.ShowSummonHero( (int)item.id );
                        break;
                    }
				}
            }
		}

		newVipGiftObj.SetActive(ActivityManager.msInst.hasVipGiftData);
	}
    
	void OnVipDaily( object param )
	{
		BagItem[] bagItemList = param as BagItem[];
		if (bagItemList != null)
		{
			UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);
		}

		newVipDailyObj.SetActive(ActivityManager.msInst.hasVipDailyData);
	}
    
	void OnLogin7Day( object param )
	{
		BagItem[] bagItemList = param as BagItem[];
		if( bagItemList != null )
        {
            if(bagItemList != null)
            {
				UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);

			    foreach( var item in bagItemList )
				{
					if( item.DetailType == EItemPrimaryType.Card )
                    {
                        UiTransmit.msInst.ShowSummonHero( (int)item.id );
                        break;
                    }
				}
            }
		}

		newLogin7DayObj.SetActive(ActivityManager.msInst.hasLogin7DayData);
	}
    
	void OnLevelGift( object param )
	{
		BagItem[] bagItemList = param as BagItem[];
		if( bagItemList != null )
        {
            if(bagItemList != null)
            {
				UiTransmit.msInst.GetAlertUi().ShowIcon(bagItemList);

			    foreach( var item in bagItemList )
				{
					if( item.DetailType == EItemPrimaryType.Card )
                    {
                        UiTransmit.msInst.ShowSummonHero( (int)item.id );
                        break;
                    }
				}
            }
		}

		newLevelGiftObj.SetActive(ActivityManager.msInst.hasLevelGiftData);
	}
	
	void OnNoviceObj( object param )
	{
		if(null == newNoviceObj)
		{
			Debug.LogError("newNoviceObj value null");
			return;
		}
		newNoviceObj.SetActive(MissionManager.msInst.hasNoviceMissionData);
	}
	
	void OnNoviceBtnObj( object param )
	{
		SetNoviceBtnObjActive(MissionManager.msInst.ShowNoviceMissionData());
	}
	
	/// <summary>
	/// Hides the novice button, switches to tab 3 and asks the grid to lay out its children again.
	/// Each missing reference logs an error and stops the remaining steps, so a null bntGroup also
	/// skips the grid reposition.
	/// </summary>
	public void CloseNoviceMission()
	{
		SetNoviceBtnObjActive(false);
		if(null == bntGroup)
		{
			Debug.LogError("bntGroup value null");
			return;
		}
		bntGroup.SelectedIndex = 3;
        if(null == grid)
        {
            Debug.LogError("grid value null");
            return;
        }
		grid.repositionNow = true;
	}
	
	void SetNoviceBtnObjActive(bool _isActive)
	{
		if(null == newNoviceBtnObj)
		{
			Debug.LogError("newNoviceBtnObj value null");
			return;
		}
		newNoviceBtnObj.SetActive(_isActive);
	}
    
    /// <summary>
    /// Re-arms itself through Invoke every second until CancelInvoke in OnDisable; the method name
    /// string must match in both calls.
    /// </summary>
    void ScheduleTick()
    {
        ActivityUiTutorialEx.Enter(this);
        Invoke("ScheduleTick", 1.0f);
    }
    /// <summary>
    /// obj must be a boxed int holding an ETutorialUIType value, since unboxing any other type
    /// throws. Opening a level-up, VIP-up or main-expand UI pauses the running tutorial; DisMaskRes
    /// resumes it when that UI closes, but only in the activity state.
    /// </summary>
    void MaskRes(object obj)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LevelGift_List"))
        {
            ETutorialUIType uiType = (ETutorialUIType)((int)obj);
            if (uiType == ETutorialUIType.LevelUp
                || uiType == ETutorialUIType.VipUp
                || uiType == ETutorialUIType.MainExpand)
            {
                if (!TutorialManager.msInst.IsPause)
                {
                    TutorialManager.msInst.PauseTutorial();
                }
            }
        }
    }
    void DisMaskRes(object obj)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LevelGift_List"))
        {
            ETutorialUIType uiType = (ETutorialUIType)((int)obj);
            if (uiType == ETutorialUIType.LevelUp
                || uiType == ETutorialUIType.VipUp
                || uiType == ETutorialUIType.MainExpand)
            {
                if (State.msInst.GetGameState() == enumGameState.GS_Activity && TutorialManager.msInst.IsPause )
                {
                    TutorialManager.msInst.ContinueTutorial();
                }
            }
        }
    }
    /// <summary>
    /// Checking IsPause first means Pause and Continue are each called only when the state actually
    /// needs to change.
    /// </summary>
    void StChgRes(object obj)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LevelGift_List"))
        {
            if (State.msInst.GetGameState() == enumGameState.GS_Activity)
            {
                if (TutorialManager.msInst.IsPause)
                {
                    TutorialManager.msInst.ContinueTutorial();
                }
            }
            else if (!TutorialManager.msInst.IsPause)
            {
                TutorialManager.msInst.PauseTutorial();
            }
        }
    }

    void OnScrollClick(tk2dUIScrollableArea scrollView)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LevelGift_List"))
        {
            if (scrollView.Value == 0)
            {
                if (TutorialManager.msInst.IsPause)
                {
                    TutorialManager.msInst.ContinueTutorial();
                }
            }
            else if (!TutorialManager.msInst.IsPause)
            {
                TutorialManager.msInst.PauseTutorial();
            }
        }
        // Exact comparisons: only a value of exactly 0 or 1 sets one button's state true; any
        // position between, such as 0.5, sets both to false.
        if (scrollView.Value == 0)
        {
            Utility.SetUIItemState(topBtn, true);
            Utility.SetUIItemState(bottomBtn, false);
        }
        else if (scrollView.Value == 1)
        {
            Utility.SetUIItemState(topBtn, false);
            Utility.SetUIItemState(bottomBtn, true);
        }
        else
        {
            Utility.SetUIItemState(topBtn, false);
            Utility.SetUIItemState(bottomBtn, false);
        }
    }

	void OnDisable()
    {
        // Cancelling the tick first stops Enter from being invoked again after Exit marks the
        // activity condition unmet.
        CancelInvoke("ScheduleTick");
        ActivityUiTutorialEx.Exit(this);
        selIndex = -1;

        if (TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LevelGift_List"))
        {
            if (TutorialManager.msInst.IsPause)
            {
                TutorialManager.msInst.ContinueTutorial();
            }
            TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.MiniLevel, "mainexpand", false);
        }

        ActivityUiTutorialEx.UpdateTutorialData(this);
        ActivityUiTutorialEx.ClearTutorialData(this);
		Events.msInst.RemoveEventListener(this);
	}
	
	void closeBtnClick()
	{
		State.msInst.PopState();
	}
	
	/// <summary>
	/// Shows only the panel at index and hides the others, returning the shown one. With four
	/// panels and index 2, panels 0, 1 and 3 are hidden and panel 2 is activated and returned. An
	/// index outside 0..Length-1 hides every panel and returns null.
	/// </summary>
	GameObject SetSelIndex( int index )
	{
		GameObject goRes = null;
		for(int i=0; i < panels.Length; ++i)
		{

			if (i == index)
			{
				if (panels[i] != null && !panels[i].activeSelf)
				{
					panels[i].SetActive(true);
				}
				goRes = panels[i];
			}
			else if (panels[i] != null)
			{
				panels[i].SetActive(false);
			}
		}
		return goRes;
	}
	
	/// <summary>
	/// Last tab accepted by btnGroupChange, starting at 0; a blocked selection is reverted to it.
	/// </summary>
	private int mLastIndex;
	
	/// <summary>
	/// Tab 1 needs the ExchangeTask open level and tab 3 the Treasure open level. A player below it
	/// is sent back to the previous tab and shown message 200055 followed by ":" and the required
	/// level, e.g. ending in ":15"; panels and mLastIndex stay unchanged.
	/// </summary>
	void btnGroupChange( tk2dUIToggleButtonGroup group )
	{ 
		if(group.SelectedIndex == 1 && RoleManager.msInst.RoleInfo.level < RoleManager.msInst.GameSystemOpenLevel(EGameSystem.ExchangeTask))
		{
			group.SelectedIndex = mLastIndex;
			string errStr = Utility.getDescFromDef(200055);
			errStr = errStr + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.ExchangeTask);
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, errStr);
            return;
		}
		
		if(group.SelectedIndex == 3 && RoleManager.msInst.RoleInfo.level < RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Treasure))
		{
			group.SelectedIndex = mLastIndex;
			string errStr = Utility.getDescFromDef(200055);
			errStr = errStr + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Treasure);
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, errStr);
            return;
		}
		
		SetSelIndex( group.SelectedIndex );
		mLastIndex = group.SelectedIndex;
	}
}
