/*
 * Keeps one check-in entry per day of the current month, plus a cached copy of the role's signed
 * days. getItemList rebuilds the entries when the list is empty or the month from RoleManager's
 * current date has changed. recvData re-copies signdays when first read or when they differ, and
 * checkInDay counts that copy. The other methods read, grow, trim or clear the same entry list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DayCheckinLibrary {
    
    /// <summary>
    /// Starts false so the first recvData read always copies signdays.
    /// </summary>
    public bool isAdd;
    public List<DayCheckinItem> mDayCheckinList = new List<DayCheckinItem>();
    List<int> mRecvData = new List<int>();
    /// <summary>
    /// Starts at -1, which matches no month (1 to 12), so the first getItemList call always
    /// rebuilds.
    /// </summary>
    int monthtmp = -1;
    public DayCheckinItem GetItemAtIndex(int index)
    {
        // Out-of-range indexes return null instead of throwing.
        if (index >= mDayCheckinList.Count || index < 0)
        {
            return null;
        }
        return mDayCheckinList[index];
    }

    public void AddItem(DayCheckinItem item)
    {
        
        mDayCheckinList.Add(item);
    }

    public DayCheckinItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("DayCheckin getItemAtIndexWillSetData index<0");
            return null;
        }
        DayCheckinItem item = GetItemAtIndex(index);
        // A new item is appended at the end, not at index; with 3 items and index 5 it lands at
        // position 3.
        if (item == null)
        {
            item = new DayCheckinItem();
            mDayCheckinList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("DayCheckin removeAfterIndex index<0");
            return;
        }
        // Removes from the end down to index, keeping positions 0 to index-1; with 5 items and
        // index 2 it removes 4, 3 and 2. If index is at least Count, nothing is removed.
        for (int i = mDayCheckinList.Count; i > index; i--)
        {
            mDayCheckinList.RemoveAt(i - 1);
        }
    }

    public void ClearAll()
    {
        mDayCheckinList.Clear();
    }

    public int GetItemCount()
    {
        return mDayCheckinList.Count;
    }

    public void Init() {

            }

    public int checkInDay
    {
        get
        {
            return recvData.Count;
        }
    }

    public int month
    {
        get
        {
            DateTime t = RoleManager.msInst.NowRealDateTime;
            return t.Month;
        }
    }

    public List<int> recvData
    {
        get
        {
            if (isAdd == false || !RoleManager.msInst.RoleInfo.signdays.SequenceEqual(mRecvData))
            {
                isAdd = true;
                mRecvData.Clear();
                if (RoleManager.msInst.RoleInfo.signdays != null)
                {
                    for (int i = 0; i < RoleManager.msInst.RoleInfo.signdays.Count; i++)
                    {
                        mRecvData.Add(RoleManager.msInst.RoleInfo.signdays[i]);
                    }
                }
            }
            return mRecvData;
        }
    }

    public List<DayCheckinItem> getItemList()
    {
        if (mDayCheckinList.Count == 0 || month != monthtmp)
        {
            mDayCheckinList.Clear();
            DateTime t = RoleManager.msInst.NowRealDateTime;
            // One item per calendar day with zero-based id and dayIndex; a 28-day February gives
            // ids 0 to 27.
            for(int i=0;i < DateTime.DaysInMonth(t.Year,t.Month);i++){
                    DayCheckinItem item = new DayCheckinItem();
                    item.id = i;
                    item.dayIndex = i;
                    mDayCheckinList.Add(item);
            }
        }
        // Later calls reuse the list until the month changes.
        monthtmp = month;
        return mDayCheckinList;
    }

}
