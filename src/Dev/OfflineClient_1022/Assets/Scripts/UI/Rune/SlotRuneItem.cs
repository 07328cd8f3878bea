/*
 * Describes one rune slot of a card: its zero-based index, the card, and the rune mounted there,
 * if any. RuneSlotState derives the slot's state from these each time it is read, and OpenLevel
 * reads the unlock level from the rune-set config.
 */
using System.Collections.Generic;
using UnityEngine;
using RunesNP;


public class SlotRuneItem
{
    /// <summary>
    /// 插槽编号从0开始
    /// </summary>
    private int runeSlotIndex;
    /// <summary>
    /// 插槽符文状态
    /// </summary>
    private ERuneSlotState runeSlotState;

    public BagRuneItem bagRuneItem;

    /// <summary>
    /// 背包卡牌数据
    /// </summary>
    public BagCardItem bagCardItem;

    public SlotRuneItem(int _runeSlotIndex)
    {
        runeSlotIndex = _runeSlotIndex;
    }

    /// <summary>
    /// 当前符文插槽索引下标，从0开始
    /// </summary>
    public int RuneSlotIndex
    {
        get
        {
            return runeSlotIndex;
        }
    }

    /// <summary>
    /// The unlock level comes from the rune-set config entry at this slot index, the same value
    /// RuneSlotState compares against the card level.
    /// </summary>
    public int OpenLevel
    {
        get
        {
            return ConfigMgr.Instance.RuneRuneset.configs[RuneSlotIndex].level;
        }
    }
    /// <summary>
    /// States are checked in order. A mounted rune gives EquipedRune, and a missing card logs and
    /// gives NotOpenRune. A card level below the slot's configured level also gives NotOpenRune,
    /// for example card level 15 against 20. Otherwise any unmounted rune in the bag gives
    /// CanEquipRune, and none gives NoRune.
    /// </summary>
    public ERuneSlotState RuneSlotState
    {
        get
        {
            if (bagRuneItem != null)
            {
                return ERuneSlotState.EquipedRune;
            }

            if (bagCardItem == null)
            {
                Debug.LogError("SlotRuneItem class bagCardItem value null");
                return ERuneSlotState.NotOpenRune;
            }

            if (bagCardItem.level < ConfigMgr.Instance.RuneRuneset.configs[RuneSlotIndex].level)
            {
                return ERuneSlotState.NotOpenRune;
            }

            List<BagItem> _bagRuneItemList = BagManager.msInst.RuneLibrary.BagItems;
            
            for (int i = 0; i < _bagRuneItemList.Count; i++)
            {
                BagRuneItem _tempBagRuneItem = (BagRuneItem)_bagRuneItemList[i];

                if (_tempBagRuneItem.Mounted == 0)
                {
                    return ERuneSlotState.CanEquipRune;
                }
            }

            return ERuneSlotState.NoRune;
        }
    }
}
