/*
 * Chooser for an equipment box or rune box. SetData lists the box's non-zero config entries as
 * BagItems, a grid click stores the chosen cell index, and OK sends a use request for the box with
 * the chosen item id. The panel hides itself on close or when GE_BAG_USE arrives.
 */
using System.Collections.Generic;
using UnityEngine;

//宝箱选择: 从装备箱/符文箱里选一件
public class BagBoxSelUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public ItemContainer itemContainer;
    public tk2dUIItem okBtn;
    public tk2dUIItem closeBtn;
    BagItem mItem;
    List<BagItem> mItems = new List<BagItem>();
    int mSel = -1;

    void Awake()
    {
        okBtn.OnClick += okBtnClick;
        closeBtn.OnClick += closeBtnClick;
        (itemContainer as GridViewItemContainer).gridView.cellClickedDelegate = cellClickedDelegate;
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_USE, BagUseRes, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void BagUseRes(object param)
    {
        gameObject.SetActive(false);
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    void cellClickedDelegate(tk2dUIGridView gridView, tk2dUIGridViewCell cell)
    {
        // Row-major index: in a 4-column grid, row 1 col 2 gives 6, which okBtnClick uses as an
        // index into mItems.
        mSel = gridView.NumberOfCols * cell.Row + cell.Col;
    }

    void okBtnClick()
    {
        // Rejects the -1 reset value and clicks on empty cells past the end of the list.
        if (mSel >= 0 && mSel < mItems.Count)
        {
            BagManager.msInst.RequestUse(mItem.id, mItems[mSel].id, 1);
        }
    }

    public void SetData(BagItem item)
    {
        mItem = item;
        mSel = -1;
        infoUi.SetData(item);
        // Any use type other than EquipBox reads the rune-box table, so the box id must exist in
        // whichever table is chosen.
        int[] ids = item.PropUseType == EPropUseType.EquipBox ? ConfigMgr.Instance.ItemEquipbox.configs[(int)item.id].equip : ConfigMgr.Instance.ItemRunebox.configs[(int)item.id].rune;
        mItems.Clear();
        foreach (int id in ids)
        {
            // Zero entries are skipped, so list positions close up and can differ from config slot
            // positions.
            if (id != 0)
            {
                mItems.Add(new BagItem((uint)id));
            }
        }
        itemContainer.isReset = true;
        itemContainer.SetData(mItems.ToArray());
    }
}
