/*
 * Role detail panel showing head, name, level, exp, currencies and stamina/vitality with recovery
 * timers, plus entries to icon change, gift exchange, rename and purchase. While enabled it masks
 * the RoleInfo tutorial UI, refreshes on item and role events through UpdateData, and runs
 * ShowTime every 0.5 s after a 1 s delay. Renaming goes through an alert: an owned item 5000063
 * opens MainRenameUi directly; otherwise it offers a purchase, and GE_BAG_BUY then clears loading
 * and opens rename.
 */
using UnityEngine;

public class MainPersonalDetailUi : MonoBehaviour {
	public tk2dSprite			sprHead;
	public tk2dUILabel			lblName;
	public tk2dUILabel			lblLevel;
	public tk2dUILabel			lblExp;
	public tk2dUILabel			lblHeroLevel;
	public tk2dUILabel			lblServer;
	public tk2dUILabel			lblAccount;
	public tk2dUILabel			goldObj;
	public tk2dUILabel			tokenObj;
	public tk2dUILabel			staminaObj;
	public tk2dUILabel			powerObj;
	public tk2dUILabel			staminaTimeObj;
	public tk2dUILabel			powerTimeObj;
	public GameObject			staminaMaxObj;
	public GameObject			powerMaxObj;
	public GameObject			objContent;
	public MainRenameUi			objRename;
	public tk2dUIItem modifyIconBtn;
	public SelCardIcon cardIcon;
	public tk2dUIItem giftBtn;
	public GameObject exchangeGiftObj;
	
	void Start(){
		modifyIconBtn.OnClick += modifyIconBtnClick;
		giftBtn.OnClick += giftBtnClick;
	}
	
	void modifyIconBtnClick() {
		//此处是修改头像
		cardIcon.gameObject.SetActive(true);
	}
	
	void giftBtnClick() {
		exchangeGiftObj.SetActive(true);
	}
	
	void OnEnable()
	{
		// MainProfileUi reacts by saving and hiding its title; the GE_UI_DisMask sent on disable
		// restores it.
		Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.RoleInfo);
		RegisterEvents();
		InvokeRepeating("ShowTime", 1f, 0.5f);
	}
	
	void OnDisable()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.RoleInfo);
		Events.msInst.RemoveEventListener(this);
		CancelInvoke("ShowTime");
	}
	
	void RegisterEvents()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_BUY, OnBagBuyEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_Modify_Icon, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_VITALITY_UPDATE, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_STAMINA_UPDATE, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);
	}
	
	void OnItemChangeEvent(object param)
	{
		UpdateData();
	}
	
	void ShowTime()
	{
		// Each bar below its maximum shows a recovery countdown. At or above the maximum it shows
		// the max marker and hides the timer.
		if (RoleManager.msInst.RoleInfo.stamina < RoleManager.msInst.StaminaMax) {
			staminaMaxObj.SetActive(false);
			staminaTimeObj.gameObject.SetActive(true);
			staminaTimeObj.text = RoleManager.msInst.GetRecoverStaminaAllTime();
		} else {
			staminaMaxObj.SetActive(true);
			staminaTimeObj.gameObject.SetActive(false);
		}
		if (RoleManager.msInst.RoleInfo.vitality < RoleManager.msInst.VitalityMax) {
			powerMaxObj.SetActive(false);
			powerTimeObj.gameObject.SetActive(true);
			powerTimeObj.text = RoleManager.msInst.GetRecoverVitalityAllTime();
		} else {
			powerMaxObj.SetActive(true);
			powerTimeObj.gameObject.SetActive(false);
		}
	}
	
	public void UpdateData()
	{
		RoleInfo roleInfo = RoleManager.msInst.RoleInfo;
		
		UIUtility.SetHeadSpriteName(sprHead, (uint)roleInfo.pic, true);
		
		lblName.text = RoleManager.msInst.RoleInfo.Name;
		lblLevel.text = RoleManager.msInst.RoleInfo.level.ToString();
		lblHeroLevel.text = RoleManager.msInst.RoleInfo.level.ToString();

		// An ExpCount of 0 is shown as MAX instead of "exp/0".
		if (roleInfo.ExpCount == 0) {
			lblExp.text = "MAX";
		}
		else {
			lblExp.text = roleInfo.Exp + "/" + roleInfo.ExpCount;
		}

		goldObj.text = BagManager.msInst.GetMoneyNum().ToString();
		tokenObj.text = BagManager.msInst.GetIngotNum().ToString();
		staminaObj.text = RoleManager.msInst.RoleInfo.stamina + "/" + RoleManager.msInst.StaminaMax;
		powerObj.text = RoleManager.msInst.RoleInfo.vitality + "/" + RoleManager.msInst.VitalityMax;
		// Refreshes the timers right away instead of waiting for the next repeating tick.
		ShowTime();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		objContent.animation.Play("anim_alert_show");
	}
	
	public void Hide()
	{
		objContent.animation.Play("anim_alert_hide");
	}
	
	void OnRenameClick()
	{
		BagItem renameItem = BagManager.msInst.PropLibrary.GetItemById(5000063u);
		if (renameItem != null) {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, 100076, delegate(AlertReturnType retn)
			{
				if (retn == AlertReturnType.OK)
				{
					objRename.Show();
				}
			}, new object[]{1});
		}
		else {
			// This BagItem is built only to read LinkId, which finds the shop entry whose price
			// text fills the alert.
			BagItem item = new BagItem(5000063u, 0, 1, 1, 0);
			ShopItem sItem = ShopManager.msInst.ShopItemLibray.GetItemById((int)item.LinkId);
			UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, 100075, delegate(AlertReturnType retn)
			{
				if (retn == AlertReturnType.OK)
				{
					// The loading indicator stays up until GE_BAG_BUY arrives or a storage.buy
					// manager error clears it.
					Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
					//这边传1，代表1个改名卡
					BagManager.msInst.RequestBuySpecialItem(EItemSpecialId.RenameCard, 1);
				}
			}, new object[]{sItem.GetPriceDesc(0)});
		}
	}
	
	void OnCloseClick()
	{
		Hide();
	}

	void OnPurchaseClick()
	{
		UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
		// Opens the mall ad and closes this panel at once.
		gameObject.SetActive(false);
	}

	void OnBagBuyEvent(object param)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		objRename.Show();
	}
	
	void OnManagerErrorEvent(object param)
	{
		ManagerError err = param as ManagerError;
		
		// Only storage.buy errors are handled here: loading is cleared and the error text is
		// shown. Other errors are ignored.
		if (err.ProtocolApi == "storage.buy")
		{
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, err.ErrorString());
		}
	}
}
