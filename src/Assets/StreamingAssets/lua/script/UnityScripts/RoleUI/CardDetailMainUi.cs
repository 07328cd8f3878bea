/*
 * Drives the card detail main panel. SetData stores the card, writes its strengthen and star
 * material counts into labels and a progress bar, and shows either the equipment slots or the rune
 * slots according to the toggle group. Button handlers check material counts, card level against
 * role level, and evolution flags before sending strengthen, star-up or evolution requests through
 * CardManager. The level-up button works by press and hold. The flags isInRequest, isSend and
 * isDown chain single-level requests from press, strengthen reply and release, and OnDisable
 * resets them. Tutorial mask events decide which tutorial data the parent CardDetailUi clears or
 * rebuilds.
 */
using UnityEngine;

/// <summary>
/// 卡牌主界面
/// </summary>
public class CardDetailMainUi : MonoBehaviour {
	/// <summary>
	/// 图标
	/// </summary>
	public tk2dSprite iconObj;
	/// <summary>
	/// 经验显示
	/// </summary>
	public tk2dUILabel expObj;
	/// <summary>
	/// 升星进度
	/// </summary>
	public tk2dUILabel starObj;
	/// <summary>
	/// 等级
	/// </summary>
	public tk2dUILabel lvObj;
	/// <summary>
	/// Set to owned star material divided by the needed amount, or to 1 when no star material is
	/// needed.
	/// </summary>
	public tk2dUIProgressBar starSlider;
	/// <summary>
	/// 经验添加按钮
	/// </summary>
	public tk2dUIItem expAddBtn;
	/// <summary>
	/// 升级按钮
	/// </summary>
	public tk2dUIItem levelUpBtn;	
    /// <summary>
    /// 一键升级按钮
    /// </summary>
    public tk2dUIItem levelUpOneKeyBtn;
	/// <summary>
	/// 升星添加按钮
	/// </summary>
	public tk2dUIItem starAddBtn;
	/// <summary>
	/// 升星按钮
	/// </summary>
	public tk2dUIItem starUpBtn;
	/// <summary>
	/// 装备，符文切换按钮
	/// </summary>
	public tk2dUIToggleButtonGroup toggleGroup;
	/// <summary>
	/// 进化按钮
	/// </summary>
	public tk2dUIItem evoBtn;
	/// <summary>
	/// 装备槽
	/// </summary>
	public SlotEquipUi slotEquipUi;
	/// <summary>
	/// 符文槽
	/// </summary>
	public SlotRuneUi slotRuneUi;
	/// <summary>
	/// Receives the card's star count in SetData.
	/// </summary>
	public SpawnStar spawnStarObj;
	/// <summary>
	/// 战斗力
	/// </summary>
	public tk2dUILabel lblPower;
    /// <summary>
    /// 碎片功能
    /// </summary>
    public tk2dUIItem newFunBtn;
    /// <summary>
    /// 通用提示
    /// </summary>
    public UseItemAlertUi alertUi;
    /// <summary>
    /// Parent panel; its tutorial and detail helpers are called on mask changes, item changes and
    /// disable.
    /// </summary>
    public CardDetailUi cardDetailUi;
    /// <summary>
    /// SetData always hides this tip.
    /// </summary>
    public GameObject equipTipsObj;
    /// <summary>
    /// Shown when the card's rune library reports something that can be equipped.
    /// </summary>
    public GameObject runeTipsObj;
    /// <summary>
    /// Shown when the card can star up; set in ShowMaterialItem.
    /// </summary>
    public GameObject starTipsObj;
    /// <summary>
    /// Shown when the card can level up and the role level is below 30.
    /// </summary>
    public GameObject levelupTipsObj;

    /// <summary>
    /// True from a level-up press until a strengthen reply, a hero.lvup error or a failed check in
    /// LevelupRequest; while true, new presses are ignored.
    /// </summary>
    private bool isInRequest;
    /// <summary>
    /// True once LevelupRequest has sent the request for the current step; a release sends one
    /// itself only while this is false.
    /// </summary>
    private bool isSend;
    /// <summary>
    /// True while the level-up button is held; a strengthen reply schedules the next request only
    /// when it is set.
    /// </summary>
    private bool isDown;
	/// <summary>
	/// Level-up listens to OnDown and OnUp rather than OnClick so that holding the button can
	/// repeat requests.
	/// </summary>
	void Start () {
		expAddBtn.OnClick += expAddBtnClick;
		levelUpBtn.OnDown += levelUpBtnClick;
		levelUpBtn.OnUp += levelUpBtnUp;
		starAddBtn.OnClick += starAddBtnClick;
		starUpBtn.OnClick += starUpBtnClick;
		evoBtn.OnClick += evoBtnClick;
		toggleGroup.OnChange += toggleGroupChange;
        newFunBtn.OnClick += newFunBtnClick;
	}

	/// <summary>
	/// Resets selIndex so each opening starts on the equipment tab. If the CardEquip mask is
	/// already set, MaskRes is applied at once instead of waiting for a mask event.
	/// </summary>
	private void OnEnable()
	{
		Events.msInst.AddEventListener (enumGameEvent.GE_ITEM_CHANGE, ItemChangeRes, this);
		selIndex = 0;
		Events.msInst.AddEventListener(enumGameEvent.GE_UI_Mask, MaskRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, DisMaskRes, this);

		if (UiTransmit.msInst.GetMask (ETutorialUIType.CardEquip)) {
			MaskRes (ETutorialUIType.CardEquip);
		}

        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STRENGTH, CardStrengthenRes, this);

        Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, ErrRes, this);
	}
	/// <summary>
	/// Cancels any pending LevelupRequest and resets the three press flags, so a re-enabled panel
	/// does not resume an old hold sequence.
	/// </summary>
	private void OnDisable()
	{
		Events.msInst.RemoveEventListener (this);
		cardDetailUi.ClearTutorialData ();
        cardDetailUi.ClearEquipData();
		cardDetailUi.UpdateTutorialData ();
        FlyUi.msInst.ClearAll();
        CancelInvoke("LevelupRequest");
        isDown = false;
        isInRequest = false;
        isSend = false;
	}
	private void MaskRes(object obj)
	{
		// The payload is unboxed through int, so it must be a boxed ETutorialUIType or int.
		ETutorialUIType uiType = (ETutorialUIType)(int)obj;
		if (uiType == ETutorialUIType.CardEquip 
			|| uiType == ETutorialUIType.CardRune
			|| uiType == ETutorialUIType.CardStar
			|| uiType == ETutorialUIType.CardEvo
			|| uiType == ETutorialUIType.Jump) {

			// For the equipment mask, green-equip data is kept while either equip-mana tutorial
			// step is present and cleared otherwise. The other listed masks clear all equip data.
			if (uiType == ETutorialUIType.CardEquip) {
				if (TutorialManager.msInst.ContainTutorialStep ("Hero_CardSlotEquipMana")
					|| TutorialManager.msInst.ContainTutorialStep ("Hero_EquipMana")) {
				} else {
					cardDetailUi.ClearEquipGreenData ();
				}
			} else {
				cardDetailUi.ClearEquipData ();
			}
			cardDetailUi.ClearTutorialData ();
			cardDetailUi.UpdateTutorialData ();
		}

	}
	private void DisMaskRes(object obj)
	{
		ETutorialUIType uiType = (ETutorialUIType)(int)obj;
		if (uiType == ETutorialUIType.CardEquip
			|| uiType == ETutorialUIType.CardRune
			|| uiType == ETutorialUIType.CardStar
			|| uiType == ETutorialUIType.CardEvo
			|| uiType == ETutorialUIType.Jump) {
			// When a mask lifts, star, evolution and level-up tutorial data is rebuilt for the
			// current card; equip data is rebuilt only when the equipment tab is selected.
			cardDetailUi.SetNowCardDetailStarEvoLevelUpItem (this.mCardItem);
			if (toggleGroup.SelectedIndex == 0) {
				cardDetailUi.SetNowCardDetailEquipItem (this.mCardItem);
			}
			cardDetailUi.UpdateTutorialData ();
		}
	}
	void ItemChangeRes(object obj)
	{
        // Item changes during an evolution are ignored; CardDetailUi clears isInEvo when the
        // evolution reply arrives.
        if (CardManager.msInst.isInEvo)
            return;
		ShowMaterialItem ();
		// Tutorial data is rebuilt only when none of the three card masks is active.
		if (!UiTransmit.msInst.GetMask (ETutorialUIType.CardEquip) 
			&& !UiTransmit.msInst.GetMask (ETutorialUIType.CardStar) 
			&& !UiTransmit.msInst.GetMask (ETutorialUIType.CardEvo)) {
			cardDetailUi.SetNowCardDetailStarEvoLevelUpItem (this.mCardItem);
		}

		if (toggleGroup.SelectedIndex == 0 
			&& !UiTransmit.msInst.GetMask (ETutorialUIType.CardEquip)) {
			cardDetailUi.SetNowCardDetailEquipItem (this.mCardItem);
		}
	}
	void expAddBtnClick()
	{
		ItemJumpInfo info = new ItemJumpInfo ();
		// Opens the item jump for the strengthen material, using its owned and needed counts.
		// StrengthenMaterialItem and its item must be non-null here.
		info.itemId = (int)mCardItem.StrengthenMaterialItem.item.id;
		info.itemNum = (int)mCardItem.StrengthenMaterialItem.item.num;
		info.needCount = mCardItem.StrengthenMaterialItem.needCount;
		UiTransmit.msInst.ShowJump (info);
	}
    void newFunBtnClick()
    {
        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG,100087);
    }
    
    void CardStrengthenRes(object obj)
    {
        // Each reply ends the current step. If the button is still held, a new step is marked in
        // progress and another single-level request is scheduled 0.1 s later, so holding repeats
        // once per reply.
        isInRequest = false;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        if (isDown)
        {
            isSend = false;
            isInRequest = true;
            Invoke("LevelupRequest", 0.1f);
        }
    }

    /// <summary>
    /// One-key strengthen runs the same three checks as LevelupRequest, then sends a level count
    /// instead of a single level.
    /// </summary>
    void levelUpOneKeyBtnClick()
    {
        MaterialItem mate = mCardItem.StrengthenMaterialItem;
        if (mate != null && mate.needCount > 0)
        {
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100148);
            return;
        }
        // A card cannot be strengthened past the role level.
        if (mCardItem.level >= RoleManager.msInst.RoleInfo.level)
        {

            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100051);
            return;
        }        

        MaterialItem strenMat = mCardItem.StrengthenMaterialItem;
        if (strenMat.item == null || strenMat.item.num < strenMat.needCount)
        {
            UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.HeroExp);
            return;
        }

        // Adds each level's soul_immo cost from HeroStrengthen, starting at the card's level. It
        // stops at the role level, a missing config, a zero cost, or a running total above the
        // owned count. Example: card level 5, role level 8, costs 10, 20 and 30, 40 owned. Totals
        // are 10, then 30, then 60 (above 40), so mDeltaIndex is 2.
        int mDeltaIndex = 0;
        int soulImmoAllCount = 0;
        int needLvCount = mCardItem.level;
        while (RoleManager.msInst.RoleInfo.level > mCardItem.level + mDeltaIndex)
        {
            if (ConfigMgr.Instance.HeroStrengthen.configs.ContainsKey(needLvCount))
            {
                if (ConfigMgr.Instance.HeroStrengthen.configs[needLvCount].soul_immo == 0)
                {
                    break;
                }
                else
                {
                    soulImmoAllCount += ConfigMgr.Instance.HeroStrengthen.configs[needLvCount].soul_immo;
                    if (soulImmoAllCount > strenMat.item.num)
                    {
                        break;
                    }
                }
            }
            else
            {
                break;
            }
            mDeltaIndex++;
            needLvCount++;
        }
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        CardManager.msInst.RequestStrength(mCardItem.id, mDeltaIndex);
    }

    /// <summary>
    /// After a failed hero.lvup call, both request flags are cleared with isDown left true. A later
    /// release then finds isSend false and calls LevelupRequest.
    /// </summary>
    private void ErrRes(object param)
    {
        ManagerError error = param as ManagerError;
        if (error.ProtocolApi == "hero.lvup")
        {
            isInRequest = false;
            isSend = false;
            isDown = true;
        }
    }

    /// <summary>
    /// On release, Loading is shown if a step is still pending. If no request has been sent yet (a
    /// tap shorter than the 0.5 s delay), the scheduled call is cancelled and the request is sent
    /// at once.
    /// </summary>
    void levelUpBtnUp()
    {
        if (isInRequest)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        }
        if (!isSend)
        {
            CancelInvoke("LevelupRequest");
            LevelupRequest();
        }
        isDown = false;
        
    }

    /// <summary>
    /// Sends one single-level strengthen. Each failed check also clears isInRequest and isDown and
    /// hides Loading, so the hold sequence stops.
    /// </summary>
    void LevelupRequest()
    {
        // A missing material or a zero need count is treated as the level cap and reported with a
        // message.
        MaterialItem mate = mCardItem.StrengthenMaterialItem;
        if (mate != null && mate.needCount > 0)
        {
        }
        else
        {
            isInRequest = false;
            isDown = false;
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100148);
            return;
        }
        if (mCardItem.level >= RoleManager.msInst.RoleInfo.level)
        {
            isInRequest = false;
            isDown = false;
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100051);
            return;
        }
        MaterialItem strenMat = mCardItem.StrengthenMaterialItem;
        if (strenMat.item == null || strenMat.item.num < strenMat.needCount)
        {
            isInRequest = false;
            isDown = false;
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.HeroExp);
            return;
            
        }

        // Set before sending so a release during the wait does not send a second request.
        isSend = true;
        CardManager.msInst.RequestStrength(mCardItem.id, 1);

    }

    /// <summary>
    /// Ignored while a step is pending. Otherwise the button is marked held and the first request
    /// is delayed 0.5 s, so a quick tap is handled by levelUpBtnUp instead.
    /// </summary>
    void levelUpBtnClick()
    {
        if (!isInRequest)
        {

            isDown = true;
            isInRequest = true;
            isSend = false;
            Invoke("LevelupRequest", 0.5f);
        }
	}
	void starAddBtnClick()
	{
		ItemJumpInfo info = new ItemJumpInfo ();
		info.itemId = (int)mCardItem.StarMaterilItem.item.id;
		// The owned count comes from cardFraNum, copied in SetData, not from the material item's
		// num.
		info.itemNum = cardFraNum;
		info.needCount = mCardItem.StarMaterilItem.needCount;
		UiTransmit.msInst.ShowJump (info);
	}
	void starUpBtnClick()
	{
		MaterialItem mate = mCardItem.StarMaterilItem;
		// A missing or zero-need star material gets one message and too few owned gets another;
		// only then is star-up requested.
		if (mate != null && mate.needCount > 0) {
		} else {
			Events.msInst.DispatchEvent (enumGameEvent.GE_Alert_Msg, 100146);
			return;
		}
		MaterialItem starMat = mCardItem.StarMaterilItem;
		if (starMat.item == null || starMat.item.num < starMat.needCount) {
			Events.msInst.DispatchEvent (enumGameEvent.GE_Alert_Msg, 100108);
			return;
		}
		CardManager.msInst.RequestHero_StarUp (mCardItem.id);
	}
	void evoBtnClick()
	{
		// While the rune tab is shown, the evolve button switches back to the equipment tab
		// instead of evolving.
		if (toggleGroup.SelectedIndex == 1) {
			toggleGroup.SelectedIndex = 0;
			return;
		}
		if (mCardItem.isMaxEvo) {
			Events.msInst.DispatchEvent (enumGameEvent.GE_Alert_Msg, 100145);
			return;
		}
		if (!mCardItem.canEvo) {
			Events.msInst.DispatchEvent (enumGameEvent.GE_Alert_Msg, 100113);
			return;
		}
		CardManager.msInst.RequestEvolution (mCardItem.id);
	}
	/// <summary>
	/// Remembered tab index. SetData reapplies it and OnEnable resets it to 0.
	/// </summary>
	private int selIndex;
	void toggleGroupChange(tk2dUIToggleButtonGroup tGroup)
	{
        
		selIndex = toggleGroup.SelectedIndex;
		// Does nothing until a card is set; SetData calls this method directly afterward.
		if (mCardItem != null) {
			if (toggleGroup.SelectedIndex == 0) {
				slotRuneUi.gameObject.SetActive (false);
				slotEquipUi.gameObject.SetActive (true);
				slotEquipUi.Show (mCardItem.SlotEquipLib.mSlotEquipList.ToArray());
				cardDetailUi.SetNowCardDetailEquipItem (mCardItem);
			} else {
				slotEquipUi.gameObject.SetActive (false);
				slotRuneUi.gameObject.SetActive (true);
				slotRuneUi.Show (mCardItem.SlotRuneLibrary.SlotRuneItemArray);
				// The rune tab clears equip tutorial data because the equip slots are hidden.
				cardDetailUi.ClearEquipData ();
				cardDetailUi.UpdateTutorialData ();
			}

		}
	}
	/// <summary>
	/// Current card, replaced on every SetData; most handlers use it without a null check.
	/// </summary>
	BagCardItem mCardItem;
	// 卡牌碎片数量
	int cardFraNum;
	void ShowMaterialItem()
	{
		MaterialItem strengthenItem = mCardItem.StrengthenMaterialItem;
		if (strengthenItem != null && strengthenItem.needCount > 0) 
		{
			// If fewer are owned than needed, the owned part is wrapped in a red colour tag; for
			// example, 120 of 300 shows 120 in red over 300.
			if(strengthenItem.item.num < strengthenItem.needCount)
			{
                expObj.text = "[D95E51]" + UIUtility.GetNumDesc((uint)strengthenItem.item.num) + "[-]/" + UIUtility.GetNumDesc((uint)strengthenItem.needCount);
			}
			else
			{
                expObj.text = UIUtility.GetNumDesc((uint)strengthenItem.item.num) + "/" + UIUtility.GetNumDesc((uint)strengthenItem.needCount);
			}
		}
		else
		{
			expObj.text = "MAX";
		}
		MaterialItem starItem = mCardItem.StarMaterilItem;
        starTipsObj.SetActive(mCardItem.canStarUp);
		if (starItem != null && starItem.needCount > 0) 
		{
			starObj.text = starItem.item.num + "/" + starItem.needCount;
			// Owned divided by needed, e.g. 15 of 20 gives 0.75.
			starSlider.Value =( (float)starItem.item.num/(float)starItem.needCount);
		}
		else
		{
			starObj.text = "MAX";
			starSlider.Value = 1.0f;
		}
        levelupTipsObj.SetActive(mCardItem.canLevelUp && RoleManager.msInst.RoleInfo.level < 30);

	}
	/// <summary>
	/// With a null item, only the tutorial refresh at the end runs, and it receives null.
	/// </summary>
	public void SetData(BagCardItem item)
	{
		mCardItem = item;
        if (mCardItem != null)
        {
            cardFraNum = mCardItem.CardFraNum;
            UIUtility.SetHeadSpriteName(iconObj, mCardItem.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(mCardItem.evo), false);
            ShowMaterialItem();
            // Reapplies the remembered tab and calls toggleGroupChange directly, so the slot panel
            // refreshes even when the index is unchanged.
            toggleGroup.SelectedIndex = selIndex;
            toggleGroupChange(null);
            spawnStarObj.SetStar(item.star);
            lvObj.text = mCardItem.level.ToString();
            // Power is rounded up to a whole number.
            lblPower.text = Mathf.CeilToInt(mCardItem.power).ToString();
            equipTipsObj.SetActive(false);
            runeTipsObj.SetActive(mCardItem.SlotRuneLibrary.hasCanEquip);
        }

		if (!UiTransmit.msInst.GetMask (ETutorialUIType.CardEquip) 
			&& !UiTransmit.msInst.GetMask (ETutorialUIType.CardStar) 
			&& !UiTransmit.msInst.GetMask (ETutorialUIType.CardEvo)) {
			cardDetailUi.SetNowCardDetailStarEvoLevelUpItem (item);
		}
	}
}
