/*
 * Keeps the equipment state for one card and sends strengthen, evolution and lock requests to the
 * server, turning each reply into game events. Every request shows loading and registers a reply
 * listener on `Network.msInst`. Every reply hides loading, removes that listener, and on errno 0
 * dispatches an alert and item-change events; otherwise it dispatches a `ManagerError`. The
 * strengthen reply raises the level of the item last passed to `ShowEquipUi`, so that item must be
 * set first. Slot changes all end in `SetSlotEquipList`, which rebuilds a six-slot library and
 * records the card id and items used by later refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other code reaches the manager through this static field.
	/// </summary>
	public static EquipManager msInst = null;
	/// <summary>
	/// Stored by RequestLock and read by ReqLockCallback to pick the alert, so a second RequestLock
	/// before the reply overwrites it.
	/// </summary>
	bool mIsLock = false;

	// equip libray for status
	EquipLibrary mEquipItemLibrary = new EquipLibrary();
	// equip slot item libray
	SlotEquipItemLibrary mSlotEquipItemLibrary = new SlotEquipItemLibrary();
	
	/// <summary>
	/// Set only by ShowEquipUi; ReqStrengthenCallback dereferences it, so a strengthen reply
	/// arriving while it is null throws.
	/// </summary>
	EquipItem mCurEquipItem = null;
	/// <summary>
	/// Card id and item array from the last SetSlotEquipList; UpdateAllEquip and SlotEquip reuse
	/// the id, and OneKeyEquip compares against the array.
	/// </summary>
	uint mCardId = 0;
	BagEquipItem[] curItems;
	
	void Awake ()
	{
		msInst = this;
		// Network.msInst must already exist when Awake runs.
		RegisterResendRule();
	}

	void RegisterResendRule()
	{
		Network.msInst.ReqQueue.AddResendApi("equip.lock");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("equip.strength");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("equip.evolution");
	}
	
	public void ClearAll()
	{
		mEquipItemLibrary.ClearAll();
		mSlotEquipItemLibrary.ClearAll();
		mCardId = 0;
	}
	
	public EquipLibrary EquipItemLibray
	{
		get { return mEquipItemLibrary; }
	}
	
	public SlotEquipItemLibrary SlotEquipItemLibrary
	{
		get { return mSlotEquipItemLibrary; }
	}
	
	#region 强化
	public void RequestStrengthen(uint gid)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		// Removing any earlier listener before adding keeps a single callback for this API on this
		// object.
		Network.msInst.RemoveMsgListener(this, "equip.strength");
		Network.msInst.AddMsgListener("equip.strength", typeof(EquipNP.strengthen.Response), ReqStrengthenCallback, this);
		EquipNP.strengthen.Request req = new EquipNP.strengthen.Request(gid);
		Network.msInst.SendMsg(req);
	}
	
	private void ReqStrengthenCallback(object msg)
	{
		// Loading is hidden and the listener removed before the null check, so a null reply still
		// ends the wait.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "equip.strength");
		EquipNP.strengthen.Response resMsg = (EquipNP.strengthen.Response)msg;
		if (resMsg != null)
		{
			if (resMsg.errno == 0)
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100011);
				
				// The level is raised locally from the success reply rather than read back from
				// the bag.
				curEquipItem.bagItem.level++;
				
				MissionManager.msInst.UpdateMissionNum(EMissionCondition.EquipLevelup, 1, int.MaxValue);
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_ITEM_CHANGE, null);//装备强化不增加经验，不检测升级
				Events.msInst.DispatchEvent(enumGameEvent.GE_Equip_Strength, null);//发送强化成功的消息
			}
			else
			{
				// The error code and API name travel together so the error event's handler can
				// tell which request failed.
				ManagerError errorInfo = new ManagerError();
				errorInfo.ErrorCode = resMsg.errno;
				errorInfo.ProtocolApi = "equip.strength";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorInfo);
				Utility.Log("强化失败");
			}
		}
	}
	#endregion
	
	#region 进化
	public void RequestEvolution(uint gid, uint sameequip)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.RemoveMsgListener(this, "equip.evolution");
		Network.msInst.AddMsgListener("equip.evolution", typeof(EquipNP.evolution.Response), ReqEvolutionCallback, this);
		EquipNP.evolution.Request req = new EquipNP.evolution.Request(gid, sameequip);
		Network.msInst.SendMsg(req);
	}
	
	private void ReqEvolutionCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "equip.evolution");
		EquipNP.evolution.Response resMsg = (EquipNP.evolution.Response)msg;
		if (resMsg != null)
		{
			if (resMsg.errno == 0)
			{
				// Unlike strengthen, nothing is changed locally; refreshing is left to the
				// item-change event's listeners.
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100010);
				Events.msInst.DispatchEvent(enumGameEvent.GE_ITEM_CHANGE, null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Equip_Evolution, null);
			}
			else
			{
				ManagerError errorInfo = new ManagerError();
				errorInfo.ErrorCode = resMsg.errno;
				errorInfo.ProtocolApi = "equip.evolution";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorInfo);
				Utility.Log("淬炼失败");
			}
		}
	}
	#endregion
	
	#region 加锁
	public void RequestLock(uint gid, bool isLock)
	{
		mIsLock = isLock;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		// Unlike the other requests, no earlier listener is removed before adding.
		Network.msInst.AddMsgListener("equip.lock", typeof(EquipNP.Lock.Response), ReqLockCallback, this);	
		
		// The request carries the negation of isLock.
		EquipNP.Lock.Request req = new EquipNP.Lock.Request(gid, !mIsLock);
		Network.msInst.SendMsg(req);
	}
	
	private void ReqLockCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "equip.lock");
		EquipNP.Lock.Response resMsg = (EquipNP.Lock.Response)msg;
		if (resMsg != null)
		{
			if (resMsg.errno == 0)
			{
				// The alert is chosen from the flag saved at request time, not from the reply.
				if (mIsLock)
				{
					Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100013);
				}
				else
				{
					Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100012);
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_ITEM_CHANGE, null);
			}
			else
			{
                ManagerError errorInfo = new ManagerError();
				errorInfo.ErrorCode = resMsg.errno;
				errorInfo.ProtocolApi = "equip.lock";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errorInfo);
				Utility.Log("锁定失败");
			}
		}
	}

	#endregion

	#region equip
	public void ShowEquipDetailInfoUi(BagEquipItem bagItem)
	{
		// show equip detail info
		//查看详细信息
		EquipItem detailInfoItem = null;

		// A fresh wrapper each time, so it is never the same object as a slot item.
		detailInfoItem = new EquipItem();
		detailInfoItem.bagItem = bagItem;
		detailInfoItem.showType = EquipItem.EquipShowType.DetailInfo;
		ShowEquipUi(detailInfoItem);
	}

	public void ShowEquipUi(EquipItem item)
	{
		// Stored before dispatching so handlers of both events can read it through curEquipItem.
		mCurEquipItem = item;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Show_Equip, true);
		Events.msInst.DispatchEvent(enumGameEvent.GE_Equip_Select, null);
	}
	
	public EquipItem curEquipItem 
	{
		get { return mCurEquipItem; }
	}
	
	public void UpdateCurEquip()
	{
		// Items with gid 0 are skipped; otherwise bagItem is reloaded from the bag and left null,
		// with a logged error, if the gid is no longer there.
		if (curEquipItem != null && curEquipItem.gid != 0)
		{
			// refresh equipitem cache data
			curEquipItem.bagItem = (BagEquipItem)BagManager.msInst.EquipLibrary.GetItemByGid(curEquipItem.gid);
			if (curEquipItem.bagItem == null)
				Utility.LogError("BagManager.msInst.EquipLibray.GetItemByGid getItem Error gid=" + curEquipItem.gid);
		}
	}
	
	// refresh show
	public void UpdateAllEquip()
	{
		List<BagEquipItem> itemList = new List<BagEquipItem>();
		// One entry per slot in order, null for empty slots, so slot positions survive the
		// refresh.
		foreach (SlotEquipItem item in mSlotEquipItemLibrary.mSlotEquipList)
			if (item.equipItem != null)
				itemList.Add((BagEquipItem)BagManager.msInst.EquipLibrary.GetItemByGid(item.equipItem.gid));
			else
				itemList.Add(null);
		SetSlotEquipList(mCardId, itemList.ToArray());
	}
	
	public void SetSlotEquipList(uint cardId, BagEquipItem[] items)
	{
		mCardId = cardId;
		curItems = items;
		
		SetSlotEquipList(mSlotEquipItemLibrary, cardId, items);

		Events.msInst.DispatchEvent(enumGameEvent.GE_Equip_Slot, null);
	}

	void SetSlotEquipList(SlotEquipItemLibrary lib, uint cardId, BagEquipItem[] items)
	{
		lib.ClearAll();
		// Always six slots: with a three-item array, slots 0 to 2 take the non-null items and 3 to
		// 5 stay empty; a null array gives six empty slots.
		for (int i = 0; i < 6; ++i)
		{
			SlotEquipItem slotItem = new SlotEquipItem();
			if (items != null && i < items.Length && items[i] != null)
			{
				slotItem.equipItem = items[i];
			}
			lib.AddItem(slotItem);
		}
	}
	
	public EquipAddAttri GetEquipAddAttri(uint cardId, BagEquipItem[] items)
	{
		EquipAddAttri equipAddAttri = new EquipAddAttri();
		// A throwaway library keeps the live slots, mCardId and curItems unchanged, and no slot
		// event is sent.
		SlotEquipItemLibrary lib = new SlotEquipItemLibrary();
		
		SetSlotEquipList(lib, cardId, items);
		
		lib.GetEquipAddAttri(equipAddAttri);
		
		return equipAddAttri;
	}
	
	public void RequestDel(uint gid)
	{
		List<BagEquipItem> list = new List<BagEquipItem>();
		// An empty list becomes six empty slots in SetSlotEquipList.
		SlotEquip(list);
	}
	
	public void SelectEquip(BagEquipItem item1, RunePosition pos)
	{
		List<BagEquipItem> list = new List<BagEquipItem>();
		SlotEquip(list);
	}
	
	public void OneKeyUnloadEquip()
	{
		List<BagEquipItem> list = new List<BagEquipItem>();
		// Six nulls give the same six empty slots as an empty list, but are explicit per position.
		for (int i = 0; i < 6; ++i)
			list.Add(null);		
		SlotEquip(list);
	}
	
	public void OneKeyEquip()
	{
		List<BagEquipItem> list = new List<BagEquipItem>();
		// test whether update
		bool update = false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != (curItems != null && i < curItems.Length ? curItems[i] : null))
			{
				update = true;
				break;
			}
		if (!update)
		{
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100058);
			return;
		}
		
		SlotEquip(list);
	}
	
	// a list of BagEquipItem
	void SlotEquip(List<BagEquipItem> list)
	{
		// Applies to mCardId, so the card must have been set by an earlier SetSlotEquipList.
		SetSlotEquipList(mCardId, list.ToArray());
	}
	
	#endregion

}
