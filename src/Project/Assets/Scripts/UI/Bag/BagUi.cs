/*
 * Drives the bag screen. A tab group picks props, equipment, runes or fragments, and ShowData
 * rebuilds the shared lib list from the matching BagManager library, sorts it, settles the
 * selection and feeds the grid. ShowItemUi then opens the one detail panel that matches the
 * current item's primary type. The selection is split across three fields: the static
 * BagItemUi.selIndex (grid index), the static selId (last clicked id) and mItem (the item being
 * shown), and each handler keeps them consistent before it refreshes. Game-event listeners are
 * added in OnEnable and removed on disable or destroy. The sell, use and fuse results adjust
 * selIndex first and then call OnItemChangeEvent.
 */
using System;
using System.Text;
using UnityEngine;

public class BagUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;                                                 //关闭按钮
    public tk2dUIToggleButtonGroup toggleBtnGroup;                              //Tab切换按钮组
    public ItemContainer itemContainer;                                         //物品容器
    public BagPropItemUi propItemUi;                                            //道具类物品UI显示区域
    public BagEquipItemUi equipItemUi;                                          //装备UI
    public BagRuneItemUi runeItemUi;										  	//符文UI
    public BagFragmentUi fragmentUi;                                            //卡牌碎片UI
    public BagSellUi sellUi;                                                    //出售UI
    public BagRuneSellUi runeSellUi;                                            //符文出售UI

    public BagBoxSelUi boxSelUi;                                                //宝箱选择UI
	public BagFuseUi fuseUi;													//合成

    /// <summary>
    /// Id of the last clicked item, static so it outlives a single panel instance; 0 means none,
    /// and ShowData uses it to relocate the selection only when it is non-zero.
    /// </summary>
    private static int selId = 0;
    /// <summary>
    /// Item whose details are shown; null when the list is empty or the shown item is gone.
    /// </summary>
    private BagItem mItem;
    /// <summary>
    /// Working list for the current tab, cleared and refilled on every ShowData call;
    /// BagItemUi.selIndex indexes into it.
    /// </summary>
    BagLibrary lib = new BagLibrary();

    /// <summary>
    /// Awake
    /// </summary>
	private void Awake()
	{
        // Panels start hidden so that only the one chosen by ShowItemUi or by an event becomes
        // visible.
        propItemUi.gameObject.SetActive(false);
        equipItemUi.gameObject.SetActive(false);
        runeItemUi.gameObject.SetActive(false);
        fragmentUi.gameObject.SetActive(false);
        sellUi.gameObject.SetActive(false);
        boxSelUi.gameObject.SetActive(false);
		fuseUi.gameObject.SetActive(false);

        // Button and grid handlers are attached once here, while game-event listeners are added on
        // each enable and removed on disable.
        closeBtn.OnClick += closeBtnClick;
        toggleBtnGroup.OnChange += toggleBtnGroupChange;

        (itemContainer as GridViewItemContainer).gridView.cellClickedDelegate = cellClickedDelegate;

	}

    /// <summary>
    /// OnEnable
    /// </summary>
    private void OnEnable()
    {
        // Hiding the detail panels first makes ShowItemUi take its "panel inactive" branch and
        // call SetData afresh.
        HideAllItemUi();
        RegisterEvents();
        
        // The handler is also called directly, so the selection reset and the rebuild happen on
        // every enable, whether or not setting SelectedIndex raises OnChange.
        toggleBtnGroup.SelectedIndex = 0;
        toggleBtnGroupChange(toggleBtnGroup);
    }

    /// <summary>
    /// OnDisable
    /// </summary>
    private void OnDisable() 
    { 
        // Unregisters the listeners added in RegisterEvents, which are keyed by this owner, so a
        // hidden bag stops refreshing.
        Events.msInst.RemoveEventListener(this); 
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    private void OnDestroy() 
    { 
        Events.msInst.RemoveEventListener(this); 
    }

    /// <summary>
    /// 刷新的注册
    /// </summary>
    private void RegisterEvents()
    {
        // GE_BAG_GET and GE_ITEM_CHANGE go straight to a refresh; the sell, use and fuse results
        // first adjust the selection.
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, OnItemChangeEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_SELL, BagSellRes, this);	
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_USE, BagUseRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChangeEvent, this);      
		Events.msInst.AddEventListener(enumGameEvent.GE_SHOW_BAG_SELL, ShowBagSell, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_SHOW_BOX_SEL, ShowBoxSel, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_SHOW_FUSE, ShowFuse, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Storage_Fuse, FuseRes, this);
    }

    /// <summary>
    /// 合成奖励回调
    /// </summary>
    /// <param name="param"></param>
    private void FuseRes(object param)
    {
        // The selection survives only while the selected item still exists with a count above 0;
        // otherwise selIndex becomes -1 so ShowData falls back to the first entry.
        Audio.msInst.PlayAudioEffect("sound_hecheng");

        if (mItem != null)
        {

            BagItem bagitem = BagManager.msInst.GetItemById(mItem.id);
            if (bagitem == null || bagitem.num == 0)
            {
                BagItemUi.selIndex = -1;
            }
        }
        else
        {
            BagItemUi.selIndex = -1;
        }
        OnItemChangeEvent(null);

    }

    /// <summary>
    /// 出售背包物品回调
    /// </summary>
    /// <param name="param"></param>
    private void BagSellRes(object param) {
        // After a sale, an item with a non-zero gid always loses the selection; other items keep
        // it while BagManager still reports stock for their id.
        if (mItem != null)
        {
            if (mItem.gid != 0)
            {
                BagItemUi.selIndex = -1;
            }
            else
            {
                BagItem bagitem = BagManager.msInst.GetItemById(mItem.id);

                if (bagitem == null || bagitem.num == 0)
                {
                    BagItemUi.selIndex = -1;
                }

            }
        }
        else
        {
            BagItemUi.selIndex = -1;
        }
        OnItemChangeEvent(null);

    }

    /// <summary>
    /// 使用背包物品回调
    /// </summary>
    /// <param name="param"></param>
    private void BagUseRes(object param)
    {
        Audio.msInst.PlayAudioEffect("sound_xhphddj");

        // param carries the used amount as a boxed int; a param of any other type throws at this
        // cast.
        int num = (int)param;
        if (mItem != null)
        {
            if (mItem.gid != 0)
            {
                BagItemUi.selIndex = -1;

            }
            else
            {
                BagItem bagitem = BagManager.msInst.GetItemById(mItem.id);

                if (bagitem == null || bagitem.num == 0)
                {
                    BagItemUi.selIndex = -1;
                }
                else
                {

                    // lib still holds the list from before the use, because OnItemChangeEvent runs
                    // afterwards. If the used amount covers the selected entry's num, that entry
                    // will vanish, so selIndex steps back one unless the next entry has the same
                    // id and slides into its place. Example: selIndex 2 in a 3-entry list, entry
                    // num 2, num 2: there is no next entry, so selIndex becomes 1.
                    if (lib.BagItems.Count > BagItemUi.selIndex)
                    {
                        if (lib.BagItems[BagItemUi.selIndex].num <= num)
                        {
                            if (lib.BagItems.Count > (BagItemUi.selIndex + 1))
                            {
                                if (lib.BagItems[BagItemUi.selIndex + 1].id != lib.BagItems[BagItemUi.selIndex].id)
                                {
                                    BagItemUi.selIndex--;
                                }
                            }
                            else
                            {
                                BagItemUi.selIndex--;
                            }
                        }
                    }
                    else
                    {
                        // The stored index is already past the end of the list, so it steps back
                        // one.
                        BagItemUi.selIndex--;
                    }

                }
            }
        }
        else
        {
            BagItemUi.selIndex = -1;
        }
		OnItemChangeEvent(null);
    }

    /// <summary>
    /// 物品数量更改的回调
    /// </summary>
    /// <param name="param"></param>
    private void OnItemChangeEvent(object param)
    {
        // Passes false for isReset, unlike a tab change, then refreshes the detail panel against
        // the rebuilt list.
        ShowData(false);
        ShowItemUi();
    }

    /// <summary>
    /// ShowSell
    /// </summary>
    /// <param name="param"></param>
    private void ShowBagSell(object param)
    {
        BagItem toSellItem = param as BagItem;
		// Runes whose config frame is 3 or lower go to runeSellUi and every other item to sellUi;
		// a param that is not a BagItem becomes null and throws here.
		if(toSellItem.PrimaryType == EItemPrimaryType.Rune && toSellItem.ItemConfig.frame <= 3)
        {
            runeSellUi.gameObject.SetActive(true);
            runeSellUi.SetData(toSellItem);
        }
        else
        {
            sellUi.gameObject.SetActive(true);
            sellUi.SetData(toSellItem);
        }
    }

    /// <summary>
    /// 宝箱选择
    /// </summary>
    /// <param name="param"></param>
    private void ShowBoxSel(object param)
    {
        BagItem toUseItem = param as BagItem;
        boxSelUi.gameObject.SetActive(true);
        boxSelUi.SetData(toUseItem);
    }
	
	
	/// <summary>
	/// 显示合成
	/// </summary>
	/// <param name="param"></param>
	private void ShowFuse(object param)
	{
		 BagItem item = param as BagItem;
        fuseUi.gameObject.SetActive(true);
        fuseUi.SetData(item);
	}

    /// <summary>
    /// close按钮按下时调用，返回上层面板
    /// </summary>
    void closeBtnClick()
    {
        State.msInst.PopState();
    }

    /// <summary>
    /// 卡牌，装备，道具等切换时调用
    /// </summary>
    /// <param name="group"></param>
    void toggleBtnGroupChange(tk2dUIToggleButtonGroup group)
    {
        // A tab change always clears both selection markers, so ShowData selects the new tab's
        // first entry and passes true for isReset.
        BagItemUi.selIndex = -1;
        selId = 0;
        ShowData(true);
    }

    /// <summary>
    /// 根据不同的分类，展示gridview
    /// </summary>
    void ShowData(bool isRest)
    {
        // Each tab branch rebuilds lib and then settles selIndex. An index past the end becomes
        // -1. When a selId is known and the entry at selIndex has a different id, the index
        // follows selId through GetIndexById. A result of -1 falls back to entry 0, or to no item
        // when the list is empty, and refreshes the panel before the grid receives the new array.
        itemContainer.isReset = isRest;
        if (toggleBtnGroup.SelectedIndex == 0)
        {
            lib.CleanAll();
            lib.AddItemFromLibrary(BagManager.msInst.PropLibrary);
            lib.SortProp();

            // Example: 5 props with selIndex 7 left over: 7 >= 5, so the selection resets.
            if (BagItemUi.selIndex >= lib.GetItemCount())
            {
                BagItemUi.selIndex = -1;
            }

            if (BagItemUi.selIndex != -1 && selId != 0)
            {
                // After a sort the clicked item can shift position, for example when a stack above
                // it runs out; this finds it again by its id.
                if (lib.BagItems.Count <= BagItemUi.selIndex || (long)lib.BagItems[BagItemUi.selIndex].id != selId)
                {
                    BagItemUi.selIndex = lib.GetIndexById(selId);
                }
            }

            if (BagItemUi.selIndex == -1)
            {
                (itemContainer as GridViewItemContainer).gridView.Value = 0;
                // With the grid scroll value set to 0, the first entry becomes the selection;
                // otherwise mItem is cleared so that ShowItemUi hides every panel.
                if (lib.GetItemCount() > 0)
                {
                    BagItemUi.selIndex = 0;
                    mItem = lib.BagItems[0];
                }
                else
                {
                    mItem = null;
                }
                ShowItemUi();
            }
			
            // The grid receives an array copy of the list only after the selection is settled.
            itemContainer.SetData(lib.BagItems.ToArray());
        }
        else if (toggleBtnGroup.SelectedIndex == 1)
        {
            // Same steps as the prop tab, using the equipment library and SortEquip.
            lib.CleanAll();
            lib.AddItemFromLibrary(BagManager.msInst.EquipLibrary);
            lib.SortEquip();

            if (BagItemUi.selIndex >= lib.GetItemCount())
            {
                BagItemUi.selIndex = -1;
            }

            if (BagItemUi.selIndex != -1 && selId != 0)
            {
                if (lib.BagItems.Count <= BagItemUi.selIndex || (long)lib.BagItems[BagItemUi.selIndex].id != selId)
                {
                    BagItemUi.selIndex = lib.GetIndexById(selId);
                }
            }

            if (BagItemUi.selIndex == -1)
            {
                (itemContainer as GridViewItemContainer).gridView.Value = 0;
                if (lib.GetItemCount() > 0)
                {
                    BagItemUi.selIndex = 0;
                    mItem = lib.BagItems[0];
                }
                else
                {
                    mItem = null;
                }
                ShowItemUi();
                
            }
			
            itemContainer.SetData(lib.BagItems.ToArray());
        }
        else if (toggleBtnGroup.SelectedIndex == 2)
        {
            lib.CleanAll();
            // Runes are listed only when Mounted is 0, and each entry is cast with as to
            // BagRuneItem. This tab has no selId lookup, so the selection follows the index alone.
            foreach (BagItem item in BagManager.msInst.RuneLibrary.BagItems)
            {
                BagRuneItem runeItem = item as BagRuneItem;
                if (runeItem.Mounted == 0)
                {
                    lib.AddItem(runeItem);
                }
            }
            
            lib.SortRune();

            if (BagItemUi.selIndex >= lib.GetItemCount())
            {
                BagItemUi.selIndex = -1;
            }

            if (BagItemUi.selIndex == -1)
            {
                (itemContainer as GridViewItemContainer).gridView.Value = 0;
                if (lib.GetItemCount() > 0)
                {
                    BagItemUi.selIndex = 0;
                    mItem = lib.BagItems[0];
                }

                else
                {
                    mItem = null;
                }

                ShowItemUi();
            }

            itemContainer.SetData(lib.BagItems.ToArray());
        }
        else if (toggleBtnGroup.SelectedIndex == 3) 
        {
            // Same steps as the prop tab, using FragmentLibrary and SortFragment.
            lib.CleanAll();
            lib.AddItemFromLibrary(BagManager.msInst.FragmentLibrary);
            lib.SortFragment();

            if (BagItemUi.selIndex >= lib.GetItemCount())
            {
                BagItemUi.selIndex = -1;
            }

            if (BagItemUi.selIndex != -1 && selId != 0)
            {
                if (lib.BagItems.Count <= BagItemUi.selIndex || (long)lib.BagItems[BagItemUi.selIndex].id != selId)
                {
                    BagItemUi.selIndex = lib.GetIndexById(selId);
                }
            }

            if (BagItemUi.selIndex == -1)
            {
                (itemContainer as GridViewItemContainer).gridView.Value = 0;
                if (lib.GetItemCount() > 0)
                {
                    BagItemUi.selIndex = 0;
                    mItem = lib.BagItems[0];
                }
                else
                {
                    mItem = null;
                }
                ShowItemUi();
            }
			
            itemContainer.SetData(lib.BagItems.ToArray());
        }
    }

    /// <summary>
    /// 隐藏所有显示的物品信息UI
    /// </summary>
    private void HideAllItemUi()
    {
        propItemUi.gameObject.SetActive(false);
        equipItemUi.gameObject.SetActive(false);
        runeItemUi.gameObject.SetActive(false);
        fragmentUi.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示物品信息UI
    /// </summary>
    private void ShowItemUi()
    {
        // For each type, a hidden panel is opened with mItem as it is, while an already open panel
        // is refreshed from live data and closed when the item is gone. The other three panels are
        // then hidden, so one panel at most stays visible.
        if (mItem != null)
        {
            if (mItem.PrimaryType == EItemPrimaryType.Prop)
            {
                if (!propItemUi.gameObject.activeSelf)
                {
                    propItemUi.gameObject.SetActive(true);
                    propItemUi.SetData(mItem);
                }
                else if (BagItemUi.selIndex != -1)
                {
                    // An open prop panel re-reads the entry at selIndex from lib rather than from
                    // BagManager, so it follows the grid selection.
                    mItem = lib.BagItems[BagItemUi.selIndex];
                    propItemUi.SetData(mItem);       
                }
                else
                {
                    propItemUi.gameObject.SetActive(false);
                    mItem = null;
                }
                equipItemUi.gameObject.SetActive(false);
                runeItemUi.gameObject.SetActive(false);
                fragmentUi.gameObject.SetActive(false);
            }
            else if (mItem.PrimaryType == EItemPrimaryType.Equip || mItem.PrimaryType == EItemPrimaryType.Reel)
            {
                // Equip and Reel items share equipItemUi; an open panel is refreshed by id and
                // closed once num reaches 0.
                if (!equipItemUi.gameObject.activeSelf)
                {
                    equipItemUi.gameObject.SetActive(true);
                    equipItemUi.SetData(mItem);
                }
                else
                {
					mItem = BagManager.msInst.GetItemById(mItem.id);
                    if (mItem.num > 0)
                    {
                        equipItemUi.SetData(mItem);
                    }
                    else
                    {
                        equipItemUi.gameObject.SetActive(false);
                        mItem = null;
                    }
                }
                propItemUi.gameObject.SetActive(false);
                runeItemUi.gameObject.SetActive(false);
                fragmentUi.gameObject.SetActive(false);
            }
            else if (mItem.PrimaryType == EItemPrimaryType.Rune)
            {
                if (!runeItemUi.gameObject.activeSelf)
                {
                    runeItemUi.gameObject.SetActive(true);
                    runeItemUi.SetData(mItem);
                }
                else
                {
                    // Runes are looked up by gid rather than id, and a null result closes the
                    // panel.
                    mItem = BagManager.msInst.RuneLibrary.GetItemByGid(mItem.gid);
                    if (mItem != null)
                    {
                        runeItemUi.SetData(mItem);
                    }
                    else
                    {
                        runeItemUi.gameObject.SetActive(false);
                        mItem = null;
                    }
                }
                propItemUi.gameObject.SetActive(false);
                equipItemUi.gameObject.SetActive(false);
                fragmentUi.gameObject.SetActive(false);
            }
            else if (mItem.PrimaryType == EItemPrimaryType.Fuse)
            {
                // Fuse-type items use fragmentUi and, like equipment, are refreshed by id and
                // closed at a count of 0.
                if (!fragmentUi.gameObject.activeSelf)
                {
                    fragmentUi.gameObject.SetActive(true);
                    fragmentUi.SetData(mItem);
                }
                else
                {
                    mItem = BagManager.msInst.GetItemById(mItem.id);
                    if (mItem.num > 0)
                    {
                        fragmentUi.SetData(mItem);
                    }
                    else
                    {
                        fragmentUi.gameObject.SetActive(false);
                        mItem = null;
                    }
                }
                propItemUi.gameObject.SetActive(false);
                runeItemUi.gameObject.SetActive(false);
                equipItemUi.gameObject.SetActive(false);
            }
        }
        else
        {
            HideAllItemUi();
        }
    }

    /// <summary>
    /// Makes the clicked cell's item current and opens the panel for its type. Props use the cell's
    /// own item, and the other types are re-read from BagManager. It then records selIndex and
    /// selId and runs ShowData(false), so the rebuilt list keeps this selection.
    /// </summary>
    private void cellClickedDelegate(tk2dUIGridView gridView, tk2dUIGridViewCell cell)
    {
        BagItemUi item = cell as BagItemUi;
        if (item != null && item.gameObject.activeSelf)
        {
            mItem = item.mItem;

            if (item.mItem.PrimaryType == EItemPrimaryType.Prop)
            {
                if (!propItemUi.gameObject.activeSelf)
                {
                    propItemUi.gameObject.SetActive(true);
                }
				
                propItemUi.SetData(mItem);
                equipItemUi.gameObject.SetActive(false);
                runeItemUi.gameObject.SetActive(false);
                fragmentUi.gameObject.SetActive(false);
            }
            else if (item.mItem.PrimaryType == EItemPrimaryType.Equip || mItem.PrimaryType == EItemPrimaryType.Reel)
            {
                mItem = BagManager.msInst.GetItemById(mItem.id);
                if (!equipItemUi.gameObject.activeSelf)
                {
                    equipItemUi.gameObject.SetActive(true);
                }
				
                equipItemUi.SetData(mItem);
                propItemUi.gameObject.SetActive(false);
                runeItemUi.gameObject.SetActive(false);
                fragmentUi.gameObject.SetActive(false);
            }
            else if (item.mItem.PrimaryType == EItemPrimaryType.Rune)
            {
                mItem = BagManager.msInst.RuneLibrary.GetItemByGid(mItem.gid);
                if (!runeItemUi.gameObject.activeSelf)
                {
                    runeItemUi.gameObject.SetActive(true);
                }
				
                runeItemUi.SetData(mItem);
                propItemUi.gameObject.SetActive(false);
                equipItemUi.gameObject.SetActive(false);
                fragmentUi.gameObject.SetActive(false);
            }

            else if (item.mItem.PrimaryType == EItemPrimaryType.Fuse)
            {
                mItem = BagManager.msInst.GetItemById(mItem.id);
                if (!fragmentUi.gameObject.activeSelf)
                {
                    fragmentUi.gameObject.SetActive(true);
                }
				
                fragmentUi.SetData(mItem);
                propItemUi.gameObject.SetActive(false);
                runeItemUi.gameObject.SetActive(false);
                equipItemUi.gameObject.SetActive(false);
            }

            // Grid position in row-major order: with 4 columns, the cell at row 2, column 1 gives
            // 4*2+1 = 9, its index in lib.
            BagItemUi.selIndex = gridView.NumberOfCols * cell.Row + cell.Col;
            // Stored so that ShowData can find this item again by id if the list reorders.
            selId = (int)mItem.id;
        }
        else if (item.gameObject.activeSelf)
        {
            HideAllItemUi();
        }

        // At this point selIndex points at the clicked entry, so the rebuild keeps the selection
        // instead of falling back to entry 0.
        ShowData(false);
    }
}
