/*
 * Lists the player's unmounted runes in a grid for mounting and tracks which one is selected. On
 * enable it refills a private library from the rune bag, sorts it, keeps runes with Mounted == 0,
 * preselects the first and hands the list to the grid. Each selection passes the rune to
 * CardRuneSlotUI and refreshes the grid, so every cell can compare its gid with SelectRuneID to
 * show its mark.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 替换符文UI
/// </summary>
public class MountedRuneUI : MonoBehaviour
{
    /// <summary>
    /// 卡牌符文
    /// </summary>
    public CardRuneSlotUI cardRuneSlotUI;
    /// <summary>
    /// 可替换符文格子容器
    /// </summary>
    public GridViewItemContainer gridViewItemContainer;

    /// <summary>
    /// Holds the selected rune's gid cast to int. It keeps its old value when the list opens empty,
    /// since nothing is then selected.
    /// </summary>
    private int selectRuneID;

    BagLibrary lib = new BagLibrary();
    private List<BagRuneItem> bagRuneItemList = new List<BagRuneItem>();
    private void OnEnable()
    {
        lib.CleanAll();

        lib.AddItemFromLibrary(BagManager.msInst.RuneLibrary);
        lib.SortRune();

        bagRuneItemList.Clear();

        for (int i = 0; i < lib.BagItems.Count; i++)
        {
            BagRuneItem _bagItem = (BagRuneItem)lib.BagItems[i];

            //未装配标记
            if (_bagItem.Mounted == 0)
            {
                bagRuneItemList.Add(_bagItem);
            }
        }

        //默认选择第一个符文
        if (bagRuneItemList != null && bagRuneItemList.Count > 0)
            SelectRuneItem(bagRuneItemList[0]);

        gridViewItemContainer.ResetContentContainerOffset();
        gridViewItemContainer.SetData(bagRuneItemList.ToArray());
    }
    /// <summary>
    /// 选择符文物品
    /// </summary>
    /// <param name="_bagRuneItem">符文数据</param>
    public void SelectRuneItem(BagRuneItem _bagRuneItem)
    {
        if (_bagRuneItem == null)
        {
            Debug.LogError("_bagRuneItem value null");
            return;
        }

        if (!cardRuneSlotUI)
        {
            Debug.LogError("cardRuneSlotUI value null");
            return;
        }

        selectRuneID = (int)_bagRuneItem.gid;

        cardRuneSlotUI.SetUseRuneItem(_bagRuneItem);

        // Refreshing the whole grid redraws every cell's selection mark from the new SelectRuneID.
        gridViewItemContainer.SetData(bagRuneItemList.ToArray());
    }
    /// <summary>
    /// 已选择符文ID
    /// </summary>
    public int SelectRuneID
    {
        get
        {
            return selectRuneID;
        }
    }
}
