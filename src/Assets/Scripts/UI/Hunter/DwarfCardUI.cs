/*
 * Runs a floor-by-floor card game screen: it sends requests through DwarfManager, reacts to the
 * server events they raise and to the completion events of DwarfAnimUI, and updates buttons,
 * labels and card data to match. Each action is a chain of steps. Start runs RequestStart, then
 * close-all, shuffle and a new SetFloorIndex. A key jump runs RequestJump, then Get, open-all, new
 * level and lock. A finished battle runs Get, new level and lock. Private flags such as isUseKey,
 * isFinBattle and openLastBox carry state across these asynchronous steps and decide which branch
 * each callback takes, while isCanOpenCard and isCanSelectFloor block new input until a chain
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class DwarfCardUI : MonoBehaviour
{
	public GameObject cardListObj;
	public GameObject jumpButtonObj;
	public GameObject startButtonObj;

	public GameObject openNewFloorObj;
	public GameObject openLastFloorObj;
	public GameObject closeColliderObj;
	public DwarfAnimUI dwarfAnimUI;
	public DwarfFloorUI dwarfFloorUI;
	public tk2dUILabel keyNumberLabel;
	public DwarfRivalsUI dwarfRivalsUI;

	/// <summary>
	/// Cleared when an open request is sent, so a second tap can't send another; set again once the
	/// flip animation ends or on a full refresh.
	/// </summary>
	private bool isCanOpenCard = true;
	/// <summary>
	/// Gates SelectFloorIndex and OnDwarfJump; cleared while a start, jump, box or finished-battle
	/// chain runs and restored at the end of each chain.
	/// </summary>
	private bool isCanSelectFloor = true;
	/// <summary>
	/// Set by the jump response and read by the next Get response, the new-level step and
	/// SetFloorIndex; cleared in OnLockNewFloorEnd.
	/// </summary>
	private bool isUseKey = false;
	private bool isStartEnd = false;
	/// <summary>
	/// Set by OnCloseBoxItem so SetShowFloorState stops hiding the next-floor buttons for the
	/// current floor; cleared after the new-level animation.
	/// </summary>
	private bool openBoxEnd = false;
	private bool openLastBox = false;
	private bool isFinBattle = false;
	/// <summary>
	/// Passed to the floor display after the new-level animation: Jump for a key jump, Finbattle
	/// after a battle or a closed box.
	/// </summary>
	private EDwarfNewFloorType floorType;

	public DwarfObjectState[] stateObj;

	public PageItemContainer pageItemContainer;
	
	private BagItem bagItem = new BagItem();
	/// <summary>
	/// The latest Get response; SetFloorIndex reads per-floor state from it, so it must hold a
	/// response before any floor is selected.
	/// </summary>
	private DwarfNP.Get.ResponseData resp;
	private DwarfNP.Open.ResponseData openCardData;
	private List<BagItem> floorBoxList = new List<BagItem>();
	private List<DwarfCardInfo> dwarfCardInfoList = new List<DwarfCardInfo>();

	/// <summary>
	/// Unity calls OnEnable before the first Start, so the first enable skips the refresh and Start
	/// does it; later re-enables refresh in OnEnable.
	/// </summary>
	void Start()
	{
		isStartEnd = true;
		DwarfManager.msInst.UpdateGetInfo();
	}

	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Open, OnOpen_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Start, OnStart_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Get, OnDwarfGet_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Jump, OnDwarfJump_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_GetFloorBox, OnOpenBoxFloor_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_FinBattle, OnDwarfFinbattle_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_UpdateGet, OnDwarfUpdate_Callback, this);

		// A missing dwarfAnimUI also skips the refresh at the end of this method.
		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}
		dwarfAnimUI.ShuffleEnd += OnShuffleEnd;
		dwarfAnimUI.OpenCardEnd += OnOpenCardEnd;
		dwarfAnimUI.ShuffleStart += OnShuffleStart;
		dwarfAnimUI.OpenAllCardEnd += OnOpenAllCardEnd;
		dwarfAnimUI.OpenNewLevelEnd += OnOpenNewLevelEnd;
		dwarfAnimUI.CloseAllCardEnd += OnCloseAllCardEnd;
		dwarfAnimUI.BoxItemMoveEnd += OnBoxItemMoveEnd;
		dwarfAnimUI.LockNewFloorEnd += OnLockNewFloorEnd;

		if (isStartEnd)
		{
			DwarfManager.msInst.UpdateGetInfo();
		}
	}

	void OnDisable()
	{
		// Listeners were added with this as owner, so they are removed by owner.
		Events.msInst.RemoveEventListener(this);

		if (null == dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}

		dwarfAnimUI.ShuffleEnd -= OnShuffleEnd;
		dwarfAnimUI.OpenCardEnd -= OnOpenCardEnd;
		dwarfAnimUI.ShuffleStart -= OnShuffleStart;
		dwarfAnimUI.OpenAllCardEnd -= OnOpenAllCardEnd;
		dwarfAnimUI.OpenNewLevelEnd -= OnOpenNewLevelEnd;
		dwarfAnimUI.CloseAllCardEnd -= OnCloseAllCardEnd;
		dwarfAnimUI.BoxItemMoveEnd -= OnBoxItemMoveEnd;
		dwarfAnimUI.LockNewFloorEnd -= OnLockNewFloorEnd;
	}

	/// <summary>
	/// Resets every flow flag and clears all animation state before asking for fresh data, so a
	/// refresh during any chain restarts from a clean state.
	/// </summary>
	private void OnDwarfUpdate_Callback(object msg) {
		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}
		isUseKey = false;
		openBoxEnd = false;
		openLastBox = false;
		isFinBattle = false;
		isCanOpenCard = true;
		isCanSelectFloor = true;
		floorType = EDwarfNewFloorType.Normal;
		SetOpenNewFloorObjActive(false);
		SetOpenLastFloorObjActive(false);
		dwarfAnimUI.ClearAll();
		dwarfAnimUI.ClearAllAnim();
		DwarfManager.msInst.RequestGet();
	}

	private void OnDwarfGet_Callback(object msg)
	{
		// The incoming message is a Get response; its branch depends on which chain asked for it.
		Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_CLOSE, null);
		resp = (DwarfNP.Get.ResponseData)msg;

		// After a finished battle, the previous floor is shown and the new-level animation starts
		// at once, with no open-all step.
		if(isFinBattle) {
			UpdateKeyNumber();
			SetCloseColliderObjActive(true);
			floorType = EDwarfNewFloorType.Finbattle;
			// Shows the floor below DwarfManager's Floor while the animation plays;
			// OnLockNewFloorEnd then moves the view to Floor. Example: Floor 6 shows floor 5
			// first.
			int tempCurMaxFloor = DwarfManager.msInst.Floor - 1;
			SetFloorIndex(tempCurMaxFloor);
			SetShowFloor(tempCurMaxFloor, EDwarfNewFloorType.Normal, tempCurMaxFloor);
			OpenNewLevel();

		}else if(isUseKey) {
			UpdateKeyNumber();
			SetCloseColliderObjActive(true);
			floorType = EDwarfNewFloorType.Jump;
			int tempCurMaxFloor = DwarfManager.msInst.Floor - 1;
			SetFloorIndex(tempCurMaxFloor);
			SetShowFloor(tempCurMaxFloor, EDwarfNewFloorType.Normal, tempCurMaxFloor);

			if(null == dwarfAnimUI) {
				Debug.LogError("dwarfAnimUI value null");
				return;
			}

			dwarfAnimUI.LerpOpenAllCard();

		}else {
			// A plain refresh: this path also ends the normal-path chain started in
			// OnLockNewFloorEnd.
			SetCloseColliderObjActive(false);
			isCanSelectFloor = true;
			SetShowFloor(DwarfManager.msInst.Floor);
			ShowLevelInfo(msg);
		}
	}

	private void OnDwarfFinbattle_Callback(object msg) {
		isFinBattle = true;
		isCanSelectFloor = false;
		DwarfManager.msInst.RequestGet();
	}

	/// <summary>
	/// Reached after OpenNewLevel's animation in the battle, jump and normal chains.
	/// </summary>
	private void OnOpenNewLevelEnd(object msg) {
		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}

		// After the last box is closed, the chain stops here: only the last-floor object stays
		// visible and the lock step does not run.
		if(openLastBox) {
			isUseKey = false;
			SetOpenNewFloorObjActive(false);
			SetOpenLastFloorObjActive(true);
			SetCloseColliderObjActive(false);
			DwarfManager.msInst.ClearBoxItemList();
			return;
		}

		dwarfAnimUI.LockNewFloor();
		// Uses the same Floor-1 view as OnDwarfGet_Callback for the battle and jump paths, so the
		// floor shown doesn't change until the lock step ends.
		int tempFloor = isFinBattle || isUseKey ? DwarfManager.msInst.Floor - 1 : DwarfManager.msInst.Floor;
		SetShowFloor(tempFloor, floorType);
		SetShowFloorState(tempFloor);
		UpdateScrollFloor(tempFloor);
		openBoxEnd = false;
	}

	private void OnLockNewFloorEnd(object msg) {
		isCanSelectFloor = true;
		if(isFinBattle) {
			isFinBattle = false;
			UpdateScrollFloor(DwarfManager.msInst.Floor);
			SetFloorIndex(DwarfManager.msInst.Floor);
			SetShowFloor(DwarfManager.msInst.Floor);
		}else if(isUseKey) {
			isUseKey = false;
			UpdateScrollFloor(DwarfManager.msInst.Floor);
			SetFloorIndex(DwarfManager.msInst.Floor);
			SetShowFloor(DwarfManager.msInst.Floor);
		}else {
			// On the normal path the view is rebuilt from a new Get response, which takes the
			// plain branch of OnDwarfGet_Callback.
			DwarfManager.msInst.RequestGet();
		}
		SetCloseColliderObjActive(false);
	}

	private void OpenNewLevel() {
		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfShuffle value null");
			return;
		}
		// The flag is true only on the normal path (no battle, no key) when DwarfManager reports
		// the last floor.
		dwarfAnimUI.OpenNewLevel(!isFinBattle && !isUseKey && DwarfManager.msInst.IsLastFloor);
	}

	private void SetShowFloor(int _floor, EDwarfNewFloorType _type = EDwarfNewFloorType.Normal, int _curMaxFloor = -1) {
		if(null == dwarfFloorUI) {
			Debug.LogError("dwarfFloorUI value null");
			return;
		}
		dwarfFloorUI.SetShowFloor(_floor, _type, _curMaxFloor);
	}

	private void UpdateScrollFloor(int _floor) {
		if(!dwarfFloorUI) {
			Debug.LogError("dwarfFloorUI value null");
			return;
		}
		dwarfFloorUI.SetScrollFloor(_floor);
	}

	/// <summary>
	/// Rebuilds the shared floorBoxList from DwarfManager's box items on every read, so a list a
	/// caller got earlier is cleared and refilled by the next read. Returns null when there are no
	/// box items.
	/// </summary>
	private List<BagItem> FloorBoxList {
		get {
			if(null == floorBoxList) {
				Debug.LogError("floorBoxList value null");
				return null;
			}

			if(!DwarfManager.msInst.IsExistBoxItem) {
				return null;
			}

			floorBoxList.Clear();
			for(int i = 0; i < DwarfManager.msInst.BoxItemList.Count; i++) {
				BagItem tempItem = new BagItem();
				tempItem.id = (uint)DwarfManager.msInst.BoxItemList[i].id;
				tempItem.num = DwarfManager.msInst.BoxItemList[i].num;
				tempItem.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)tempItem.id];
				floorBoxList.Add(tempItem);
			}
			return floorBoxList;
		}
	}
	

	/// <summary>
	/// Start chain: RequestStart, then OnStart_Callback, close-all animation, OnCloseAllCardEnd,
	/// Shuffle, then OnShuffleEnd re-enables input and redraws the current floor.
	/// </summary>
	private void OnStart()
	{
		isCanSelectFloor = false;
		SetCloseColliderObjActive(true);
		SetStartButtonObjActive(false);
		DwarfManager.msInst.RequestStart();
	}
	
	private void OnStart_Callback(object msg)
	{
		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}
		dwarfAnimUI.ClearAll();
		dwarfAnimUI.LerpCloseAllCard();
	}

	private void OnCloseAllCardEnd(object msg) {
		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}
		dwarfAnimUI.Shuffle();
	}

	private void OnShuffleStart(object msg) {
		SetCardListObjActive(false);
	}

	/// <summary>
	/// End of the start chain: the card list, hidden at shuffle start, is shown again and the floor
	/// is rebuilt from the last Get data.
	/// </summary>
	private void OnShuffleEnd(object msg) {
		isCanSelectFloor = true;
		SetCardListObjActive(true);
		SetCloseColliderObjActive(false);
		SetFloorIndex(DwarfManager.msInst.Floor);
	}

	/// <summary>
	/// Needs at least one key and an OK in the confirm dialog. Input is blocked only after the OK,
	/// so cancelling leaves the floor selectable.
	/// </summary>
	private void OnDwarfJump()
	{
		if(!isCanSelectFloor) {
			return;
		}

		if(DwarfManager.msInst.Key <= 0) {
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100157);
			return;
		}

		UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL, Utility.getMsgContentFromId(100158), delegate(AlertReturnType retn)
			{
				if (retn == AlertReturnType.OK) 
				{
					isCanSelectFloor = false;
					DwarfManager.msInst.RequestJump();
				}
				return;
			}
		);
	}

	/// <summary>
	/// The jump itself only sets the flag. The screen update happens in the isUseKey branch of the
	/// Get response this requests.
	/// </summary>
	private void OnDwarfJump_Callback(object msg)
	{
		isUseKey = true;
		DwarfManager.msInst.RequestGet();
	}
	
	private void OnOpenAllCardEnd(object msg) {
		OpenNewLevel();
	}

	/// <summary>
	/// _index is the card slot; DwarfManager.OpenIndex is read back in OnOpen_Callback to find the
	/// same slot.
	/// </summary>
	public void UpdateOpenCard(int _index) {
		if(!isCanOpenCard) {
			return;
		}
		isCanOpenCard = false;
		DwarfManager.msInst.RequestOpen(_index);
	}

	private void OnOpen_Callback(object msg)
	{
		openCardData = (DwarfNP.Open.ResponseData)msg;

		if(null == dwarfCardInfoList) {
			Debug.LogError("dwarfCardInfoList value null");
			return;
		}

		if(null == openCardData) {
			Debug.LogError("tempResp value null");
			return;
		}

		// The opened card is classed by the first non-empty field, in the order battle, box, e,
		// key. If none is set, the slot keeps its old type and id but is still marked used.
		if(openCardData.battle > 0) {
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].type = EDwarfType.Battle;
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].id = openCardData.battle;
		}else if(null != openCardData.box) {
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].type = EDwarfType.Box;
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].id = openCardData.box.id;
		}else if(openCardData.e > 0) {
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].type = EDwarfType.E;
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].id = openCardData.e;
		}else if(openCardData.key > 0) {
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].type = EDwarfType.Key;
			dwarfCardInfoList[DwarfManager.msInst.OpenIndex].id = openCardData.key;
		}
		dwarfCardInfoList[DwarfManager.msInst.OpenIndex].cardState = EDwarfCardState.UseCard;
		pageItemContainer.SetData(dwarfCardInfoList.ToArray());

		if(null == dwarfAnimUI) {
			Debug.LogError("dwarfShuffle value null");
			return;
		}
		// The result popup waits for this flip animation; it is shown from OnOpenCardEnd.
		dwarfAnimUI.LerpOpenCard(DwarfManager.msInst.OpenIndex);
	}

	private void OnOpenCardEnd(object msg) {
		isCanOpenCard = true;
		UpdateOpenCard();
	}

	/// <summary>
	/// Shows the popup for the card that was just opened. A battle card also switches the state
	/// objects to Battle, and a key card refreshes the key label. An e card shows a text only if
	/// DwarfBuffs has a config for its id.
	/// </summary>
	private void UpdateOpenCard() {
		if(openCardData.battle > 0) {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300113));
			SetDwarfState(EDwarfFloorType.Battle);

		}else if(null != openCardData.box) {
			bagItem.id = (uint)openCardData.box.id;
			bagItem.num = openCardData.box.num;
			bagItem.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)bagItem.id];
			UiTransmit.msInst.GetAlertUi().ShowIcon(bagItem, EIconShowType.Detail);

		}else if(openCardData.e > 0) {
			if(ConfigMgr.Instance.DwarfBuffs.configs.ContainsKey(openCardData.e)) {
				UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, ConfigMgr.Instance.DwarfBuffs.configs[openCardData.e].desc);
			}

		}else if(openCardData.key > 0) {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100135));
			UpdateKeyNumber();
		}
	}

	/// <summary>
	/// Box chain: RequestGetFloorBox, then the callback plays the box-open animation with
	/// FloorBoxList; OnBoxItemMoveEnd then re-enables input.
	/// </summary>
	private void OnOpenBoxFloor() {
		isCanSelectFloor = false;
		SetCloseColliderObjActive(true);
		DwarfManager.msInst.RequestGetFloorBox();
	}

	private void OnOpenBoxFloor_Callback(object msg) {
		SetDwarfState(EDwarfFloorType.BoxEnd);
		ShowOpenBoxFloor();
	}

	private void ShowOpenBoxFloor() {
		if(!dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}
		dwarfAnimUI.OpenBoxFloor(FloorBoxList, DwarfManager.msInst.IsLastFloor);
	}

	private void OnBoxItemMoveEnd(object msg) {
		isCanSelectFloor = true;
		SetCloseColliderObjActive(false);
	}
	
	/// <summary>
	/// Sets up the flags read after the close animation: openLastBox ends the chain on the last
	/// floor, and floorType Finbattle styles the next floor display. Box items are cleared first,
	/// so later FloorBoxList reads return null.
	/// </summary>
	private void OnCloseBoxItem() {
		if(!dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}
		openBoxEnd = true;
		SetCloseColliderObjActive(true);
		openLastBox = DwarfManager.msInst.IsLastFloor;
		floorType = EDwarfNewFloorType.Finbattle;
		DwarfManager.msInst.ClearBoxItemList();
		dwarfAnimUI.CloseBoxItem(!isFinBattle && DwarfManager.msInst.IsLastFloor);
	}

	private void ShowLevelInfo(object msg) {
		DwarfNP.Get.ResponseData tempResp = (DwarfNP.Get.ResponseData)msg;
		if(null == tempResp) {
			Debug.LogError("tempResp value null");
			return;
		}

		UpdateKeyNumber();
		UpdateScrollFloor(DwarfManager.msInst.Floor);
		SetFloorIndex(DwarfManager.msInst.Floor);
	}

	/// <summary>
	/// Ignored while a chain is running. Otherwise it redraws the floor label, the cards and the
	/// next-floor buttons for the tapped floor.
	/// </summary>
	public void SelectFloorIndex(int _floor) {
		if(!isCanSelectFloor) {
			return;
		}
		SetShowFloor(_floor);
		SetFloorIndex(_floor);
		SetShowFloorState(_floor);
	}

	/// <summary>
	/// Floors are 1-based and resp.floors is 0-based, so floor 1 reads resp.floors[0]. Floors
	/// outside 1..resp.floors.Length are logged and skipped, with animations already cleared.
	/// </summary>
	private void SetFloorIndex(int _floor) {
		if(!dwarfAnimUI) {
			Debug.LogError("dwarfAnimUI value null");
			return;
		}

		dwarfAnimUI.ClearAllAnim();

		int tempIndex = _floor - 1;
		if(tempIndex < 0 || tempIndex >= resp.floors.Length) {
			Debug.LogError("tempFloor value error");
			return;
		}

		DwarfNP.Get.Floors tempResp = resp.floors[tempIndex];
		// State 0: a box floor shows its box; otherwise a preview built from DwarfManager's random
		// cards is shown. Only in this state is the start button visible.
		if(0 == tempResp.state) {
			if(tempResp.isbox > 0) {
				SetDwarfState(EDwarfFloorType.Box);
				dwarfAnimUI.ShowBoxFloor(DwarfManager.msInst.IsLastFloor);
			}else {
				SetCardInfo(0);
				SetDwarfState(EDwarfFloorType.Card);
			}
			SetJumpObjActive(true);
			SetStartButtonObjActive(true);
			SetOpenNewFloorObjActive(false);
			SetOpenLastFloorObjActive(false);
			SetCardListObjActive(true);
			dwarfAnimUI.OpenAllCard();

		}else if(1 == tempResp.state) {
			SetCardInfo(1, tempResp.cards, tempResp.map);
			SetDwarfState(EDwarfFloorType.Card);
			SetCardListObjActive(true);
			SetJumpObjActive(true);
			SetStartButtonObjActive(false);
			SetOpenNewFloorObjActive(false);
			SetOpenLastFloorObjActive(false);
			dwarfAnimUI.OpenAllUseCard();

		}else if(2 == tempResp.state) {
			SetJumpObjActive(false);
			SetOpenNewFloorObjActive(false);
			SetOpenLastFloorObjActive(false);
			SetStartButtonObjActive(false);
			SetDwarfState(EDwarfFloorType.Battle);

		}else if(3 == tempResp.state) {
			if(tempResp.isbox > 0) {
				if(_floor == DwarfManager.msInst.Floor && DwarfManager.msInst.IsExistBoxItem) {
					dwarfAnimUI.ShowBoxItem(FloorBoxList, false);
				}else {
					dwarfAnimUI.ResetBoxItem();
					SetOpenLastFloorObjActive(DwarfManager.msInst.IsLastFloor);
				}
				SetDwarfState(EDwarfFloorType.BoxEnd);
				// The flag is true for floors 20 and above; it matches the rule in
				// SetShowFloorState.
				dwarfAnimUI.ShowOpenBoxFloor(_floor >= 20);

			}else {
				dwarfAnimUI.ResetAnim();
				SetDwarfState(EDwarfFloorType.Card);
				SetCardInfo(2, tempResp.cards, tempResp.map);
			}
			SetJumpObjActive(false);
			SetStartButtonObjActive(false);

			// In the key-jump path, OnDwarfGet_Callback starts the animated open-all, so the
			// instant one is skipped here.
			if(!isUseKey) {
				dwarfAnimUI.OpenAllCard();
			}
		}
	}
	
	/// <summary>
	/// _type 0 builds slots from DwarfManager's random cards. Types 1 and 2 need _cards and _map of
	/// matching use; map idx is 1-based into _cards.
	/// </summary>
	private void SetCardInfo(int _type, DwarfNP.Get.Cards[] _cards = null, DwarfNP.Get.Map[] _map = null) {
		dwarfCardInfoList.Clear();

		if(0 == _type) {
			for(int i = 0; i < DwarfManager.msInst.RandomCardList.Count; i++) {
				DwarfNP.Get.Cards tempCard = DwarfManager.msInst.RandomCardList[i];
				DwarfCardInfo dwarfCardInfo = new DwarfCardInfo();
				dwarfCardInfo.id = GetCardID(tempCard);
				dwarfCardInfo.cardState = EDwarfCardState.OpenCard;
				dwarfCardInfo.type = GetType(tempCard);
				dwarfCardInfoList.Add(dwarfCardInfo);
			}
		}else if(1 == _type){
			for(int i = 0; i < _map.Length; i++) {
				DwarfCardInfo dwarfCardInfo = new DwarfCardInfo();
				// A slot with idx 0 or not opened shows its own position's card face down.
				if(0 == _map[i].idx || 0 == _map[i].opened) {
					dwarfCardInfo.id = GetCardID(_cards[i]);
					dwarfCardInfo.cardState = EDwarfCardState.CloseCard;
				}else {
					dwarfAnimUI.AddCardIndex(i);
					// Example: map[2] = {idx 4, opened 1} shows _cards[3] face up in slot 2 and
					// registers slot 2 with the animation.
					dwarfCardInfo.id = GetCardID(_cards[_map[i].idx - 1]);
					dwarfCardInfo.type = GetType(_cards[_map[i].idx - 1]);
					dwarfCardInfo.cardState = EDwarfCardState.UseCard;
				}
				dwarfCardInfoList.Add(dwarfCardInfo);
			}
		}else if(2 == _type) {
			for(int i = 0; i < _map.Length; i++) {
				DwarfCardInfo dwarfCardInfo = new DwarfCardInfo();
				dwarfCardInfo.id = GetCardID(_cards[_map[i].idx - 1]);
				// For an ended floor every slot shows its mapped card; opened slots are marked
				// used, the rest get the Battle card state.
				dwarfCardInfo.cardState = _map[i].opened == 1 ? EDwarfCardState.UseCard : EDwarfCardState.Battle;
				dwarfCardInfo.type = GetType(_cards[_map[i].idx - 1]);
				dwarfCardInfoList.Add(dwarfCardInfo);
			}
		}
		pageItemContainer.SetData(dwarfCardInfoList.ToArray());
	}

	private void UpdateKeyNumber() {
		if(!keyNumberLabel) {
			Debug.LogError("keyNumberLabel value null");
			return;
		}
		// Shows keys against a fixed 3, for example Key 2 gives "2/3".
		keyNumberLabel.text = DwarfManager.msInst.Key + "/" + 3;
	}

	/// <summary>
	/// For an ended floor, this shows the next-floor object below floor 20 and the last-floor
	/// object from floor 20 up. On the current floor both stay hidden while box items are still
	/// pending and the box hasn't been closed.
	/// </summary>
	private void SetShowFloorState(int _floor) {
		if(DwarfManager.msInst.GetFloorState(_floor - 1) == EDwarfFloorState.End) {
			if(_floor == DwarfManager.msInst.Floor && !openBoxEnd && DwarfManager.msInst.IsExistBoxItem) {
				SetOpenNewFloorObjActive(false);
				SetOpenLastFloorObjActive(false);
				return;
			}

			bool tempIslastFloor = _floor >= 20;
			SetOpenNewFloorObjActive(!tempIslastFloor);
			SetOpenLastFloorObjActive(tempIslastFloor);
		}else {
			SetOpenNewFloorObjActive(false);
			SetOpenLastFloorObjActive(false);
		}
	}

	/// <summary>
	/// Each state object receives the same state value.
	/// </summary>
	private void SetDwarfState(EDwarfFloorType _state) {
		if(null == stateObj) {
			Debug.LogError("stateObj value null");
			return;
		}

		for(int i = 0; i < stateObj.Length; i++) {
			stateObj[i].SetActive(_state);
		}
	}

	private void SetOpenNewFloorObjActive(bool _value) {
		if(!openNewFloorObj) {
			Debug.LogError("openNewFloorObj value null");
			return;
		}
		openNewFloorObj.SetActive(_value);
	}

	private void SetOpenLastFloorObjActive(bool _value) {
		if(!openLastFloorObj) {
			Debug.LogError("openLastFloorObj value null");
			return;
		}
		openLastFloorObj.SetActive(_value);
	}

	private void SetStartButtonObjActive(bool _value) {
		if(null == startButtonObj) {
			Debug.LogError("startButtonObj value null");
			return;
		}
		startButtonObj.SetActive(_value);
	}

	private void SetJumpObjActive(bool _value) {
		if(null == jumpButtonObj) {
			Debug.LogError("jumpButtonObj value null");
			return;
		}
		jumpButtonObj.SetActive(_value);
	}

	private void SetCardListObjActive(bool _isActive) {
		if(null == cardListObj) {
			Debug.LogError("cardListObj value null");
			return;
		}
		cardListObj.SetActive(_isActive);
	}

	private void SetCloseColliderObjActive(bool _isActive) {
		if(null == closeColliderObj) {
			Debug.LogError("closeColliderObj value null");
			return;
		}
		closeColliderObj.SetActive(_isActive);
	}

	/// <summary>
	/// The same priority as GetType (battle, e, key, then box) keeps id and type in step. The box
	/// is read only when the other three are not positive.
	/// </summary>
	private int GetCardID(DwarfNP.Get.Cards _cards) {
		if(_cards.battle > 0) {
			return _cards.battle;
		}

		if(_cards.e > 0) {
			return _cards.e;
		}

		if(_cards.key > 0) {
			return _cards.key;
		}

		return _cards.box.id;
	}

	private EDwarfType GetType(DwarfNP.Get.Cards _cards) {
		if(_cards.battle > 0) {
			return EDwarfType.Battle;
		}

		if(_cards.e > 0) {
			return EDwarfType.E;
		}

		if(_cards.key > 0) {
			return EDwarfType.Key;
		}

		return EDwarfType.Box;
	}
}
