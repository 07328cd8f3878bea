/*
 * ThiefItem holds one thief's server fields and derives display values from the thief config,
 * indexed by monsterId, and from the friend list. ThiefLibrary is the ordered list of these items,
 * which ThiefManager overwrites slot by slot and truncates. SortThiefItem orders that list so that
 * unexpired, uncaptured thieves come first and later find times lead within each group.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThiefItem
{
    public int id;
    public int monsterId;
    public int monsterLevel;
    public bool isSelf;
    public ulong friendId;
    public string friendName;
    public int instance;
    public ThiefState state;
    public string CapturedName;
    public ulong captureId;
    public uint findtime;
    public int killedtimes;
    public int cardId
    {
        get
        {
            // Requires friendId to match an entry in the friend list, since friendItem returns
            // null otherwise.
            return friendItem.cardId;
        }
    }

    public FriendItem friendItem
    {
        get
        {
            // Linear scan over the friend list on every access; returns the first entry whose uid
            // equals friendId.
            List<FriendItem> list = FriendManager.msInst.FriendItemLibray.mFriendList;
            foreach (FriendItem item in list)
            {
                if (item.uid == friendId)
                {
                    return item;
                }
            }
            return null;
        }
    }

    public string monsterIcon
    {
        get
        {
            return ConfigMgr.Instance.ThiefThief.configs[monsterId].head;
        }
    }

    public string monsterName
    {
        get
        {
            return ConfigMgr.Instance.ThiefThief.configs[monsterId].name;
        }
    }

    public int star
    {
        get
        {
            return ConfigMgr.Instance.ThiefThief.configs[monsterId].star;
        }
    }

    public int power
    {
        get
        {
            return ConfigMgr.Instance.ThiefThief.configs[monsterId].vitality;
        }
    }

    public bool isOutTime
    {
        get
        {
            // A thief expires 3600 seconds after findtime. For example, findtime 10000 at current
            // time 13000 gives 600 (still active), and at 14000 gives -400 (expired).
            int time = (int)(findtime - RoleManager.msInst.current_time) + 3600;
            return time < 0;
        }
    }

    public ThiefThiefConfig thiefConfig
    {
        get
        {
            return ConfigMgr.Instance.ThiefThief.configs[monsterId];
        }
    }
}

public class ThiefLibrary
{
    /// <summary>
    /// Order matters: ThiefManager fills slots by index and truncates from a given index.
    /// </summary>
    public List<ThiefItem> mThiefList = new List<ThiefItem>();
    SortThiefItem sortThiefItem =new SortThiefItem();

    public ThiefItem GetItemAtIndex(int index)
    {
        if (index >= mThiefList.Count||index<0)
        {
            return null;
        }
        return mThiefList[index];
    }

    public void AddItem(ThiefItem item)
    {
        mThiefList.Add(item);
    }

    /// <summary>
    /// Returns the item at index if there is one, otherwise appends a new item. The new item lands
    /// at index only when index equals Count; a larger index still appends at the end.
    /// </summary>
    public ThiefItem getItemAtIndexWillSetData(int index)
    {
        if (index<0)
        {
            Debug.LogError("Thief getItemAtIndexWillSetData index<0");
            return null;
        }
        ThiefItem item = GetItemAtIndex(index);
        if (item==null)
        {
            item = new ThiefItem();
            mThiefList.Add(item);
        }
        return item;
    }

    public ThiefItem getItemById(int id)
    {
        foreach (ThiefItem item in mThiefList)
        {
            if (item.id==id)
            {
                return item;
            }
        }
        // When no item has this id, a blank item, whose id is not yet set, is appended for the
        // caller to fill.
        return getItemAtIndexWillSetData(mThiefList.Count);
    }

    /// <summary>
    /// Keeps the first index items and removes the rest from the end. An index of Count or more
    /// removes nothing; for example, Count 5 with index 3 removes slots 4 and then 3.
    /// </summary>
    public void removeAfterIndex(int index)
    {
        if (index<0)
        {
            Debug.LogError("Thief removeAfterIndex index<0");
            return;
        }
        for (int i = mThiefList.Count; i > index; i--)
        {
            mThiefList.RemoveAt(i - 1);
        }
    }

    public void ClearAll()
    {
        mThiefList.Clear();
    }

    public int GetItemCount()
    {
        return mThiefList.Count;
    }


    /// <summary>
    /// Matches on both id and isSelf, so one id can exist once as a friend's thief and once as the
    /// player's own. With no match, a blank item is appended.
    /// </summary>
    public ThiefItem getItemAtIdWillSetData(int id,bool isSelf)
    {
        ThiefItem result = null;
        foreach (ThiefItem item in mThiefList)
        {
            if (id == item.id && item.isSelf==isSelf)
            {
                return item;
            }
        }
        if (result == null)
        {
            result = new ThiefItem();
            mThiefList.Add(result);
        }
        return result;
    }

    public void Sort()
    {
        mThiefList.Sort(sortThiefItem);
    }
}


public class SortThiefItem : IComparer<ThiefItem>
{
    /// <summary>
    /// Each side scores 100000 if unexpired and not captured, plus 1 if its findtime is the later
    /// of the two, and the higher score sorts first. The bonus outweighs the +1: active a1
    /// (findtime 50) against expired a2 (findtime 90) scores 100000 vs 1, so a1 comes first. Equal
    /// groups and equal findtime return 0.
    /// </summary>
    public int Compare(ThiefItem a1, ThiefItem a2)
    {
        int a1Priority = 0;
        int a2Priority = 0;

        if (!a1.isOutTime && a1.state != ThiefState.Captured)
        {
            a1Priority = 100000;
        }

        if (!a2.isOutTime && a2.state != ThiefState.Captured)
        {
            a2Priority = 100000;
        }

        if (a1.findtime > a2.findtime)
        {
            a1Priority++;
        }
        else if (a1.findtime < a2.findtime)
        {
            a2Priority++;
        }
        if (a1Priority > a2Priority)
        {
            return -1;
        }
        else if (a1Priority < a2Priority)
        {
            return 1;
        }
        return 0;
    }
}
