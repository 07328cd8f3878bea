/*
 * Main-screen header showing level, name, currencies, stamina/vitality, head, VIP and first-pay
 * markers, with buttons that open the mall or activity. Listeners are added in Awake and removed
 * only in OnDestroy. StChgRes sets title and head visibility by game state. MaskRes and DisMaskRes
 * hide the title while the role detail panel is open and then restore its earlier visibility.
 */
using UnityEngine;

public class MainProfileUi : MonoBehaviour {
	public tk2dUILabel	   lblLevel;
	public tk2dUILabel	   lblGold;
	public tk2dUILabel	   lblMoney;
	public tk2dUILabel	   lblName;
	public tk2dUILabel	   lblVitality;
	public tk2dUILabel	   lblStamina;
	public tk2dUIItem      moneyBtn;
	public tk2dUIItem      vitalityBtn;
	public tk2dUIItem      staminaBtn;
	public tk2dUIItem      goldBtn;
	public tk2dSprite	 	 sprHead;
	public GameObject	 	 vipPanel;
	public tk2dUILabel	   vipObj;
	public GameObject	 	 firstPayObj;
	public GameObject	 	 payObj;
	
	bool isShowHead;
	public GameObject titleObj;
	/// <summary>
	/// 处于非主城界面时，隐藏这个
	/// </summary>
	public GameObject headObj;

	public tk2dUIItem login7DayBtn;
	
	void Awake()
	{	Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, SetData, this);
		UpdateProfile();
		
		moneyBtn.OnClick += moneyBtnClick;
		goldBtn.OnClick += goldBtnClick;
		vitalityBtn.OnClick += vitalityBtnClick;
		staminaBtn.OnClick += staminaBtnClick;

		Events.msInst.AddEventListener(enumGameEvent.GE_StChg, StChgRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Login7Day, Login7DayRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_Modify_Icon, SetData, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_UI_Mask, MaskRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, DisMaskRes, this);

		login7DayBtn.OnClick += login7DayBtnClick;
		// Login7DayRes hides the button whatever the payload, so the button starts hidden and
		// stays hidden on every event.
		Login7DayRes(null);

		// Applies visibility for the current state at startup. StChgRes reads the state from
		// State, not from its argument.
		StChgRes(State.msInst.GetGameState());

	}

	void Login7DayRes(object param)
	{
		login7DayBtn.gameObject.SetActive(false);
	}

	void login7DayBtnClick(){
		ActivityUi.selIndex = 2;
		State.msInst.SetGameState(enumGameState.GS_Activity);
	}

	void vipGiftBtnClick(){
		ActivityUi.selIndex = 3;
		State.msInst.SetGameState(enumGameState.GS_Activity);
	}
	
	void OnDestroy() {	Events.msInst.RemoveEventListener(this);
	}
	
	void SetData(object param)
	{
		UpdateProfile();
	}

	/// <summary>
	/// 设置金币系统界面的主界面头部是否显示
	/// </summary>
	/// <param name="param">Parameter.</param>
	void StChgRes(object param)
	{
		enumGameState currentState = State.msInst.GetGameState();
		if (titleObj != null) {
			// The title is hidden in these states and shown in all others.
			if (currentState == enumGameState.GS_ISel || currentState == enumGameState.GS_Dobk
				|| currentState == enumGameState.GS_Dwarf || currentState == enumGameState.GS_Islet
				|| currentState == enumGameState.GS_BAG || currentState == enumGameState.GS_Hero
				|| currentState == enumGameState.GS_Activity) {
				
				titleObj.SetActive(false);
			} else {
				titleObj.SetActive(true);
			}
		}
		
		if (headObj != null) {
			// The head is shown only in Main, SYSTEM and NONE.
			if (currentState == enumGameState.GS_Main || currentState == enumGameState.GS_SYSTEM || currentState == enumGameState.GS_NONE) {
				headObj.SetActive(true);
			} else {
				headObj.SetActive(false);
			}
		}
	}
	
	void MaskRes(object obj) {
		// The payload is dispatched as an ETutorialUIType by MainPersonalDetailUi and is unboxed
		// through int.
		ETutorialUIType uiType = (ETutorialUIType)(int)obj;
		if (uiType == ETutorialUIType.RoleInfo) {
			// Saving the current visibility lets DisMaskRes restore it instead of forcing it on.
			// If a DisMask arrives with no earlier Mask, isShowHead is still false and the title
			// is hidden.
			isShowHead = titleObj.activeSelf;
			titleObj.SetActive(false);
		}
	}
	
	void DisMaskRes(object obj) {
		ETutorialUIType uiType = (ETutorialUIType)(int)obj;
		if (uiType == ETutorialUIType.RoleInfo) {
			titleObj.SetActive(isShowHead);
		}
	}
	
	void goldBtnClick(){
		UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
	}

	void moneyBtnClick(){
		// The mall state is set first, then the item id to show is dispatched; the same order is
		// used for the two buttons below.
		State.msInst.SetGameState(enumGameState.GS_MALL);
		Events.msInst.DispatchEvent(enumGameEvent.GE_MALL_SHOWITEM, 5000007);
	}
	void vitalityBtnClick(){
		State.msInst.SetGameState(enumGameState.GS_MALL);
		Events.msInst.DispatchEvent(enumGameEvent.GE_MALL_SHOWITEM, 5000016);
	}
	void staminaBtnClick(){
		State.msInst.SetGameState(enumGameState.GS_MALL);
		Events.msInst.DispatchEvent(enumGameEvent.GE_MALL_SHOWITEM, 5000019);
	}

	public void UpdateProfile()
	{
		RoleInfo roleInfo = RoleManager.msInst.RoleInfo;
		lblVitality.text = UIUtility.GetNumDesc((uint)roleInfo.vitality);
		lblLevel.text = roleInfo.level.ToString();
		
		lblName.text = roleInfo.Name;
		lblGold.text = UIUtility.GetNumDesc((uint)BagManager.msInst.GetIngotNum());
		lblMoney.text = UIUtility.GetNumDesc((uint)BagManager.msInst.GetMoneyNum());
		lblStamina.text = UIUtility.GetNumDesc((uint)RoleManager.msInst.RoleInfo.stamina);
		
		UIUtility.SetHeadSpriteName(sprHead, ConfigMgr.Instance.ItemItem.configs[(int)roleInfo.pic].head, EItemPrimaryType.Card, true, -1, false);
		// The VIP panel is only ever hidden here, never shown, so for vip ≥ 1 it keeps its scene
		// state.
		if (roleInfo.vip < 1) {
			vipPanel.SetActive(false);
		}
		firstPayObj.SetActive(ChargeManager.msInst.hasFirstTime);
		// The pay marker is always hidden; only the first-pay marker follows ChargeManager.
		payObj.SetActive(false);
	}
}
