/*
 * Keeps an ordered list of grab targets. Entries are reused and trimmed by index, so a refresh can
 * overwrite them in place. It also exposes stamina figures from RoleManager with a fixed cost of
 * 3.
 */
using System.Collections.Generic;
using UnityEngine;


public class DobkGrabLibrary
{
    public List<DobkGrabItem> mDobkGrabList = new List<DobkGrabItem>();

    public DobkGrabItem GetItemAtIndex(int index)
    {
        if (index >= mDobkGrabList.Count || index < 0)
            return null;

        return mDobkGrabList[index];
    }

    public void AddItem(DobkGrabItem item)
    {
        mDobkGrabList.Add(item);
    }

    /// <summary>
    /// Returns the entry at index, or appends a new one. The new entry goes at the end, not at
    /// index: with 2 entries, index 5 returns a new entry stored at position 2.
    /// </summary>
    public DobkGrabItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("DobkGrab getItemAtIndexWillSetData index<0");
            return null;
        }
            

        DobkGrabItem item = GetItemAtIndex(index);
        if (item == null)
        {
            item = new DobkGrabItem();
            mDobkGrabList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("DobkGrab removeAfterIndex index<0");
            return;
        }
            
        // Keeps only entries before index: with 5 entries and index 2, positions 4, 3 and 2 are
        // removed. An index of 0 empties the list.
        for (int i = mDobkGrabList.Count; i > index; --i)
        {
            mDobkGrabList.RemoveAt(i - 1);
        }
    }

    public void ClearAll()
    {
        mDobkGrabList.Clear();
    }

    public int GetItemCount()
    {
        return mDobkGrabList.Count;
    }

    public int curStamina
    {
        get { return RoleManager.msInst.RoleInfo.stamina; }
    }

    public int costStamina
    {
        get { return 3; }
    }

    public int maxStamina
    {
        get { return RoleManager.msInst.StaminaMax; }
    }
}
