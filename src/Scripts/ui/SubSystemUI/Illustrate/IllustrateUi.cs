/*
 * Runs the bestiary screen: a scrolling column of category toggles and a one-row grid of the
 * monsters in the selected category. Awake builds one IllustrateCategoryUi per category from
 * SystemManager, stacks them in the scroll area and selects the first. Choosing a category reloads
 * mIllustrateItems. The grid callbacks index that list by column to fill cells and to open the
 * detail view on a click.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图鉴切换中心Ui
/// </summary>
public class IllustrateUi : MonoBehaviour
{
    #region Inspector Data

    public tk2dUIScrollableArea categoryScrollView;
    public tk2dUIToggleButtonGroup tglGrpCategory;
    public IllustrateCategoryUi categoryTemplate;
    public tk2dUIGridView characterGridView;

    #endregion

    #region member field

    List<IllustrateCategory> mMonsterCategories;
    List<IllustrateItem> mIllustrateItems;
    /// <summary>
    /// Kept in the same order as mMonsterCategories, which lets a toggle index be used as a
    /// category index.
    /// </summary>
    List<IllustrateCategoryUi> mCategoryUis = new List<IllustrateCategoryUi>();

    #endregion

    #region member function

    #region Initial
    /// <summary>
    /// Awake阶段进行初始化
    /// </summary>
    void Awake ()
    {
        // The delegates are set before any ReloadData, so the grid can request cells from the
        // first load on.
        characterGridView.cellDelegate = GridCellForPos;
        characterGridView.cellClickedDelegate = GridCellTouched;

        ClearAllCategory();

        InitCategoryUis();

        LayoutCategoryUi();

        // Only selects and loads a category when the toggle group has buttons.
        if( tglGrpCategory.ToggleBtns.Length > 0 )
        {
            tglGrpCategory.SelectedIndex = 0; 
            UpdateIllustrateItemData( tglGrpCategory.SelectedIndex );
        }


    }

    /// <summary>
    /// 初始化机型分类的UI
    /// </summary>
    private void InitCategoryUis()
    {
        mMonsterCategories = SystemManager.msInst.GetMonsterCategories();
        foreach(var category in mMonsterCategories )
        {
            GameObject cateUiObj = Object.Instantiate(categoryTemplate.gameObject) as GameObject;
            IllustrateCategoryUi cateUi = cateUiObj.GetComponent<IllustrateCategoryUi>();
            cateUi.SetUIData(category.Race);
            mCategoryUis.Add( cateUi );
        }

        LayoutCategoryUi();
    }

    /// <summary>
    /// 清除所有的分类
    /// </summary>
    private void ClearAllCategory()
    {
        for (int i = 0; i < mCategoryUis.Count; i++)
        {
            Object.Destroy(mCategoryUis[i]);
        }
        mCategoryUis.Clear();
    }

    /// <summary>
    /// 排列机型分类
    /// </summary>
    private void LayoutCategoryUi()
    {
        // Entries start 5 units down and each takes 50 units plus a 10-unit gap. With three
        // categories they sit at y = -5, -65 and -125, and the content length is 5 + 3 × 60 = 185.
        float pos = 5;
        List<tk2dUIToggleButton> btns = new List<tk2dUIToggleButton>();
        for( int i = 0 ; i < mCategoryUis.Count; ++i )
        {
            IllustrateCategoryUi cate = mCategoryUis[i];

            cate.transform.parent = categoryScrollView.contentContainer.transform;
            cate.transform.localPosition = new Vector3(0, -pos, 0);
            cate.GetComponent<tk2dUIItem>().UpdateParent();

            btns.Add(cate.GetComponent<tk2dUIToggleButton>());

            pos += 50;
            pos += 10;
        }

        categoryScrollView.ContentLength = pos;
        // The buttons are added to the content container's group in list order, so button i stands
        // for category i.
        categoryScrollView.contentContainer.GetComponent<tk2dUIToggleButtonGroup>().AddNewToggleButtons(btns.ToArray());
    }
    #endregion

    /// <summary>
    /// 更新对应分类的所有图鉴Item
    /// </summary>
    /// <param name="index"></param>
    private void UpdateIllustrateItemData( int index )
    {
        // An index outside the category list leaves the grid showing the previous category.
        if (index >= 0 && index < mMonsterCategories.Count)
        {
            var category = mMonsterCategories[index];
            mIllustrateItems = SystemManager.msInst.GetMonstersInCategory(category.id);

            characterGridView.ClearAll();
            characterGridView.Reset();
            // One row with one column per monster, so GridCellForPos and GridCellTouched index
            // mIllustrateItems by column.
            characterGridView.numberOfRows = 1;
            characterGridView.numberOfCols = mIllustrateItems.Count;
            characterGridView.ReloadData();
        }

    }


    #region 事件处理
    private void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    private void OnCategoryChange( tk2dUIToggleButtonGroup toggleGroup )
    {
        UpdateIllustrateItemData( tglGrpCategory.SelectedIndex );
    }


    #region CallBack
    /// <summary>
    /// gridview request cell
    /// </summary>
    /// <param name="gridView"></param>
    /// <param name="row"></param>
    /// <param name="col"></param>
    /// <returns></returns>
    tk2dUIGridViewCell GridCellForPos(tk2dUIGridView gridView, int row, int col)
    {
        // Reuses a dequeued cell when the grid has one, otherwise clones the grid's cell template.
        var cell = gridView.DequeueCell() as IllustrateGridViewCell;
        if (null == cell)
        {
            var obj = Object.Instantiate(gridView.cellTempObj) as GameObject;
            cell = obj.GetComponent<IllustrateGridViewCell>();

        }

        IllustrateItem item = mIllustrateItems[col];
        cell.UpdateUIData(  item.id , item.name ,item.desc);
        cell.gameObject.SetActive(true);

        return cell;

    }
    /// <summary>
    /// 点击按钮后的行为
    /// </summary>
    /// <param name="table"></param>
    /// <param name="cell"></param>
    void GridCellTouched(tk2dUIGridView table, tk2dUIGridViewCell cell)
    {
        IllustrateItem currentItem = mIllustrateItems[cell.Col];
        UiTransmit.msInst.GetAlertUi().ShowMonsterDetailUi(currentItem);
    }
    #endregion

    #endregion
    #endregion
}
