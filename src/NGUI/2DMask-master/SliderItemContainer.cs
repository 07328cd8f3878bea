/*
 * Builds one item GameObject per slot under itemContainer from mItemDatas, cloning a template for
 * each slot or reusing the object already at that slot. ShowData sizes the slots to the larger of
 * the data count and faceMaxCount. It fills them through AddItem, destroys old objects past the
 * new length, then lays out any UIGrid or UIGridCenter. mItemsType holds each slot's object and
 * template index from the previous ShowData, which AddItem and getBaseItem read.
 */
using System;
using UnityEngine;

public class SliderItemContainer : ItemContainer
{
    public GameObject itemContainer;
    public GameObject[] templateObjs;
    public int faceMaxCount;
    [HideInInspector]
    public ItemsType[] mItemsType;

    //滑动模式下主要用来判断是否滑动了。
    public bool isSetScrollToZero = true;

    public void Start()
    {
        HideTemplateObjs();
    }

    public void HideTemplateObjs()
    {
        if (templateObjs != null && templateObjs.Length > 0)
        {
            foreach (GameObject tempatObj in templateObjs)
            {
                tempatObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the getIndex delegate to choose the template for a slot; without one, every slot uses
    /// templateObjs[0].
    /// </summary>
    public virtual int getTemplateObjIndex(int index, object data)
    {
        if (getIndex != null)
        {
            return getIndex(index, data);
        }
        else
        {
            return 0;
        }
    }

    public override void ShowData()
    {
        BeforeShowData();
        ItemsType[] tempItemsType = null;
        if (mItemDatas != null)
        {
            // For example, 3 data items with faceMaxCount 5 give 5 slots, while 7 items give 7
            // slots.
            int faceMaxNow = mItemDatas.Length;
            if (mItemDatas.Length < faceMaxCount)
            {
                faceMaxNow = faceMaxCount;
            }
            tempItemsType = new ItemsType[faceMaxNow];
        }
        else
        {
            tempItemsType = new ItemsType[faceMaxCount];
        }
        //隐藏掉模板物体
        HideTemplateObjs();

        int i = 0;
        if (mItemDatas != null && mItemDatas.Length > 0)
        {
            for (; i < mItemDatas.Length; i++)
            {
                tempItemsType[i] = new ItemsType();
                tempItemsType[i].obj = AddItem(mItemDatas[i], getTemplateObjIndex(i, mItemDatas[i]), i);
                tempItemsType[i].index = getTemplateObjIndex(i, mItemDatas[i]);
            }
        }


        // Here i equals the data count, or 0 when there is no data, so the remaining slots up to
        // faceMaxCount become placeholder items with null data.
        if (i < faceMaxCount)
        {
            for (; i < faceMaxCount; i++)
            {
                tempItemsType[i] = new ItemsType();
                if (mItemDatas != null && mItemDatas.Length > i)
                {
                    tempItemsType[i].obj = AddItem(null, getTemplateObjIndex(i, mItemDatas[i]), i);
                    tempItemsType[i].index = getTemplateObjIndex(i, mItemDatas[i]);
                }
                else
                {
                    tempItemsType[i].obj = AddItem(null, getTemplateObjIndex(i, null), i);
                    tempItemsType[i].index = getTemplateObjIndex(i, null);
                }
            }
        }

        // AddItem only touches slots below the new length, so leftover old objects are destroyed
        // here; 6 old slots and 4 new ones destroy slots 4 and 5.
        if (mItemsType != null && tempItemsType != null)
        {
            for (int j = tempItemsType.Length; j < mItemsType.Length; j++)
            {
                mItemsType[j].obj.SetActive(false);
                GameObject.Destroy(mItemsType[j].obj);
            }
        }
        // Assigned only after every AddItem call, because AddItem compares against the previous
        // slots.
        mItemsType = tempItemsType;
        //重新布局
        UIGrid grid = itemContainer.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Lays out at once and also sets repositionNow so the grid repositions again on its
            // next update.
            grid.Reposition();
            grid.repositionNow = true;
        }
        //重新布局
        UIGridCenter uiGridCenter = itemContainer.GetComponent<UIGridCenter>();
        if (uiGridCenter != null)
        {
            uiGridCenter.Reposition();
            uiGridCenter.repositionNow = true;
        }
    }

    /// <summary>
    /// Reuses the slot's existing object only when its stored template index matches; otherwise it
    /// destroys that object and clones templateObjs[index], which must be in range.
    /// </summary>
    GameObject AddItem(object itemData, int index, int mPageIndex)
    {
        GameObject obj = null;
        if (mItemsType != null && mItemsType.Length > mPageIndex && mItemsType[mPageIndex].index == index)
        {
            BaseItem item = mItemsType[mPageIndex].obj.GetComponent<BaseItem>();

            // The item count is set before the three SetData overloads, so each overload can read
            // it.
            item.mItemCount = mItemDatas != null ? mItemDatas.Length : 0;

            item.SetData(itemData);

            item.SetData(itemData, mPageIndex);

            item.SetData(itemData, mPageIndex, mItemDatas != null ? mItemDatas.Length : 0);
            return mItemsType[mPageIndex].obj;
        }
        else
        {
            if (mItemsType != null && mItemsType.Length > mPageIndex)
            {
                mItemsType[mPageIndex].obj.SetActive(false);
                GameObject.Destroy(mItemsType[mPageIndex].obj);
            }
            obj = GameObject.Instantiate(templateObjs[index]) as GameObject;
        }

        obj.SetActive(true);

        obj.name = "item" + mPageIndex.ToString();

        // After reparenting, scale and position are reset so the clone sits at the container's
        // origin for the grid to place.
        obj.transform.parent = itemContainer.transform;

        obj.transform.localScale = Vector3.one;

        obj.transform.localPosition = Vector3.zero;
        //触发BeforeSetItem()
        BeforeSetItem(obj);

        BaseItem item1 = obj.GetComponent<BaseItem>();
        item1.mItemCount = mItemDatas != null ? mItemDatas.Length : 0;
        item1.SetData(itemData);
        item1.SetData(itemData, mPageIndex);
        item1.SetData(itemData, mPageIndex, mItemDatas != null ? mItemDatas.Length : 0);
        return obj;
    }

    /// <summary>
    /// 为子类提供接口，以便在子类中扩充
    /// </summary>
    /// <param name="obj"></param>
    public virtual void BeforeSetItem(GameObject obj)
    {

    }

    /// <summary>
    /// 为子类提供接口，以便在子类中扩充
    /// </summary>
    public virtual void BeforeShowData()
    {

    }

    public class ItemsType
    {
        public GameObject obj;
        public Int32 index;
    }

    public override object getBaseItem(int index)
    {
        // Out-of-range indexes return null; mItemsType must already be filled by ShowData.
        if (mItemsType.Length <= index) return null;
        return mItemsType[index].obj;
    }
}
