/*
 * Keeps the slot items of one card in insertion order and answers whether any slot can take a rune
 * right now.
 */
using System.Collections.Generic;

public class SlotRuneItemLibrary
{
    /// <summary>
    /// 卡牌符文物件列表
    /// </summary>
    private List<SlotRuneItem> slotRuneItemList = new List<SlotRuneItem>();

    /// <summary>
    /// 卡牌符文物件列表
    /// </summary>
    public List<SlotRuneItem> SlotRuneItemList
    {
        get
        {
            return slotRuneItemList;
        }
    }
    /// <summary>
    /// Builds a new array on each read, whereas SlotRuneItemList exposes the live list.
    /// </summary>
    public SlotRuneItem[] SlotRuneItemArray
    {
        get
        {
            return slotRuneItemList.ToArray();
        }
    }

    public SlotRuneItem GetItemAtIndex(int index)
    {
        // Out-of-range indices, including negative ones, return null instead of throwing.
        if (index >= slotRuneItemList.Count || index < 0)
        {
            return null;
        }

        return slotRuneItemList[index];
    }

    public void AddItem(SlotRuneItem item)
    {
        slotRuneItemList.Add(item);
    }

    public void ClearAll()
    {
        slotRuneItemList.Clear();
    }

    public int GetItemCount()
    {
        return slotRuneItemList.Count;
    }

    public bool hasCanEquip
    {
        get
        {
            // Each check recomputes the slot's state, which can scan the whole rune bag once per
            // slot. The loop stops at the first CanEquipRune.
            foreach (SlotRuneItem _runeItem in slotRuneItemList)
            {
                if (_runeItem.RuneSlotState == ERuneSlotState.CanEquipRune)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
