/*
 * Stores one lucky-rank draw: ArenaLuckItem is a rank with its 1-based position, and
 * ArenaLuckLibrary is a reusable list of them plus the time of the last server reply. ArenaManager
 * refills the list by index after trimming it and stamps the time through dataReceived. canGet
 * compares that time with now on a day that turns over at 22:00, so a new request is allowed once
 * per such day.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaLuckItem {

    public int rank;
    public int index;
    public string name;
    /// <summary>
    /// A single BagItem is refreshed and returned on every read of item, so every caller shares and
    /// sees the same instance.
    /// </summary>
    public BagItem mItem = new BagItem();

    public BagItem item
    {
        get
        {
            // Reward id and count come from the PvpLuck config row numbered by index, and the item
            // config is looked up by that reward id.
            mItem.id = (uint)ConfigMgr.Instance.PvpLuck.configs[this.index].itemid;
            mItem.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)mItem.id];
            mItem.num = ConfigMgr.Instance.PvpLuck.configs[this.index].itemnum;
            return mItem;
        }
    }
}

public class ArenaLuckLibrary
{
    public int index;
    /// <summary>
    /// Server time of the last reply as set by dataReceived; 0 means no reply yet, which makes
    /// canGet true.
    /// </summary>
    private uint lastTime;
    public List<ArenaLuckItem> mArenaLuckList = new List<ArenaLuckItem>();

    public ArenaLuckItem GetItemAtIndex(int index)
    {
        if (index >= mArenaLuckList.Count || index < 0)
        {
            return null;
        }
        else
        {
            return mArenaLuckList[index];
        }
    }
    public void AddItem(ArenaLuckItem item)
    {
        mArenaLuckList.Add(item);
    }
    /// <summary>
    /// Returns null for a negative index and reuses an existing entry when the index is in range.
    /// Otherwise it appends one at the end, so callers fill indices in order from 0 after trimming.
    /// </summary>
    public ArenaLuckItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("ArenaLuck getItemAtIndexWillSetData index<0");
            return null;
        }
        ArenaLuckItem item = GetItemAtIndex(index);

        if (item == null)
        {
            item = new ArenaLuckItem();
            mArenaLuckList.Add(item);
        }
        return item;
    }
    /// <summary>
    /// Removes entries from the end until Count equals index. An index of 0 clears the list, and an
    /// index at or past Count changes nothing.
    /// </summary>
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("ArenaLuck removeAfterIndex index<0");
            return;
        }
        for (int i = mArenaLuckList.Count; i > index; i--)
        {
            mArenaLuckList.RemoveAt((i - 1));
        }
    }
    public void ClearAll()
    {
        mArenaLuckList.Clear();
    }
    public int GetItemCount()
    {
        return mArenaLuckList.Count;
    }
    public bool canGet
    {
        get
        {
            if (lastTime != 0)
            {
                System.DateTime nowtime = RoleManager.msInst.NowRealDateTime;

                System.DateTime tarTime = RoleManager.msInst.getTimeFromUint(lastTime);
                System.DateTime nowTime = System.DateTime.Now;
                System.DateTime tarTime1 = System.DateTime.Now;
                // From 22:00 on, a time counts as the next calendar day. A reply at 22:30 on the
                // 5th maps to the 6th; at 21:00 on the 6th the difference is 0 and the result is
                // false, while at 22:05 it maps to the 7th and the result is true.
                if (nowtime.Hour >= 22)
                {
                    nowTime = new System.DateTime(nowtime.Year, nowtime.Month, nowtime.Day) + new System.TimeSpan(0, 0, 24 * 3600);
                }
                else
                {
                    nowTime = new System.DateTime(nowtime.Year, nowtime.Month, nowtime.Day);
                }
                if (tarTime.Hour >= 22)
                {
                    tarTime1 = new System.DateTime(tarTime.Year, tarTime.Month, tarTime.Day) + new System.TimeSpan(0, 0, 24 * 3600);
                }
                else
                {
                    tarTime1 = new System.DateTime(tarTime.Year, tarTime.Month, tarTime.Day);
                }
                return (int)(nowTime - tarTime1).Days >= 1;
            }
            else
            {
                return true;
            }
        }
    }
    public void dataReceived()
    {
        lastTime = RoleManager.msInst.current_time;
    }
}
