/*
 * Shows the currently valid gifts from the shop manager in a single-row grid, one column per gift,
 * and rebuilds the grid each time the object is enabled. Cells are reused through DequeueCell; new
 * ones are instantiated from the grid's template and wired to MallGiftCellAction.
 */
using UnityEngine;

public class MallGiftUi : MonoBehaviour
{
    public tk2dUIGridView gridView;

    public ShopGiftLibrary mGiftLibrary;

    public MallGiftUiActionDelegate actionDelegate;

    private void Awake()
    {
        // Unity runs Awake before OnEnable, so these delegates are in place before the first
        // UpdateData calls ReloadData.
        gridView.cellDelegate = GridCellForIndex;
        gridView.cellClickedDelegate = GridCellTouched;
    }

    private void OnEnable()
    {
        UpdateData();
    }
    public void UpdateData()
    {
        mGiftLibrary = ShopManager.msInst.GiftLibrary.GetValidGiftLibrary();

        gridView.Reset();

        gridView.ClearAll();
        gridView.numberOfRows = 1;
        gridView.numberOfCols = mGiftLibrary.GetItemCount();
        gridView.ReloadData();
    }

    private tk2dUIGridViewCell GridCellForIndex(tk2dUIGridView gridView, int row, int col)
    {
        MallGiftCellUi cell = (MallGiftCellUi)gridView.DequeueCell();
        if (null == cell)
        {
            GameObject obj = Instantiate(gridView.cellTempObj) as GameObject;
            cell = obj.GetComponent<MallGiftCellUi>();
            cell.actionDelegate = this.MallGiftCellAction;
        }
        // The column index serves as the gift index because the grid has exactly one row.
        ShopGiftItem item = mGiftLibrary.GetItemAtIndex(col);
        cell.SetUIData(item);
        return cell;
    }

    private void GridCellTouched(tk2dUIGridView table, tk2dUIGridViewCell cell)
    {
        ShopGiftItem item = mGiftLibrary.GetItemAtIndex(cell.Col);
    }

    private void MallGiftCellAction(MallGiftCellUi cell)
    {
        if (actionDelegate != null)
        {
            ShopGiftItem item = mGiftLibrary.GetItemAtIndex(cell.Col);
            actionDelegate(this, item);
        }
    }

}
