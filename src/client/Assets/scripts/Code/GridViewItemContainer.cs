/*
 * Shows an array of item data in a scrollable tk2d grid and lets optional left and right buttons
 * step through it page by page. ShowData sizes the grid from the data count and maxPerLine,
 * installs GridCellForIndex as the cell source, reloads, then picks a scroll position.
 * GridCellForIndex maps each row and column back to a data index. The page field is shared:
 * ScrollViewDidScroll recomputes it from the scroll value, and the button handlers step it and
 * scroll to the result.
 */
using UnityEngine;

/// <summary>
/// 缓冲区
/// </summary>
public class GridViewItemContainer : ItemContainer {

    public tk2dUIGridView gridView;//GridView
    public tk2dUIItem leftBtn;//左翻页按钮
    public tk2dUIItem rightBtn;//右翻页按钮
    public bool isClearAllOnDisable = true; //关闭时是否清空物品
    /// <summary>
    /// Cells per row when scrolling horizontally, or per column when scrolling vertically; zero
    /// leaves the grid shape unchanged and logs an error.
    /// </summary>
    public int maxPerLine = 1;//每行最大个数

    /// <summary>
    /// When true, ShowData ignores any selected index and animates the content to its far end after
    /// reloading.
    /// </summary>
    public bool isScrollToEnd = false;//滚到最后
    private int newLineIndex;
    public int NewLineIndex
    {
        get {
            return newLineIndex;
        }
        set {
            newLineIndex = value;
        }
    }
    private int maxNumber;
    public int MaxNumber
    {
        get
        {
            return maxNumber;
        }
        set 
        {
            maxNumber = value;
        }
    }
    /// <summary>
    /// Fractional page estimate derived from the scroll value; the click handlers round it to a
    /// whole page.
    /// </summary>
    private float page = 0;//当前页

    private void Start() {
        gridView.cellTempObj.SetActive(false);
        //是否有更多按钮
        if (leftBtn != null) {
            leftBtn.OnClick += leftBtnClick;//左点击
            // Button states and page only follow scrolling when a left button exists.
            gridView.OnScroll += ScrollViewDidScroll;
        }
        if(rightBtn != null) {
            rightBtn.OnClick += rightBtnClick;//右点击
            // Sets the initial button states and page before any scroll has happened.
            ScrollViewDidScroll(null);
        }
    }

    private void OnDisable() {
        if (isClearAllOnDisable) {
            gridView.ClearAll();
        }
    }

    /// <summary>
    /// 针对操作左右按钮设置状态
    /// </summary>
    private void ScrollViewDidScroll(tk2dUIScrollableArea scrollView) {
        if (leftBtn != null) {
            Utility.SetUIItemState(leftBtn, (gridView.Value <= 0));
        }

        if (rightBtn != null) {
            Utility.SetUIItemState(rightBtn, (gridView.Value >= 1));
        }

        float totalWidth = gridView.ContentLength;
        float viewWidth = gridView.VisibleAreaLength;
        // Skips the update when the visible length is zero, which would divide by zero.
        if (viewWidth != 0) {
            //取最近页
            page = gridView.Value * (totalWidth / viewWidth - 1);
        }
    }

    /// <summary>
    /// 左按钮点击响应
    /// </summary>
    private void leftBtnClick() {
        if (page <= 0) return;

        page--;
        // Truncation snaps a fractional page to a whole one: from 1.6 the step gives 0.6, then 0.
        int n = (int)(page);
        if (n < 0) {
            n = 0;
        }
        page = n;
        gridView.SetCurrentPage(n, true);
    }

    /// <summary>
    /// 右按钮点击响应
    /// </summary>
    private void rightBtnClick() {
        if (page >= gridView.MaxPage()) return;

        page++;
        // From 1.4 the step gives 2.4, truncated to 2 and clamped to MaxPage.
        int n = (int)(page);
        if (n > gridView.MaxPage()) {
            n = gridView.MaxPage();
        }
        page = n;
        gridView.SetCurrentPage(n, true);
    }


    /// <summary>
    /// 重设
    /// </summary>
    public void Reset() {
        gridView.Reset();
        gridView.Value = 0;
    }

    /// <summary>
    /// 场景顶部
    /// </summary>
    public void GridViewTop() {
        gridView.SetCurrentPage(0, true);
    }

    /// <summary>
    /// 底部
    /// </summary>
    public void GridViewButtom() {
        gridView.SetCurrentPage(gridView.MaxPage(), true);
    }

    /// <summary>
    /// 重设偏移容器位置
    /// </summary>
    public void ResetContentContainerOffset() {
        gridView.Value = 0;
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    public override void ShowData() {
        if (mItemDatas != null) {
            // Kept so a plain refresh can return to the same scroll position further down.
            float lastValue = gridView.Value;
            if (isReset) {
                gridView.ClearAll();
                gridView.Reset();
            }
            if (mItemDatas.Length > 0) {
                gridView.EnableScroll();
            } else {
                gridView.DisableScroll();
            }
            if (maxPerLine != 0) {
                if (gridView.scrollAxes == tk2dUIScrollableArea.Axes.XAxis) {
                    gridView.NumberOfRows = maxPerLine;
                    // Example: 10 items with maxPerLine 4 give 4 rows and ceil(10 / 4) = 3
                    // columns.
                    gridView.numberOfCols = Mathf.CeilToInt(1f * mItemDatas.Length / maxPerLine);
                } else {
                    gridView.NumberOfRows = Mathf.CeilToInt(1f * mItemDatas.Length / maxPerLine);
                    gridView.numberOfCols = maxPerLine;
                    gridView.NewLineIndex = newLineIndex;
                    gridView.MaxNumber = maxNumber;
                }
            } else {
                Debug.LogError("GridViewItemContainer perLine == 0");
            }
            gridView.cellDelegate = GridCellForIndex;

			// Offset before ReloadData, used as the start of the scroll-to-end animation.
			Vector2 oldOffset = gridView.ContentContainerOffset;
            gridView.ReloadData(); //重新加载

            //移动最近页
            if (!isScrollToEnd) {
                // selIndex, inherited from ItemContainer, is a row or column to bring into view;
                // -1 means none.
                if (selIndex != -1) {
                    if (gridView.scrollAxes == tk2dUIScrollableArea.Axes.XAxis) {
                        gridView.ScrollToCol(selIndex);
                        gridView.ScrollViewDidScroll(gridView);
                    } else {
                        gridView.ScrollToRow(selIndex);                        
                        gridView.ScrollViewDidScroll(gridView);                        
                    }
                } else {
                    page = 0;
                    if (isReset && leftBtn != null) {
                        gridView.SetCurrentPage((int)page, false);
                    }
                }
            }

            //点击委托
            gridView.cellClickedDelegate -= this.cellClickedDelegate;
            // Removing first keeps repeated ShowData calls from adding the handler more than once.
            gridView.cellClickedDelegate += this.cellClickedDelegate;
            // Restores the earlier scroll value only on a refresh without a reset, selection or
            // scroll-to-end.
            if (!isScrollToEnd && !isReset && selIndex == -1) {
                gridView.Value = lastValue;
            }
            // Clears the selection so the next ShowData does not scroll to it again.
            selIndex = -1;
            if (!isScrollToEnd) {
                ScrollViewDidScroll(null);
            } else {
                Vector2 endOffset = Vector2.zero;
				if (gridView.scrollAxes == tk2dUIScrollableArea.Axes.XAxis) {
					// The end offset is the content length minus the visible length along the
					// scroll axis.
					endOffset.x = gridView.ContentLength - gridView.VisibleAreaLength;
				} else {
					endOffset.y = gridView.ContentLength - gridView.VisibleAreaLength;
				}
				// Sets the old offset briefly, then animates from there to the end over 0.4
				// seconds.
				gridView.SetContentOffsetInDuration(oldOffset, 0.04f);
				gridView.SetContentOffsetInDuration(endOffset, 0.4f);
            }
        }
    }

	private tk2dUIGridViewCell GridCellForIndex(tk2dUIGridView gridView, int row, int col) {

		// Reuses a cell from the grid when one is available and clones the inactive template
		// otherwise.
		BaseItem cell = (BaseItem)gridView.DequeueCell();
		if (null == cell) {
			GameObject cellObject = (GameObject)GameObject.Instantiate(gridView.cellTempObj);
			cellObject.gameObject.SetActive(true);

			cell = cellObject.GetComponent<BaseItem>();
		}

		object data = null;
		// Cells are numbered row by row on both axes: row 2, col 1 with 4 columns is index 9.
		// Cells past the data's end are hidden.
		if (mItemDatas != null && row * gridView.numberOfCols + col < mItemDatas.Length) {
			data = mItemDatas[row * gridView.numberOfCols + col];
			cell.mItemCount = (mItemDatas != null) ? mItemDatas.Length : 0;
			cell.gameObject.SetActive(true);
			cell.SetData(data);
			cell.SetData(data, row * gridView.numberOfCols + col);
			cell.SetData(data, row * gridView.numberOfCols + col, mItemDatas.Length);
		} else {
			cell.gameObject.SetActive(false);
		}

		return cell;
	}
 
    private void cellClickedDelegate(tk2dUIGridView gridView, tk2dUIGridViewCell cell) {
        // Selects the clicked cell, which is assumed to be a BaseItem.
        var cellss = cell as BaseItem;
        cellss.SetSelected();
    }
}
