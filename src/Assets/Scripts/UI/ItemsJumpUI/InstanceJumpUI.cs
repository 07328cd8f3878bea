/*
 * Detail panel for one selected instance, with begin, explore, single-cleanup and multi-cleanup
 * buttons. SetData stores the InstanceItem that every button handler reads, refreshes the cleanup
 * count label and sets the enabled and locked look of the cleanup buttons, so it must run before
 * any button is pressed. Each handler checks its conditions in order (cleanup unlocked, VIP or
 * level, stars, remaining attempts, tokens, vitality). It shows an alert for the first one that
 * fails; otherwise it sends a request through a manager. When no attempts remain, a buy-reset
 * alert is shown, priced from the ChapterRefresh config by reset count. A quick-finish event shows
 * the results and applies SetData again to the same item.
 */
using System;
using UnityEngine;

/// <summary>
/// Level jump system
/// </summary>
public class InstanceJumpUI : MonoBehaviour
{
    #region Enemies
    public GameObject  beginObj;             //Started
    public GameObject  cleanup1Obj;          //Cleanup buttons
    public GameObject  cleanup10Obj;         //Cleanup buttons
    public GameObject cleanup10LockObj;
    public tk2dUILabel cleanup10TxtObj;
    public ExploreUi exploreUi;              //探索
    #endregion
    
	#region Local variables
	private InstanceItem mItem;              // The level
    /// <summary>
    /// Set by the cleanup handlers just before ShowBuyTokenAlert, which reads it both for the price
    /// text and for the purchase request in its callback.
    /// </summary>
    private int tokenNeedNum;                // Need token number because the button is lock
    /// <summary>
    /// The count shown on the multi-cleanup label and the token amount OnCleanup10 requires; only
    /// ShowCleanupTxt refreshes it.
    /// </summary>
    private int cleanupNum;                  // Scan times 
    #endregion
    
	#region Unity frame call
    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Instance_QuickFinish, CleanUpRes, this);
    }

    private void OnDisable()                           
	{
		InstanceJumpUITutorialEx.ClearTutorialData(this);
		Events.msInst.RemoveEventListener(this);
    }
    #endregion 
    
    private void ShowCleanupTxt()
    {
        if(cleanup10Obj != null)
        {
            BagItem item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.TreasureToken);
            // With no attempts left, the label shows the full count from config instead of zero; 0
            // left with times 3 shows 3.
            if(mItem.leftTimes == 0)
            {
                cleanupNum = mItem.instanceConfig.times;
            }
            else
            {
                cleanupNum = mItem.leftTimes;
            }
            cleanup10TxtObj.text = Utility.GetFormatString(300057, cleanupNum);

        }
    }

    /// <summary>
    /// Set data
    /// </summary>
    /// <param name="item"></param>
    public void SetData(InstanceItem item)
    {
		if (item == null) return;
        
		mItem = item;
        ShowCleanupTxt();
		// The multi-cleanup lock applies only when cleanup is unlocked and the player has both VIP
		// below 2 and level below 40, so VIP 2 or level 40 alone removes it.
		bool isLock = isShowCleanUp() && (RoleManager.msInst.RoleInfo.vip < 2 && RoleManager.msInst.RoleInfo.level < 40);       // No is VIP, below 40 level lock level up buttons
		// Both cleanup buttons get the same state, and the setters pass its negation on to
		// Utility.SetUIItemState.
		SetCleanup1ObjActive (isShowCleanUp());
		SetCleanup10ObjActive (isShowCleanUp());
		SetCleanup10NamePos (isLock);
        SetCleanup10LockObjActive(isLock);
        PveManager.msInst.mCurShowInstanceId = mItem.id;
    }

    private bool isShowCleanUp()
    {
        InstanceItem tempItem = null;
        // Cleanup unlocks once the instance named by the Thief_Main step's guide condition has
        // been won; if that step returns -1, cleanup stays off.
        if (TutorialManager.msInst.getStep("Thief_Main") != -1)
        {
            // The step index selects a step config, its guideid selects a guide config, and that
            // guide's condition_param is the instance id queried.
            tempItem = ChapterManager.msInst.Query_Unlock_Instance(ConfigMgr.Instance.TutorialGuide.configs[ConfigMgr.Instance.TutorialStep.configs[TutorialManager.msInst.getStep("Thief_Main")].guideid].condition_param);
        }       
        bool temp = tempItem != null && tempItem.iswin;
        return temp;
    }

    #region Cleanup
    private void CleanUpRes(object obj)
    {
        // The payload is cast with as, so a payload of any other type reaches ShowCleanUp as null.
        ChapterNP.QuickFinish.ResponseItemData[] item = obj as ChapterNP.QuickFinish.ResponseItemData[];
        UiTransmit.msInst.ShowCleanUp(item);
		// Running SetData again refreshes the count label and the button states after the cleanup.
		InstanceChangeRes (null);
    }

	private void InstanceChangeRes(object obj)
	{
		SetData (mItem);
	}
    #endregion

    #region Button event

    private void OnBegin()
    {
        // The current instance id is set before any branch, including the buy-alert and
        // low-vitality paths.
        ChapterManager.msInst.CurInstanceId = mItem.id;

		if (mItem.leftTimes == 0)						// Show buy remaining buttons
        {
            ShowBuyAlert();
        }
        else
        {
            if (RoleManager.msInst.RoleInfo.vitality < mItem.instanceConfig.vitality)         // Whether energy is enough
            {
                UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
            }
            else
            {
				// An unwon instance that matches the New_Battle3_Begin guide condition starts the
				// battle directly; any other instance opens team selection with its pvecond.
				if (!mItem.iswin && TutorialManager.msInst.getStep("New_Battle3_Begin") != -1 && mItem.id == ConfigMgr.Instance.TutorialGuide.configs[ConfigMgr.Instance.TutorialStep.configs[TutorialManager.msInst.getStep("New_Battle3_Begin")].guideid].condition_param)
				{
                    Events.msInst.DispatchEvent(enumGameEvent.GE_Condition_BtnClick, null);
                    PveManager.msInst.PveStartRequest(mItem.id);
				}
                else
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_Condition_BtnClick, null);
                    TeamManager.msInst.GameStateSet = enumGameState.GS_ISel;
                    UiTransmit.msInst.ShowHeroTeam(TeamType.Pve, mItem.instanceConfig.pvecond);
                }
				// The tutorial advances on both battle paths, but not when the buy alert or the
				// vitality alert is shown.
				InstanceJumpUITutorialEx.OnItemClick (this);
            }
        }
    }

    private void OnExplore()
    {
        ChapterSearchConfig config;
        // An instance without a ChapterSearch entry cannot be explored, and the click does
        // nothing.
        if (!ConfigMgr.Instance.ChapterSearch.configs.TryGetValue(mItem.id, out config)) return;     // 此副本不能探索
        ExploreItem item = new ExploreItem();
        item.id = mItem.id;
        // Explore attempts come from the search config, not from the instance's remaining times.
        item.leftTimes = config.times;
        exploreUi.ShowData(item);
    }

    private void OnCleanup()
    {

        if (!isShowCleanUp())
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100166);
            return;
        }

        // Three stars are required; this is checked after the unlock and before the attempt count.
        if (mItem.star < 3)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100125);
            return;
        }

        if (mItem.leftTimes == 0)			// Show buy remaining buttons
        {
            ShowBuyAlert();
        }
        else
        {
            BagItem item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.TreasureToken);
            int itemNum = item == null ? 0 : item.num;
            // A single cleanup needs one token, so with none the purchase prompt is for exactly
            // one.
            if (itemNum <= 0)
            {
                tokenNeedNum = 1;
                ShowBuyTokenAlert();
            }
            else if (RoleManager.msInst.RoleInfo.vitality < mItem.instanceConfig.vitality)
            {
                UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
            }
            else
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Condition_BtnClick, null);
                ChapterManager.msInst.RequestChapter_QuickFinish(mItem.id, 1, mItem.instanceConfig.vitality);
                InstanceJumpUITutorialEx.OnCleanup1Click(this);
            }
        }

    }

    private void OnCleanup10()
    {

        if (!isShowCleanUp())
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100166);
            return;
        }

        if (RoleManager.msInst.RoleInfo.vip < 2 && RoleManager.msInst.RoleInfo.level < 40)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100165);
            return;
        }

        if (mItem.star < 3)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100125);
            return;
        }

        if (mItem.leftTimes == 0)			// Show buy remaining buttons
        {
            ShowBuyAlert();
        }
        else
        {
            BagItem item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.TreasureToken);
            int itemNum = item == null ? 0 : item.num;
            // Tokens must cover the whole cleanupNum, and the shortfall is offered for purchase;
            // cleanupNum 5 with 2 tokens asks to buy 3.
            if (itemNum < cleanupNum)            // Not enough tokens
            {
                tokenNeedNum = cleanupNum - itemNum;
                ShowBuyTokenAlert();
            }
            else
            {
                // The count sent is the smaller of tokens and remaining attempts, and vitality is
                // checked against cost times that count; 8 tokens with 5 left sends 5.
                int num = itemNum > mItem.leftTimes ? mItem.leftTimes : itemNum;
                if (RoleManager.msInst.RoleInfo.vitality < mItem.instanceConfig.vitality * num)
                {
                    UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
                }
                else
                {
                    // Unlike the single cleanup, this path fires no button-click event and no
                    // tutorial hook.
                    ChapterManager.msInst.RequestChapter_QuickFinish(mItem.id, num, mItem.instanceConfig.vitality);
                }
            }
        }
    }

    private void ShowBuyTokenAlert()
    {
        // The bag item is built only for its LinkId, which selects the shop entry used for
        // pricing.
        BagItem bagItem = new BagItem(5000002, 0, 1, 1);
        ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById((int)bagItem.LinkId);
        if (shopItem == null)
        {
            Utility.LogError("exploreBtnClick shopItem is null");
            return;
        }
        // The prompt shows the price for tokenNeedNum tokens; on OK the lambda reads tokenNeedNum
        // when it runs and requests that many.
        UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, Utility.GetFormatString(300102, shopItem.GetPriceNum(tokenNeedNum) + shopItem.GetPriceTypeDesc(), tokenNeedNum),
            (AlertReturnType retn) =>
            {
                if (retn == AlertReturnType.OK)
                {
                    BagManager.msInst.RequestBuySpecialItem(EItemSpecialId.TreasureToken, tokenNeedNum);
                }
            });
    }

    private void ShowBuyAlert()
    {
        AlertUi alert = UiTransmit.msInst.GetAlertUi();
        BagItem temp = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Ingot);
        // The price tier is the reset count plus one, capped at the number of ChapterRefresh
        // configs; reset 2 with 5 configs uses tier 3, and reset 7 uses tier 5.
        int buytimes = mItem.reset + 1;
        if (mItem.reset + 1 > ConfigMgr.Instance.ChapterRefresh.configs.Count)
        {
            buytimes = ConfigMgr.Instance.ChapterRefresh.configs.Count;
        }
        alert.Show(AlertType.CANCELANDOK, 100110, AlertCallback, (ConfigMgr.Instance.ChapterRefresh.configs[buytimes].price + Utility.getDescFromDef(200027)));
    }

    private void AlertCallback(AlertReturnType retn)
    {
        if (retn == AlertReturnType.OK)
        {
			// The tier is worked out as in ShowBuyAlert, so the price checked here matches the
			// price that was shown.
			int buytimes = mItem.reset + 1;
            if (mItem.reset + 1 > ConfigMgr.Instance.ChapterRefresh.configs.Count)
            {
                buytimes = ConfigMgr.Instance.ChapterRefresh.configs.Count;
            }
            BagItem temp = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Ingot);
            // The price check runs only when an ingot bag item exists; a null item goes straight
            // to the refresh request.
            if (temp != null && temp.num < ConfigMgr.Instance.ChapterRefresh.configs[buytimes].price)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_CancelPay, null);			// Recharge
            }
			else 
			{
				ChapterManager.msInst.RequestChapter_RefreshInstance(mItem.id);
			}
        }
    }
    #endregion

    #region Set obj active
    private void SetCleanup1ObjActive(bool isOpen)
    {
        if(null == cleanup1Obj) { 
			Debug.LogError("cleanup1Obj value null");
			return; 
		}
        // The negation of isOpen is passed, so isOpen true gives SetUIItemState false.
        Utility.SetUIItemState(cleanup1Obj.GetComponent<tk2dUIItem>(), !isOpen);
    }

    private void SetCleanup10ObjActive(bool isOpen)
    {
        if(null == cleanup10Obj) { 
			Debug.LogError("cleanup10Obj value null");
			return; 
		}
        Utility.SetUIItemState(cleanup10Obj.GetComponent<tk2dUIItem>(), !isOpen);
    }

    private void SetCleanup10LockObjActive(bool _isActive)
    {
        if (null == cleanup10LockObj)
        {
            Debug.LogError("cleanup10LockObj value null");
            return;
        }
        cleanup10LockObj.SetActive(_isActive);
    }

    private void SetCleanup10NamePos(bool _isActiveLock)
    {
        if (null == cleanup10TxtObj)
        {
            Debug.LogError("cleanup10TxtObj value null");
            return;
        }
        // The label shifts 10 units left while the lock icon shows and returns to x 0 otherwise.
        cleanup10TxtObj.transform.localPosition = new Vector3(_isActiveLock ? -10 : 0, 
			cleanup10TxtObj.transform.localPosition.y, cleanup10TxtObj.transform.localPosition.z);
    }

    #endregion
}
