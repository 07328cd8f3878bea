
/// <summary>
/// Base for bag grid cells: virtual no-op hooks that subclasses override, plus an action callback
/// for cell buttons.
/// </summary>
public delegate void BagGridViewCellActionDelegate(tk2dUIGridViewCell cell);

public class BagGridViewCell : tk2dUIGridViewCell
{
    public BagGridViewCellActionDelegate actionDelegate;

    public virtual void SetUIData(BagItem item) { }
    public virtual void SetEditing(bool editing) { }
    public virtual void SetSelected(bool selected) { }
    public virtual void SetUIItemParent(tk2dUIItem item) { }
}
