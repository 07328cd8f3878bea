/*
 * Holds VipDailyItem entries in a reusable list addressed by index. It follows a fetch-or-create
 * and trim-after-index pattern, and getLastList picks out the entries whose VIP level is at or
 * above the role's current level.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipDailyLibrary
{
    public List<VipDailyItem> mVipDailyList = new List<VipDailyItem>();

    public VipDailyItem GetItemAtIndex(int index)
    {
        if (index >= mVipDailyList.Count || index < 0)
        {
            return null;
        }
        return mVipDailyList[index];
    }

    public void AddItem(VipDailyItem item)
    {
        mVipDailyList.Add(item);
    }

    public VipDailyItem getItemAtIndexWillSetData(int index)
    {
        if (index <0)
        {
            Debug.LogError("VipDaily getItemAtIndexWillSetData index<0");
            return null;
        }
        VipDailyItem item = GetItemAtIndex(index);
        if (item == null)
        {
            // New items start at level 0 and are appended, so index and position match only when
            // indexes are requested in ascending order.
            item = new VipDailyItem();
            mVipDailyList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if(index<0)
        {
            Debug.LogError("VipDaily removeAfterIndex index<0");
            return;
        }
        // Trims the list to exactly index items; nothing is removed when index is at or past the
        // count.
        for (int i = mVipDailyList.Count; i > index; i--)
        {
            mVipDailyList.RemoveAt(i-1);
        }
    }
    public void ClearAll()
    {
        mVipDailyList.Clear();
    }
    public int GetItemCount()
    {
        return mVipDailyList.Count;
    }


    //外部调用的方法
    public List<VipDailyItem> getLastList()
    {
        List<VipDailyItem> lastlist = new List<VipDailyItem>();
        foreach (var item in mVipDailyList)
        {
            // Example: with role VIP 3 and levels 1 to 5 listed, the items for 3, 4 and 5 are
            // returned in list order.
            if (item.level >= RoleManager.msInst.RoleInfo.vip)
            {
                lastlist.Add(item);
            }
        }
        return lastlist;
    }
}
