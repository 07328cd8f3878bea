/*
 * Shows a popup listing held consumables of one use type and the total value they grant.
 * Confirming asks BagManager to use the first stack still held. Each GE_BAG_USE reply then
 * triggers the next remaining stack, until none are left. At that point the popup shows a summary
 * message, calls the callback with OK and closes. The panel grows for lists longer than four
 * items.
 */
using UnityEngine;

public class UseItemAlertUi : MonoBehaviour {
	public tk2dUIItem closeBtn;
	public tk2dUIItem confirmBtn;
	public tk2dUIItem cancelBtn;
	public delegate void AlertCallback(AlertReturnType retn);	//弹出框返回侦听
	public ItemContainer itemContainer;
	public tk2dUILabel descObj;
	public AlertCallback mCallback;
	public tk2dSlicedSprite backObj;
	public tk2dSlicedSprite itemsBackObj;
	public tk2dSlicedSprite itemsBackObj2;
	public GameObject btnsObj;
	public BoxCollider backBox;
	
	private BagItem[] mItems;
	private int allExp;
	
	/// <summary>
	/// These hold the panel's original sizes and button position. OnEnable captures them once, with
	/// Vector3.zero meaning "not yet captured", so every resize starts from the original layout.
	/// </summary>
	private Vector3 itemsBackVecOld = Vector3.zero;
	private Vector3 itemsBackVecOld2 = Vector3.zero;
	private Vector3 backVecOld = Vector3.zero;
	private Vector3 vectorOld = Vector3.zero;
	private BagLibrary lib = new BagLibrary();
	void Start () {
		closeBtn.OnClick += closeBtnClick;
		confirmBtn.OnClick += confirmBtnClick;
		cancelBtn.OnClick += cancelBtnClick;
	}
	
	void OnEnable() {
		if(backVecOld == Vector3.zero)
		{
			backVecOld = backObj.dimensions;
			itemsBackVecOld = itemsBackObj.dimensions;
			itemsBackVecOld2 = itemsBackObj2.dimensions;
			vectorOld = btnsObj.transform.localPosition;
		}
		// Added on each enable and removed in OnDisable, so use replies are handled only while the
		// popup is visible.
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_USE, UseItemRes, this);	
	}

	void OnDisable() {
		Events.msInst.RemoveEventListener(this);	
	}
	
	/// <summary>
	/// Only one use request is in flight at a time, because it returns right after requesting the
	/// next stack that still has a count. Once every stack is used up, the summary joins allExp
	/// with the name of the item config keyed by the first item's usevalue[0].
	/// </summary>
	private void UseItemRes(object obj) {
		foreach(BagItem item in mItems)
		{
			BagItem itemTmp = BagManager.msInst.GetItemById(item.id);
			if(itemTmp != null && itemTmp.num != 0)
			{
				BagManager.msInst.RequestUse(itemTmp.id, 0, itemTmp.num, true);
				return;
			}
		}
		Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(300056,allExp+ConfigMgr.Instance.ItemItem.configs[mItems[0].ItemConfig.usevalue[0]].name));
		if(mCallback != null)
			mCallback(AlertReturnType.OK);
		closeBtnClick();
		return;
	}
	
	private void closeBtnClick() {
		gameObject.SetActive(false);
		// The callback is cleared so a later Show cannot fire a stale one.
		mCallback = null;
	}
	
	private void confirmBtnClick() {
		foreach(BagItem item in mItems)
		{
			BagItem itemTmp = BagManager.msInst.GetItemById(item.id);
			if(itemTmp != null && itemTmp.num != 0)
			{
				BagManager.msInst.RequestUse(itemTmp.id, 0, itemTmp.num, false);
				return;
			}
		}
	}
	
	private void cancelBtnClick() {
		if(mCallback != null)
			mCallback(AlertReturnType.CANCEL);
		closeBtnClick();
	}

	/// <summary>
	/// The callback is reset to null, so a caller must assign mCallback after Show. allExp sums
	/// usevalue[1] times count. For example, 3 items worth 100 each plus 2 worth 500 each gives
	/// 1300.
	/// </summary>
	public void Show(BagItem[] items, int stringdefine) {
		mItems = items;
		mCallback = null;
		gameObject.SetActive(true);
		itemContainer.SetData(mItems);
		allExp = 0;
		foreach(BagItem item in mItems)
		{
			allExp += item.ItemConfig.usevalue[1] * item.num;
		}
		descObj.text = "" + Utility.GetFormatString(stringdefine, "[-][FBC912]" + allExp + "[-]") + "";
		if(mItems.Length <= 4)
		{
			backObj.dimensions = backVecOld;
			itemsBackObj.dimensions = itemsBackVecOld;
			itemsBackObj2.dimensions = itemsBackVecOld2;
			btnsObj.transform.localPosition = vectorOld;
			backBox.size = backObj.dimensions;
			backBox.center = backObj.transform.position - new Vector3(0,backObj.dimensions.y/2,0);
		}
		else
		{
			// Each extra row of two beyond four items adds 70 units. 5 items add 70, and 7 items
			// add ceil(1.5) × 70 = 140. The buttons move down by the same amount, and the collider
			// is resized to match.
			float su = Mathf.CeilToInt((mItems.Length-4) / 2.0f) * 70;
			backObj.dimensions = backVecOld + new Vector3(0,su,0);
			itemsBackObj.dimensions = itemsBackVecOld + new Vector3(0,su,0);
			itemsBackObj2.dimensions = itemsBackVecOld2 + new Vector3(0,su,0);
			btnsObj.transform.localPosition = vectorOld - new Vector3(0,su,0);
			backBox.size = backObj.dimensions;
			backBox.center = backObj.transform.position - new Vector3(0,backObj.dimensions.y/2,0);
		}
	}
	
	public void Show(EUseItemType useItemType)
	{
		// The library is emptied before it is filled and again after Show, so it does not keep bag
		// items between calls.
		lib.CleanAll();
		foreach(ItemItemConfig cfg in ConfigMgr.Instance.ItemItem.configs.Values)
		{
			// Only configs with at least two usevalue entries qualify, because Show reads
			// usevalue[1].
			if(cfg.usevalue != null && cfg.usevalue.Length > 1 && cfg.usevalue[0] == (int)useItemType)
			{
				BagItem tItem = BagManager.msInst.GetItemById((uint)cfg.id);
				if(tItem != null && tItem.num > 0)
				{
					lib.AddItem(tItem);
				}
			}
		}
		
		if(lib.GetItemCount() == 0)
		{
			if(useItemType == EUseItemType.HeroExp)
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100036);
			}
			else
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100035);
			}
			return;
		}
		
		lib.SortPropNormal();
		// Only HeroExp and Money open the popup. Any other type with matching items returns
		// without showing anything.
		if(useItemType == EUseItemType.HeroExp)
		{
			Show(lib.BagItems.ToArray(), 300119);
		}
		else if(useItemType == EUseItemType.Money)
		{
			Show(lib.BagItems.ToArray(), 300126);
		}
		
		lib.CleanAll();
	}
}
