/*
 * Lists copied bag items in a tk2d grid, two cards or four equipment pieces per row, and lets the
 * player filter them and pick one. SetLibraryData copies the items into mBagLibrary and
 * mOriginLibrary. UpdateSelectData refilters mBagLibrary from mOriginLibrary when filter lists
 * exist, sorts it, sets the row count and reloads the grid, whose callbacks map each row and
 * column to a library index through Pos2Index. The filter dialog converts checkbox indices to and
 * from the filter lists, and its confirm rebuilds the grid. A cell's confirm button reports the
 * item through selectedDelegate or pops the game state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectUi : MonoBehaviour
{
    /// <summary>
    /// Also the divisor for the card row count and the multiplier in Pos2Index;
    /// UpdateGridViewWithCard sets numberOfCols to the literal 2, so both must change together.
    /// </summary>
    const int CARD_COUNT_PER_ROW = 2;
    /// <summary>
    /// Same role for equipment; UpdateGridViewWithEquip sets numberOfCols to the literal 4.
    /// </summary>
    const int EQUIP_COUNT_PER_ROW = 4;

    public tk2dUIGridView gridView;
    public tk2dSprite sprTitle;

    /// <summary>
    /// Cloned by GetGridCell when the grid has no card cell to reuse.
    /// </summary>
    public SelectGridViewCardCell tempateCardCell;
    public SelectGridViewEquipCell templateEquipCell;

    /// <summary>
    /// Receives SM_Single with the confirmed item, or with null after the back button or the
    /// empty-list alert; when unset, those paths pop the game state instead.
    /// </summary>
    public SelectedItemDelegate selectedDelegate;


    /// <summary>
    /// 当前选择的item类型 currentType
    /// </summary>
    EItemPrimaryType mItemType = EItemPrimaryType.Card;

    /// <summary>
    /// 当前选择的item mode
    /// </summary>
    SelectUiMode mSelectMode;


    /// <summary>
    /// 包含评估筛选条件
    /// </summary>
    List<EItemEvaluationType> mFiltedEvaluations;

    /// <summary>
    /// 包含星级筛选条件
    /// </summary>
    List<EItemStarType> mFiltedStars;

    /// <summary>
    /// 特性筛选条件
    /// </summary>
    List<EItemProfType> mFiltedProfs;

    /// <summary>
    /// 保存的物品
    /// </summary>
    BagLibrary mBagLibrary = new BagLibrary();
    /// <summary>
    /// Unfiltered copy of the items; every filtered rebuild of mBagLibrary starts from this copy,
    /// so a new filter can widen the list as well as narrow it.
    /// </summary>
    BagLibrary mOriginLibrary = new BagLibrary();

    /// <summary>
    /// Indices into mBagLibrary that GridCellForPos marks as selected, checked per cell with
    /// IndexOf.
    /// </summary>
    List<int> mSelectedIndices = new List<int>();


    public EItemPrimaryType UiItemType
    {
        get
        {
            return mItemType;
        }
        // Setting the type only swaps the title sprite; the grid is redrawn by UpdateSelectData,
        // and types other than Card and Equip leave the title as it was.
        set
        {
            mItemType = value;

            switch (mItemType)
            {
                case EItemPrimaryType.Card:
                    sprTitle.SetSprite("word_hero");
                    break;
                case EItemPrimaryType.Equip:
                    sprTitle.SetSprite("word_equip");
                    break;
            }
        }
    }

    public SelectUiMode SelectMode
    {
        get
        {
            return mSelectMode;
        }
        set
        {
            mSelectMode = value;
        }
    }

    /// <summary>
    /// The filtered, sorted library that grid positions refer to, not the unfiltered copy.
    /// </summary>
    public BagLibrary BagLibrary
    {
        get
        {
            return mBagLibrary;
        }
    }

    /// <summary>
    /// The grid delegates are wired before the first UpdateSelectData, since the grid reads cell
    /// sizes and cells from them.
    /// </summary>
    void Awake()
    {
        gridView.cellSizeDelegate = GridCellSizeForPos;
        gridView.cellDelegate = GridCellForPos;
		gridView.cellClickedDelegate = GridCellTouched;

        UpdateSelectData();

    }

    void ShowUpdateTutorialData()
    {
        this.UpdateTutorialData();
    }

	void OnDisable()
	{
        this.ClearTutorialData();
        // Named by string like InvokeRepeating in OnEnable, so renaming ShowUpdateTutorialData
        // means changing both strings.
        CancelInvoke("ShowUpdateTutorialData");
        Events.msInst.RemoveEventListener(this);
	}

    void OnEnable()
    {
        // First refresh after 0.3 seconds, then every 0.3 seconds until OnDisable cancels it.
        InvokeRepeating("ShowUpdateTutorialData", 0.3f, 0.3f);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, ItemChange);
        // Reset so LateUpdate refreshes the tutorial once more on the second frame after each
        // enable.
        UpdateIndex = 0;
    }

    int UpdateIndex = 0;
    /// <summary>
    /// UpdateIndex goes 0 to 1, then 1 to 2, which triggers the one tutorial refresh, then 2 to 3,
    /// after which the test fails and nothing more happens.
    /// </summary>
    void LateUpdate()
    {
        if (UpdateIndex <= 2)
        {
            ++UpdateIndex;
            if( UpdateIndex == 2 )
                this.UpdateTutorialData();
        }
    }

    /// <summary>
    /// Rebuilds the grid from the copies taken in SetLibraryData; it does not read the bag again.
    /// </summary>
    void ItemChange(System.Object param)
    {
        UpdateSelectData();
    }
 

    #region 打开ui的host方法

    /// <summary>
    /// Copies the library twice so filtering can rebuild the shown list from an untouched copy; it
    /// does not redraw the grid, and an empty library raises the alert at once.
    /// </summary>
    public void SetLibraryData(BagLibrary library)
    {
        mBagLibrary.CleanAll();
        mBagLibrary.AddItemFromLibrary(library);

        mOriginLibrary.CleanAll();
        mOriginLibrary.AddItemFromLibrary(library);

        //数据个数为0
        if (mBagLibrary.GetItemCount() == 0)
        {
            EmptyMsg();
        }
        
    }

    /// <summary>
    /// Same as the library overload, taking a plain item list.
    /// </summary>
    public void SetLibraryData(List<BagItem> items)
    {
        mBagLibrary.CleanAll();
        mBagLibrary.AddItemFromList(items);

        mOriginLibrary.CleanAll();
        mOriginLibrary.AddItemFromList(items);

        //数据个数为0
        if (mBagLibrary.GetItemCount() == 0)
        {
            EmptyMsg();
        }
    }

    /// <summary>
    /// The alert's OK ends the selection as the back button does, but without clearing filters;
    /// item types other than Card and Equip get no alert.
    /// </summary>
    void EmptyMsg()
    {
        if (mItemType == EItemPrimaryType.Card)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100057, (a) => {   
                                  
                if (selectedDelegate != null)
                {
                    selectedDelegate(SelectUiMode.SM_Single, null);
                }
                else
                {
                    State.msInst.PopState();
                }

            });
        }
       else if (mItemType == EItemPrimaryType.Equip)
       {
           UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100058, (a) => {

                if (selectedDelegate != null)
                {
                    selectedDelegate(SelectUiMode.SM_Single, null);
                }
                else
                {
                    State.msInst.PopState();
                }
            });
        }
    }

    #endregion

    #region back button click


    /// <summary>
    /// Filters are dropped first, so UpdateSelectData stops refiltering and the next filter dialog
    /// starts from the empty lists of InitFilterData.
    /// </summary>
    void OnBackClick()
    {
        ClearFilterData();

        if (selectedDelegate != null)
        {
            selectedDelegate(SelectUiMode.SM_Single, null);
        }
        else
        {
            State.msInst.PopState();
        }
        
    }

    #endregion

    #region filter button click

    void OnFilterClick()
    {
        // Only mFiltedProfs is tested because InitFilterData and ClearFilterData always set all
        // three lists together.
        if (mFiltedProfs == null)
        {
            InitFilterData();
        }

        switch (mItemType)
        {
            case EItemPrimaryType.Card:
                ShowFilterCard();
                break;
            case EItemPrimaryType.Equip:
                ShowFilterEquip();
                break;
        }
    }

    /// <summary>
    /// The dialog is cleared before groups are added, so evaluations land at filterConditions[0]
    /// and professions at [1], the positions FilterUiCallback reads back.
    /// </summary>
    public void ShowFilterCard()
    {
        State.msInst.SetGameState(enumGameState.GS_Filter);

        FilterUi filterUi = UiTransmit.msInst.GetFilterTran().GetComponent<FilterUi>();
        filterUi.actionDelegate = FilterUiCallback;
        filterUi.ClearAll();

        FilterGroupUi groupEvaluations = filterUi.AddFilterCondition(FilterUiHelper.GetEvaluationTitle(), FilterUiHelper.GetEvaluationItems());
        FilterGroupUi groupProfs = filterUi.AddFilterCondition(FilterUiHelper.GetProfTitle(), FilterUiHelper.GetProfItems());
        groupEvaluations.checkboxGroup.SetSelectedIndices(Evaluations2Indices(mFiltedEvaluations));
        groupProfs.checkboxGroup.SetSelectedIndices(Profs2Indices(mFiltedProfs));
    }

    public void ShowFilterEquip()
    {
        State.msInst.SetGameState(enumGameState.GS_Filter);

        FilterUi filterUi = UiTransmit.msInst.GetFilterTran().GetComponent<FilterUi>();
        filterUi.actionDelegate = FilterUiCallback;
        filterUi.ClearAll();

        FilterGroupUi groupStars = filterUi.AddFilterCondition(FilterUiHelper.GetStarTitle(), FilterUiHelper.GetStarItems());
        FilterGroupUi groupProfs = filterUi.AddFilterCondition(FilterUiHelper.GetProfTitle(), FilterUiHelper.GetProfItems());
        // Base 3 must match Indices2Stars in FilterUiCallback; a star value of 4 becomes checkbox
        // 1 and back.
        groupStars.checkboxGroup.SetSelectedIndices(Stars2Indices(mFiltedStars, 3));
        groupProfs.checkboxGroup.SetSelectedIndices(Profs2Indices(mFiltedProfs));
    }

    /// <summary>
    /// Only Confirm changes the filters; the Card branch leaves mFiltedStars and the Equip branch
    /// leaves mFiltedEvaluations as they were, and GetFiltedItems treats an empty one as no
    /// restriction.
    /// </summary>
    public void FilterUiCallback(FilterUi filter, FilterUiAction action)
    {
        if (action == FilterUiAction.Confirm)
        {
            switch (mItemType)
            {
                case EItemPrimaryType.Card:
                    mFiltedEvaluations = Indices2Evaluation(filter.filterConditions[0].checkboxGroup.SelectedIndices());
                    mFiltedProfs = Indices2Profs(filter.filterConditions[1].checkboxGroup.SelectedIndices());
                    break;
                case EItemPrimaryType.Equip:
                    mFiltedStars = Indices2Stars(filter.filterConditions[0].checkboxGroup.SelectedIndices(), 3);
                    mFiltedProfs = Indices2Profs(filter.filterConditions[1].checkboxGroup.SelectedIndices());
                    break;
                case EItemPrimaryType.Reel:
                    mFiltedStars = Indices2Stars(filter.filterConditions[0].checkboxGroup.SelectedIndices(), 2);
                    break;
            }

            UpdateSelectData();
        }
    }

    #endregion



    #region Grid View处理

    public void UpdateSelectData()
    {
        switch (mItemType)
        {
            case EItemPrimaryType.Card:
                UpdateGridViewWithCard();
                break;
            case EItemPrimaryType.Equip:
                UpdateGridViewWithEquip();
                break;
        }
    }

    void UpdateGridViewWithCard()
    {
        // Filtering applies only once the filter dialog has created the lists; before that, or
        // after ClearFilterData, mBagLibrary is sorted and shown as it stands.
        if (mFiltedProfs != null)
        {
            List<BagItem> itemList = GetFiltedItems(mOriginLibrary);
            mBagLibrary.CleanAll();
            mBagLibrary.AddItemFromList(itemList);
        }

        mBagLibrary.SortCard();

        int rowCount = 0;
        int count = mBagLibrary.GetItemCount();

        if (count > 0)
        {
            // Ceiling division: 5 cards give 5 / 2 + 1 = 3 rows, 4 cards give 2; an empty library
            // keeps 0 rows.
            rowCount = (count % CARD_COUNT_PER_ROW == 0) ? count / CARD_COUNT_PER_ROW : count / CARD_COUNT_PER_ROW + 1;
        }

        gridView.ClearAll();

        gridView.Reset();
        gridView.numberOfCols = 2;
        gridView.numberOfRows = rowCount;
        gridView.firstPosition = new Vector2(5, 5);
        gridView.spacing = 16;
        // ReloadData comes last so it reads the new columns, rows, origin and spacing.
        gridView.ReloadData();
    }

    void UpdateGridViewWithEquip()
    {
        if (mFiltedProfs != null)
        {
            List<BagItem> itemList = GetFiltedItems(mOriginLibrary);
            mBagLibrary.CleanAll();
            mBagLibrary.AddItemFromList(itemList);
        }

        mBagLibrary.SortEquip();



        int rowCount = 0;
        int count = mBagLibrary.GetItemCount(); ;

        if (count > 0)
        {
            // 9 items give 9 / 4 + 1 = 3 rows, the last holding one item; 8 give exactly 2.
            rowCount = (count % EQUIP_COUNT_PER_ROW == 0) ? count / EQUIP_COUNT_PER_ROW : count / EQUIP_COUNT_PER_ROW + 1;
        }

        gridView.ClearAll();

        gridView.Reset();
        gridView.numberOfCols = 4;
        gridView.numberOfRows = rowCount;
        gridView.firstPosition = new Vector2(40, 0);
        gridView.spacing = 40;
        gridView.ReloadData();
    }

    /// <summary>
    /// Reuses a cell from the grid's queue when there is one, else clones the template; only new
    /// clones get actionDelegate, since reused cells keep the one set when they were made.
    /// </summary>
    SelectGridViewCell GetGridCell(int row, int col)
    {
        SelectGridViewCell selCell = null;

        switch (mItemType)
        {
            case EItemPrimaryType.Card:
                SelectGridViewCardCell cardCell = (SelectGridViewCardCell)gridView.DequeueCell();
                if (null == cardCell)
                {
                    GameObject go = Instantiate(tempateCardCell.gameObject) as GameObject;
                    cardCell = go.GetComponent<SelectGridViewCardCell>();
                    cardCell.actionDelegate = GridViewCellSelectedConfirm;
                }

				selCell = cardCell;
                break;
            case EItemPrimaryType.Equip:
                SelectGridViewEquipCell equipCell = (SelectGridViewEquipCell)gridView.DequeueCell();
                if (null == equipCell)
                {
                    GameObject go = Instantiate(templateEquipCell.gameObject) as GameObject;
                    equipCell = go.GetComponent<SelectGridViewEquipCell>();
                    equipCell.actionDelegate = GridViewCellSelectedConfirm;
                }

				selCell = equipCell;
                break;
        }

        return selCell;
    }

    /// <summary>
    /// Maps the grid position through Pos2Index to an index in the filtered, sorted mBagLibrary.
    /// </summary>
    BagItem GetBagItem(int row, int col)
    {
        int index = Pos2Index(row, col);

        BagItem item = mBagLibrary.GetItemAtIndex(index);

        return item;
    }

    bool SelectedBagItem(int row, int col)
    {
        int index = Pos2Index(row, col);

        bool selected = mSelectedIndices.IndexOf(index) == -1 ? false : true;

        return selected;
    }

    /// <summary>
    /// Row-major index: row 2, column 1 gives 2 * 4 + 1 = 9 for equipment and 2 * 2 + 1 = 5 for
    /// cards; other item types give 0.
    /// </summary>
    int Pos2Index(int row, int col)
    {
        int index = 0;

        switch (mItemType)
        {
            case EItemPrimaryType.Card:
                index = row * CARD_COUNT_PER_ROW + col;
                break;
            case EItemPrimaryType.Equip:
                index = row * EQUIP_COUNT_PER_ROW + col;
                break;
        }

        return index;
    }

    // Determines the size of a cell in a grid view.
    Vector2 GridCellSizeForPos(tk2dUIGridView gridView, int row, int col)
    {
        Vector2 size = Vector2.zero;

        switch (mItemType)
        {
            case EItemPrimaryType.Card:
                size.x = 450.0f;
                size.y = 150.0f;
                break;
            case EItemPrimaryType.Equip:
                size.x = 180.0f;
                size.y = 310.0f;
                break;
        }

        return size;
    }

    // Get the cell data and display it on guistate.
    tk2dUIGridViewCell GridCellForPos(tk2dUIGridView gridView, int row, int col)
    {
        SelectGridViewCell cell = GetGridCell(row, col);

        BagItem item = GetBagItem(row, col);

        bool selected = SelectedBagItem(row, col);

        // The shown cell subclasses hide themselves when the item is null, which covers empty
        // slots in the last row.
        cell.SetUIData(item);
        cell.SetSelected(selected);

        return cell;
    }
    #endregion

    /// <summary>
    /// A tap on the cell body only shows the item's tips; choosing the item goes through the cell's
    /// confirm button.
    /// </summary>
    void GridCellTouched(tk2dUIGridView gridView, tk2dUIGridViewCell cell)
    {
        BagItem item = GetBagItem(cell.Row, cell.Col);

		TipsManager.Instance.ShowTips(item);
    }

	// 点击确认选择的按钮
	void GridViewCellSelectedConfirm(SelectGridViewCell cell, SelectGridViewCellAction action)
	{
        if (action == SelectGridViewCellAction.SELECTED_CONFIRM)
        {
            // Reports the item only in single mode with a delegate; every other case pops the
            // state without reporting anything.
            if (mSelectMode == SelectUiMode.SM_Single && selectedDelegate != null)
            {
                int index = Pos2Index(cell.Row, cell.Col);
                BagItem item = mBagLibrary.GetItemAtIndex(index);

                selectedDelegate(SelectUiMode.SM_Single, item);
            }
            else
            {
                State.msInst.PopState();
            }
        }
	}

	#region 与filter结果的转换

    /// <summary>
    /// 未指定评估filter时，评估的默认值
    /// </summary>
    void InitFilterData()
    {
        // Empty lists mean no restriction, since GetFiltedItems swaps an empty list for every
        // value of that kind.
        mFiltedEvaluations = new List<EItemEvaluationType>();

        mFiltedStars = new List<EItemStarType>();

        mFiltedProfs = new List<EItemProfType>();
    }

    /// <summary>
    /// Setting the lists to null makes UpdateSelectData skip filtering and OnFilterClick recreate
    /// them.
    /// </summary>
    void ClearFilterData()
    {
        if (mFiltedProfs != null)
        {
            mFiltedProfs.Clear();
            mFiltedProfs = null;
        }

        if (mFiltedEvaluations != null)
        {
            mFiltedEvaluations.Clear();
            mFiltedEvaluations = null;
        }

        if (mFiltedStars != null)
        {
            mFiltedStars.Clear();
            mFiltedStars = null;
        }
    }

    /// <summary>
    /// Professions start at 1 in checkbox order: value 1 becomes checkbox 0 and value 3 becomes
    /// checkbox 2; Indices2Profs adds the 1 back.
    /// </summary>
    List<int> Profs2Indices(List<EItemProfType> profs)
    {
        List<int> indices = new List<int>();
        foreach (EItemProfType type in profs)
        {
            indices.Add((int)type - 1);
        }

        return indices;
    }

    List<EItemProfType> Indices2Profs(List<int> indices)
    {
        List<EItemProfType> profs = new List<EItemProfType>();
        foreach (int index in indices)
        {
            profs.Add((EItemProfType)(index + 1));
        }

        return profs;
    }

    /// <summary>
    /// Checkbox order runs opposite to the enum: index = 4 - value, so value 4 is checkbox 0 and
    /// value 1 is checkbox 3; the same formula turns an index back.
    /// </summary>
    List<int> Evaluations2Indices(List<EItemEvaluationType> evalutions)
    {
        List<int> indices = new List<int>();
        foreach (EItemEvaluationType type in evalutions)
        {
            indices.Add(4 - (int)type);
        }

        return indices;
    }

    List<EItemEvaluationType> Indices2Evaluation(List<int> indices)
    {
        List<EItemEvaluationType> evalutions = new List<EItemEvaluationType>();
        foreach (int index in indices)
        {
            evalutions.Add((EItemEvaluationType)(4 - index));
        }

        return evalutions;
    }

    /// <summary>
    /// The checkbox index is the star value minus baseStar; with base 3, value 5 is checkbox 2, and
    /// Indices2Stars adds baseStar back.
    /// </summary>
    List<int> Stars2Indices(List<EItemStarType> stars, int baseStar)
    {
        List<int> indices = new List<int>();
        foreach (EItemStarType type in stars)
        {
            indices.Add((int)type - baseStar);
        }

        return indices;
    }

    List<EItemStarType> Indices2Stars(List<int> indices, int baseStar)
    {
        List<EItemStarType> stars = new List<EItemStarType>();
        foreach (int index in indices)
        {
            stars.Add((EItemStarType)(index + baseStar));
        }

        return stars;
    }

    /// <summary>
    /// Needs all three filter lists non-null, as InitFilterData leaves them; an empty list is
    /// replaced by a fresh list of all its values rather than filled, so the stored filter stays
    /// empty.
    /// </summary>
    List<BagItem> GetFiltedItems(BagLibrary library)
    {
        List<EItemEvaluationType> filtedEvaluations = mFiltedEvaluations;
        if (filtedEvaluations.Count == 0)
        {
            filtedEvaluations = new List<EItemEvaluationType>();
            filtedEvaluations.Add(EItemEvaluationType.C);
            filtedEvaluations.Add(EItemEvaluationType.B);
            filtedEvaluations.Add(EItemEvaluationType.A);
            filtedEvaluations.Add(EItemEvaluationType.S);
        }

        List<EItemStarType> filtedStars = mFiltedStars;
        if (filtedStars.Count == 0)
        {
            filtedStars = new List<EItemStarType>();
            filtedStars.Add(EItemStarType.two);
            filtedStars.Add(EItemStarType.three);
            filtedStars.Add(EItemStarType.four);
            filtedStars.Add(EItemStarType.five);
        }

        List<EItemProfType> filtedProfesstion = mFiltedProfs;
        if (mFiltedProfs.Count == 0)
        {
            filtedProfesstion = new List<EItemProfType>();
            filtedProfesstion.Add(EItemProfType.zhanshi);
            filtedProfesstion.Add(EItemProfType.fashi);
            filtedProfesstion.Add(EItemProfType.cike);
            filtedProfesstion.Add(EItemProfType.fuzhu);
            filtedProfesstion.Add(EItemProfType.gongjian);
        }

        // Cards pass every star and equipment every evaluation unless those lists were set by a
        // confirm.
        List<BagItem> filtedItems = library.FilterItemByConditions(filtedProfesstion, filtedEvaluations, filtedStars);

        return filtedItems;
    }
	#endregion

}
