/*
 * Keeps per-gift purchase counts keyed by gift id. UpdateTimes creates an entry at 1 or increments
 * it, and GetGiftLog returns null for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopGiftLogItem
{
    public int id;
    public int times;
}

public class ShopGiftLogLibrary
{
    //id，buy->time
    private Dictionary<int, ShopGiftLogItem> mGiftLogItems = new Dictionary<int, ShopGiftLogItem>();

    #region operations
    public void AddItem(ShopGiftLogItem item)
    {
        // Dictionary.Add throws on a duplicate id, so UpdateTimes is the call to use when an entry
        // may already exist.
        mGiftLogItems.Add(item.id,item);
    }

    public void UpdateTimes(int id)
    {
        ShopGiftLogItem log = GetGiftLog(id);
        if (log == null)
        {
            log = new ShopGiftLogItem();
            log.id = id;
            log.times = 1;
            mGiftLogItems.Add(id, log);
        }
        else
        {
            log.times++;
        }
    }

    public ShopGiftLogItem GetGiftLog(int id)
    {
        if (mGiftLogItems.ContainsKey(id))
        {
            return mGiftLogItems[id];
        }
        return null;
    }

    public void ClearAll()
    {
        mGiftLogItems.Clear();
    }
    #endregion
}
