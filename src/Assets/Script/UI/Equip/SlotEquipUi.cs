/*
 * Keeps the equipment slot panel in sync. While enabled it listens for equip, level-up,
 * item-change and bag events. Each event re-sends the last array given to Show into the container,
 * so the slot states are worked out again from current data.
 */
using UnityEngine;

// 对装备栏的管理（包括绘画初始化和更新）
public class SlotEquipUi : MonoBehaviour
{
	public ItemContainer slotItemContainer;	
	SlotEquipItem[] mEquipItems;
	
	
	void OnEnable()
	{
		//监听装备改变事件
		Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Slot, UpdateEquipSlot, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, UpdateEquipSlot, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, UpdateEquipSlot, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, UpdateEquipSlot, this);

		// Refreshes once on enable with whatever mEquipItems holds, which is null before the first
		// Show.
		UpdateEquipSlot(null);
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	void UpdateEquipSlot(object param)
	{
 
		Show(mEquipItems);
	}	
	
	void OnDestroy()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	public void Show(SlotEquipItem[] equipItems)
	{
		mEquipItems = equipItems;
		slotItemContainer.SetData(equipItems);
	}
}
