/*
 * Shows the mItemDatas array one page at a time, either by filling a fixed array of pre-placed
 * Items or, when Items is empty, by cloning template prefabs into itemContainer. Start attaches
 * click handlers to whichever navigation buttons are set and hides the templates, and ShowData()
 * resets to the first page. In load-all mode the handlers move startIndex by one page and call
 * ShowData(int), which recomputes maxPage, writes the "current/max" label, fills each slot (blank
 * slots get null) and repositions the grid. Otherwise the handlers only adjust curPage and call
 * LoadPageData, which subclasses override.
 */
using System;
using UnityEngine;

public class PageItemContainer : ItemContainer
{
    public GameObject leftObj;
    public GameObject rightObj;
    public GameObject toBeginObj;
    public GameObject toEndObj;
    public GameObject txtObj;
    public BaseItem[] Items;
    public GameObject[] templateObjs;
    public GameObject itemContainer;
    [HideInInspector]
    public ItemsType[] mItemsType;
    /// <summary>
    /// Index into mItemDatas of the first item on the page; the load-all handlers keep it a
    /// multiple of the page size.
    /// </summary>
    protected int startIndex;

    /// <summary>
    /// Zero-based page number; the label shows curPage + 1.
    /// </summary>
    protected int curPage;
    protected int maxPage;

    /// <summary>
    /// Page size when Items is empty, and the length of the per-slot array built in
    /// ShowTemplateData.
    /// </summary>
    public int faceMaxCount = 10;

    protected bool isLoadAll = true;

    void Start()
    {
        if (leftObj != null)
        {
           leftObj.AddComponent<tk2dUIItem>().OnClick += new System.Action (LeftBtnClick);
        }
        if (rightObj != null)
        {
            rightObj.AddComponent<tk2dUIItem>().OnClick += new System.Action(RightBtnClick);
        }
        if (toBeginObj != null)
        {
            toBeginObj.AddComponent<tk2dUIItem>().OnClick += new System.Action(toBeginObjClick);
        }
        if (toEndObj != null)
        {
            toEndObj.AddComponent<tk2dUIItem>().OnClick += new System.Action(toEndObjClick);
        }

        HideTemplateObjs();
    }

    /// <summary>
    /// Page size: the number of fixed Items slots if any exist, else faceMaxCount.
    /// </summary>
    protected int getOnePageItems()
    {
        if (Items != null && Items.Length > 0)
        {
            return Items.Length;
        }
        else
        {
            return faceMaxCount;
        }
    }

    void LeftBtnClick()
    {
        if (isLoadAll)
        {
            // Only moves when not already on the first page; with page size 10, startIndex 10
            // becomes 0.
            if (mItemDatas != null && startIndex >= getOnePageItems())
            {
                startIndex -= getOnePageItems();
                ShowData(startIndex);
                curPage--;
                // ShowData wrote the label using the old curPage, so it is rewritten after curPage
                // changes.
                if (txtObj != null)
                {
                    tk2dUILabel txt = txtObj.GetComponent<tk2dUILabel>();
                    txt.text = (curPage + 1).ToString() + "/" + maxPage.ToString();
                }
            }
        }
        else
        {            
            // Prefix decrement, so the page handed over is the already updated curPage.
            if (curPage > 0)
                LoadPageData(--curPage);
        }
    }

    /// <summary>
    /// Hook for loading one page when isLoadAll is false; toEndObjClick passes -1.
    /// </summary>
    protected virtual void LoadPageData(int index)
    { }

    void RightBtnClick()
    {
        if (isLoadAll)
        {
            // With 25 items and page size 10, startIndex 20 stops here because 30 is not below 25.
            if (mItemDatas != null && startIndex + getOnePageItems() < mItemDatas.Length)
            {
                startIndex += getOnePageItems();
                ShowData(startIndex);
                curPage++;
                if (txtObj != null)
                {
                    tk2dUILabel txt = txtObj.GetComponent<tk2dUILabel>();
                    txt.text = (curPage + 1).ToString() + "/" + maxPage.ToString();
                }
            }
        }
        else
        {
            if ((curPage + 1) < maxPage)
                LoadPageData(++curPage);
        }
    }

    void toBeginObjClick()
    {
        if (isLoadAll)
        {
            // Does nothing when already on the first page.
            if (mItemDatas != null && startIndex >= getOnePageItems())
            {
                startIndex = 0;
                ShowData(startIndex);
                curPage = 0;
                if (txtObj != null)
                {
                    tk2dUILabel txt = txtObj.GetComponent<tk2dUILabel>();
                    txt.text = (curPage + 1).ToString() + "/" + maxPage.ToString();
                }
            }
        }
        else
        {
            LoadPageData(0);
        }
    }

    void toEndObjClick()
    {
        if (isLoadAll)
        {
            if (mItemDatas != null && (startIndex + getOnePageItems()) < mItemDatas.Length)
            {
                // 25 items with page size 10 gives leftCount 5 and startIndex 20; 30 items gives
                // leftCount 0 and startIndex 30 - 10 = 20.
                int leftCount = mItemDatas.Length % getOnePageItems();
                if (leftCount == 0 && mItemDatas.Length > 0)
                {
                    startIndex = mItemDatas.Length - getOnePageItems();
                }
                else
                {
                    startIndex = mItemDatas.Length - leftCount;
                }
                ShowData(startIndex);
                curPage = maxPage - 1;
                if (txtObj != null)
                {
                    tk2dUILabel txt = txtObj.GetComponent<tk2dUILabel>();
                    txt.text = (curPage + 1).ToString() + "/" + maxPage.ToString();
                }
            }
        }
        else
        {
            LoadPageData(-1);
        }
    }
    
    /// <summary>
    /// Chooses which templateObjs entry renders an item, through the getIndex delegate if set, else
    /// template 0.
    /// </summary>
    public virtual int getTemplateObjIndex(int index,object data)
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
    protected void ShowData(int start)
    {
        if (mItemDatas != null)
        {
            // 25 items with page size 10 gives 3 pages; an empty array gives 0, which is raised to
            // 1 below.
            maxPage = Mathf.CeilToInt((float)mItemDatas.Length / getOnePageItems());
        }
        else
        {
            maxPage = 1;
        }
        if (maxPage == 0)
        {
            maxPage = 1;
        }
        if (txtObj != null)
        {
            tk2dUILabel txt = txtObj.GetComponent<tk2dUILabel>();
            txt.text = (curPage + 1).ToString() + "/" + maxPage.ToString();
        }

        if (Items != null && Items.Length > 0)
        {
            int pos = 0;
            if (mItemDatas != null)
            {
                // Stops at the page end or the data end, whichever comes first.
                for (int i = start; i < start + getOnePageItems() && i < mItemDatas.Length; ++i)
                {
                    if (pos < getOnePageItems())
                    {
                        // The three SetData overloads are called in turn: data only, with its
                        // absolute index, then with the total item count.
                        Items[pos].SetData(mItemDatas[i]);

                        Items[pos].SetData(mItemDatas[i], i);

                        Items[pos].SetData(mItemDatas[i], i, mItemDatas != null ? mItemDatas.Length : 0);

                    }
                    pos++;
                }
            }
            // Clears the slots past the data; on the last page of 25 items, slots 5 to 9 get null.
            for (int i = pos; i < getOnePageItems(); i++)
            {
                Items[i].SetData(null);

                Items[i].SetData(null, i);

                Items[i].SetData(null, i, mItemDatas != null ? mItemDatas.Length : 0);
            }
        }
        else
        {
            ShowTemplateData(start);
        }

        //重新布局
        if (itemContainer != null)
        {
            UIGrid grid = itemContainer.GetComponent<UIGrid>();
            if (grid != null)
            {
                // Asks both grid components to lay out the items again, since their data or
                // instances changed.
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

    public void ShowTemplateData(int start)
    {
        // Both branches size the array to faceMaxCount; from ShowData, Items is empty here, so
        // getOnePageItems() equals faceMaxCount and the loops fit the array.
        ItemsType[] tempItemsType = null;
        if (mItemDatas != null)
        {
            int faceMaxNow = faceMaxCount;
            tempItemsType = new ItemsType[faceMaxNow];

        }
        else
        {
            tempItemsType = new ItemsType[faceMaxCount];
        }
        //隐藏掉模板物体
        HideTemplateObjs();

        int i = 0;
        int pos = 0;
        if (mItemDatas != null && mItemDatas.Length > 0)
        {
            for (i = start; i < start + getOnePageItems() && i < mItemDatas.Length; i++)
            {
                if (pos < getOnePageItems())
                {
                    tempItemsType[pos] = new ItemsType();
                    tempItemsType[pos].obj = AddItem(mItemDatas[i], getTemplateObjIndex(i, mItemDatas[i]), i, pos);
                    tempItemsType[pos].index = getTemplateObjIndex(i, mItemDatas[i]);
                }
                pos++;
            }
        }
        
        // i carries on past the last data index, so each blank slot gets its own rising index;
        // starting at 20 with 25 items, blanks get 25 to 29.
        for (int j = pos; j < getOnePageItems(); j++)
        {
            tempItemsType[j] = new ItemsType();
            tempItemsType[j].obj = AddItem(null, getTemplateObjIndex(i, null), i, j);
            tempItemsType[j].index = getTemplateObjIndex(i, null);
            i++;
        }
        // Replaced only after every slot is built, because AddItem reads the previous mItemsType
        // to decide what to reuse.
        mItemsType = tempItemsType;

    }

    /// <summary>
    /// Reuses the slot's existing instance when its template index matches; otherwise destroys that
    /// instance and clones templateObjs[index], parents it under itemContainer and feeds it the
    /// data.
    /// </summary>
    protected GameObject AddItem(object itemData, int index,int mPageIndex,int indexInPage)
    {
        GameObject obj = null;
        // The reuse path returns early and leaves the instance's parent, name and transform as
        // they are.
        if (mItemsType != null && mItemsType.Length > indexInPage && mItemsType[indexInPage].index == index)
        {
            BaseItem item = mItemsType[indexInPage].obj.GetComponent<BaseItem>();
            item.SetData(itemData);
            item.SetData(itemData, mPageIndex);
            item.SetData(itemData, mPageIndex, mItemDatas != null ? mItemDatas.Length : 0);
            return mItemsType[indexInPage].obj;
        }
        else
        {
            if (mItemsType!=null && mItemsType.Length > indexInPage && mItemsType[indexInPage].index != index)
            {
                mItemsType[indexInPage].obj.SetActive(false);
                GameObject.Destroy(mItemsType[indexInPage].obj);
            }
            obj = GameObject.Instantiate(templateObjs[index]) as GameObject;
        }
        // Templates are hidden by HideTemplateObjs, so the clone must be activated.
        obj.SetActive(true);

        obj.name = "item" + indexInPage.ToString();

        // Parented under itemContainer so the grid lays it out; scale and position are reset after
        // parenting.
        obj.transform.parent = itemContainer.transform;

        obj.transform.localScale = Vector3.one;

        obj.transform.localPosition = Vector3.zero;
        BaseItem item1 = obj.GetComponent<BaseItem>();
        item1.SetData(itemData);
        item1.SetData(itemData, mPageIndex);
        item1.SetData(itemData, mPageIndex, mItemDatas != null ? mItemDatas.Length : 0);
        return obj;
    }

    public override void ShowData()
    {
        curPage = 0;
        startIndex = 0;
        ShowData(0);
    }

    /// <summary>
    /// Pairs a slot's instance with the template index it was cloned from, which AddItem compares
    /// to decide reuse.
    /// </summary>
    public class ItemsType
    {
        public GameObject obj;
        public Int32 index;
    }

    /// <summary>
    /// Returns a BaseItem in fixed-slot mode but a GameObject in template mode, so callers must
    /// check the type.
    /// </summary>
    public override object getBaseItem(int index)
    {
        if (Items != null && Items.Length > index)
        {
            return Items[index];
        }else if(mItemsType!=null && mItemsType.Length > index)
        {
            return  mItemsType [index].obj;
        }else
        {
            return null;
        }
    }
}
