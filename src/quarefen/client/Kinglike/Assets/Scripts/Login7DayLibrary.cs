/*
 * Models seven-day login reward entries keyed by day, with rewards read from ConfigMgr. Claim
 * state comes from the role's claimed-day list and login-day count. Login7DayLibrary is an
 * index-addressed list that callers fill in place and trim afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Login7DayItem
{
    public int day = 0;
    private List<BagItem> mItemList = new List<BagItem>();
    public BagItem[] itemList
    {
        get
        {
            // The reward list is built on first read and cached. It is rebuilt on every read only
            // when the config gives no valid entries.
            if (mItemList.Count == 0)
            {
                foreach (var config in ConfigMgr.Instance.ActivitySevenday.configs[day].item)
                {
                    if (config != null && config.id != 0)
                    {
                        BagItem newItem = new BagItem((uint)config.id, 0, 1, config.num);
                        mItemList.Add(newItem);
                    }
                }
            }
            return mItemList.ToArray();
        }
    }

    public bool isRecv
    {
        get
        {
            // Linear scan of the claimed days. An empty list means not received.
            foreach (var recvDay in RoleManager.msInst.RoleInfo.login_gift_getted)
            {
                if (recvDay == day)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool canRecv
    {
        get
        {
            // Claimable only if not yet received and the role has logged in at least this many
            // days. Day 3 with login_day 5 and not claimed gives true, and day 6 gives false.
            if (isRecv == false && day <= RoleManager.msInst.RoleInfo.login_day)
            {
                return true;
            }
            return false;
        }
    }
}

public class Login7DayLibrary
{
    public List<Login7DayItem> mLogin7DayList = new List<Login7DayItem>();

    public Login7DayItem GetItemAtIndex(int index)
    {
        if (index >= mLogin7DayList.Count || index < 0)
        {
            return null;
        }
        return mLogin7DayList[index];
    }

    public void AddItem(Login7DayItem item)
    {
        mLogin7DayList.Add(item);
    }

    /// <summary>
    /// Past the end, one new item is appended at position Count, whatever index was asked for.
    /// </summary>
    public Login7DayItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("Login7Day getItemAtIndexWillSetData index<0");
            return null;
        }
        Login7DayItem item = GetItemAtIndex(index);
        if (item == null)
        {
            item = new Login7DayItem();
            mLogin7DayList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("Login7Day removeAfterIndex index<0");
            return;
        }
        // Deletes from the last item backwards until Count equals index. Index 0 empties the list.
        for (int i = mLogin7DayList.Count; i > index; i--)
        {
            mLogin7DayList.RemoveAt(i-1);
        }
    }

    public void ClearAll()
    {
        mLogin7DayList.Clear();
    }

    public int GetItemCount()
    {
        return mLogin7DayList.Count;
    }
}
