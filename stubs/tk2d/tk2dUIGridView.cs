// Stand-in for 2D Toolkit's tk2dUIScrollableArea and the game's grid/page views built on it (tk2dUIGridView,
// tk2dUIGridViewCell, tk2dUIPageView). Nothing is dragged: Value (0..1) places the content container along the scroll
// axis and raises OnScroll. ReloadData asks cellDelegate for the cell at every row and column (sizes from
// cellSizeDelegate, or cellSize), parents each cell under the content container, lays it out from firstPosition with
// spacing, and hooks a tap on the cell (its tk2dUIItem, added if missing) to cellClickedDelegate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public enum Axes { XAxis, YAxis }
    public Axes scrollAxes = Axes.YAxis;
    public GameObject contentContainer;
    [SerializeField] float contentLength, visibleAreaLength = 100f;
    float value, tweenFrom, tweenTo, tweenTime, tweenElapsed = -1f;
    public event Action<tk2dUIScrollableArea> OnScroll;

    public float ContentLength { get { return contentLength; } set { contentLength = value; Place(); } }
    public float VisibleAreaLength { get { return visibleAreaLength; } set { visibleAreaLength = value; Place(); } }

    public float Value
    {
        get { return value; }
        set
        {
            tweenElapsed = -1f;
            float v = Mathf.Clamp01(value);
            if (v == this.value) return;
            this.value = v;
            Place();
            // Only OnScroll is raised here; the 2D Toolkit area also moves its scroll bar and
            // calls its SendMessage target's scroll method, and this stub has neither.
            if (OnScroll != null) OnScroll(this);
        }
    }

    float Range { get { return Mathf.Max(0f, contentLength - visibleAreaLength); } }

    public Vector2 ContentContainerOffset
    {
        get { float o = value * Range; return scrollAxes == Axes.XAxis ? new Vector2(o, 0) : new Vector2(0, o); }
    }

    void Place()
    {
        if (contentContainer == null) return;
        Vector3 p = contentContainer.transform.localPosition;
        if (scrollAxes == Axes.XAxis) p.x = -value * Range; else p.y = value * Range;
        contentContainer.transform.localPosition = p;
    }

    // Scrolls so the content is offset by the given amount along the axis, reaching it after the given time.
    public void SetContentOffsetInDuration(Vector2 offset, float duration)
    {
        float o = scrollAxes == Axes.XAxis ? offset.x : offset.y;
        ScrollTo(Range > 0 ? o / Range : 0f, duration);
    }

    protected void ScrollTo(float v, float duration)
    {
        if (duration <= 0f) { Value = v; return; }
        tweenFrom = value; tweenTo = v; tweenTime = duration; tweenElapsed = 0f;
    }

    protected virtual void Update()
    {
        if (tweenElapsed < 0f) return;
        tweenElapsed += Time.deltaTime;
        float k = Mathf.Clamp01(tweenElapsed / tweenTime), e = tweenElapsed;
        Value = Mathf.Lerp(tweenFrom, tweenTo, k);
        tweenElapsed = k < 1f ? e : -1f;
    }
}

public class tk2dUIGridViewCell : MonoBehaviour
{
    public int Row { get; internal set; }
    public int Col { get; internal set; }
    internal tk2dUIGridView view;

    internal void Tapped() { if (view != null && view.cellClickedDelegate != null) view.cellClickedDelegate(view, this); }
}

public class tk2dUIGridView : tk2dUIScrollableArea
{
    public tk2dUIGridViewCellDelegate cellDelegate;
    public tk2dUIGridViewCellSizeDelegate cellSizeDelegate;
    public tk2dUIGridViewCellClickdDelegate cellClickedDelegate;
    public GameObject cellTempObj;
    public tk2dUIItem backgroundUIItem;
    public int numberOfRows, numberOfCols;
    public Vector2 cellSize = new Vector2(100, 100);
    public Vector2 firstPosition;
    public float spacing;
    public int NewLineIndex { get; set; }
    public int MaxNumber { get; set; }
    public bool ScrollEnabled { get; private set; } = true;
    readonly List<tk2dUIGridViewCell> cells = new List<tk2dUIGridViewCell>(), queue = new List<tk2dUIGridViewCell>();
    float[] rowY = new float[1], colX = new float[1];

    public int NumberOfRows { get { return numberOfRows; } set { numberOfRows = value; } }
    public int NumberOfCols { get { return numberOfCols; } set { numberOfCols = value; } }

    // A cell from the reuse queue (shown again), or null when the caller must make one.
    public tk2dUIGridViewCell DequeueCell()
    {
        if (queue.Count == 0) return null;
        tk2dUIGridViewCell c = queue[0];
        queue.RemoveAt(0);
        c.gameObject.SetActive(true);
        return c;
    }

    public void ReloadData()
    {
        queue.AddRange(cells);
        cells.Clear();
        if (cellDelegate != null)
            for (int r = 0; r < numberOfRows; r++)
                for (int c = 0; c < numberOfCols; c++)
                {
                    tk2dUIGridViewCell cell = cellDelegate(this, r, c);
                    if (cell == null) continue;
                    queue.Remove(cell);
                    cell.Row = r; cell.Col = c;
                    if (cell.view == null)
                    {
                        tk2dUIItem item = cell.GetComponent<tk2dUIItem>();
                        if (item == null) item = cell.gameObject.AddComponent<tk2dUIItem>();
                        item.OnClick += cell.Tapped;
                    }
                    cell.view = this;
                    cell.transform.parent = (contentContainer != null ? contentContainer : gameObject).transform;
                    cells.Add(cell);
                }
        foreach (tk2dUIGridViewCell c in queue) c.gameObject.SetActive(false);
        Layout();
    }

    // Places the cells row by row (a new row starts at item NewLineIndex) and measures the content along the axis.
    void Layout()
    {
        int extra = NewLineIndex > 0 && numberOfCols > 0 && NewLineIndex % numberOfCols != 0 ? 1 : 0;
        rowY = new float[numberOfRows + extra + 1];
        colX = new float[numberOfCols + 1];
        rowY[0] = firstPosition.y; colX[0] = firstPosition.x;
        for (int r = 0; r < rowY.Length - 1; r++) rowY[r + 1] = rowY[r] + Size(Math.Min(r, numberOfRows - 1), 0).y + spacing;
        for (int c = 0; c < numberOfCols; c++) colX[c + 1] = colX[c] + Size(0, c).x + spacing;
        foreach (tk2dUIGridViewCell cell in cells)
        {
            int r = cell.Row + (extra > 0 && cell.Row * numberOfCols + cell.Col >= NewLineIndex ? 1 : 0);
            cell.transform.localPosition = new Vector3(colX[cell.Col], -rowY[r], cell.transform.localPosition.z);
        }
        ContentLength = scrollAxes == Axes.XAxis ? colX[numberOfCols] : rowY[rowY.Length - 1];
    }

    Vector2 Size(int r, int c) { return cellSizeDelegate != null && r >= 0 ? cellSizeDelegate(this, r, c) : cellSize; }

    public void ScrollViewDidScroll(tk2dUIScrollableArea area) { Layout(); }

    public void ClearAll()
    {
        foreach (tk2dUIGridViewCell c in cells) if (c != null) Destroy(c.gameObject);
        foreach (tk2dUIGridViewCell c in queue) if (c != null) Destroy(c.gameObject);
        cells.Clear(); queue.Clear();
    }

    public void Reset() { Value = 0f; }

    public tk2dUIGridViewCell GridCellAtPosition(int row, int col) { return cells.Find(c => c.Row == row && c.Col == col); }

    public Vector3 GetTouchedPointInWorld() { return tk2dUIManager.Instance.touchedPoint; }

    public void ScrollToRow(int row) { ScrollToLine(rowY, row); }

    public void ScrollToCol(int col) { ScrollToLine(colX, col); }

    void ScrollToLine(float[] at, int i)
    {
        float range = ContentLength - VisibleAreaLength;
        Value = range > 0 ? at[Mathf.Clamp(i, 0, at.Length - 1)] / range : 0f;
    }

    public void Scroll2End() { Value = 1f; }

    public int MaxPage() { return VisibleAreaLength > 0 ? Mathf.Max(0, Mathf.CeilToInt(ContentLength / VisibleAreaLength) - 1) : 0; }

    public void SetCurrentPage(int page, bool animated)
    {
        float pages = VisibleAreaLength > 0 ? ContentLength / VisibleAreaLength - 1 : 0;
        ScrollTo(pages > 0 ? page / pages : 0f, animated ? 0.3f : 0f);
    }

    public void EnableScroll() { ScrollEnabled = true; }

    public void DisableScroll() { ScrollEnabled = false; }
}

public class tk2dUIPageView : tk2dUIGridView { }
