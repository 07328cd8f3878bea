/*
 * Shows the rune slot array last passed to Show in slotItemContainer, and re-sends that same array
 * whenever any of four game events fires while enabled. Until Show gets a non-null array, the call
 * made on enable and every event do nothing.
 */
using UnityEngine;
using System;

public class SlotRuneUi : MonoBehaviour
{
	public ItemContainer slotItemContainer;

	SlotRuneItem[] slotRuneItemList;

	private void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_MountruneRune_Slot_Win, UpdateRuneSlot, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, UpdateRuneSlot, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, UpdateRuneSlot, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, UpdateRuneSlot, this);
		UpdateRuneSlot(null);
	}

	private void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}

	public void UpdateRuneSlot(System.Object param)
	{
		Show(slotRuneItemList);
	}


	public void Show(SlotRuneItem[] _runeItems)
	{
		if (_runeItems == null)
		{
			return;
		}

		slotRuneItemList = _runeItems;
		slotItemContainer.SetData(_runeItems);
	}
}
