/// <summary>
/// Tracks how many units of one bag item are still free to spend as strengthen material. itemNum is
/// the free count, and maxItemNum is the ceiling set at construction or at the last reset. Adding
/// consumes one unit and fails at zero, and removing gives one back and fails at the ceiling.
/// ResetStrengthMaterial commits by lowering the ceiling to the current count, after which
/// IsNullOrEmpty is true if nothing is left. For example, 5 units added twice give 3/5, and after a
/// reset 3/3.
/// </summary>
public class StrengthMaterial
{
    private int itemID;
    private int itemGid;
    private int itemNum;
    private int maxItemNum;

    public StrengthMaterial(int _itemID, int _itemGid, int _itemNum)
    {
        this.itemID = _itemID;
        this.itemGid = _itemGid;
        this.itemNum = _itemNum;
        this.maxItemNum = _itemNum;
    }

    public bool EqualsID(int _itemID)
    {
        return this.itemID == _itemID;
    }

    public bool EqualsGID(int _itemGid)
    {
        return this.itemGid == _itemGid;
    }

    public bool AddStrengthMaterial()
    {
        if (itemNum <= 0)
        {
            return false;
        }

        --itemNum;
        return true;
    }

    public bool RemoveStrengthMaterial()
    {
        if (itemNum >= maxItemNum)
        {
            return false;
        }

        ++itemNum;
        return true;
    }

    public void ResetStrengthMaterial()
    {
        maxItemNum = itemNum;
    }

    public int GetItemID()
    {
        return itemID;
    }

    public int GetItemNum()
    {
        return itemNum;
    }

    public int GetItemGID()
    {
        return itemGid;
    }

    public bool IsNullOrEmpty
    {
        get
        {
            return maxItemNum <= 0;
        }
    }

    public int GetMaxItemNum()
    {
        return maxItemNum;
    }

}
