/*
 * Holds an ordered list of InstanceItem entries with bounds-checked index access, lookup by id,
 * trimming from an index, and a check that every entry is won. getItemAtIndexWillSetData lets a
 * caller fill items position by position and appends a fresh item when the index is past the end.
 * removeAfterIndex then drops entries left over from a longer earlier fill. Sort orders the
 * entries ascending by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceLibrary 
{
    public List<InstanceItem> mInstanceList = new List<InstanceItem>();

    public InstanceLibrary()
	{
	}
    public InstanceItem GetItemAtIndex(int index)
    {
        if (index >= mInstanceList.Count || index < 0) return null;
        return mInstanceList[index];
    }

    public void AddItem(InstanceItem item)
    {
        mInstanceList.Add(item);
    }

    public InstanceItem getItemAtIndexWillSetData(int index)
    {
        if(index < 0)
        {
            Debug.LogError("Instance getItemAtIndexWillSetData index<0");
            return null;
        }
        InstanceItem item = GetItemAtIndex(index);
        // An index past the end appends one item at the end, so with 3 items and index 5 the new
        // item sits at index 3, not 5.
        if(item == null)
        {
            item = new InstanceItem();
            mInstanceList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if(index < 0)
        {
            Debug.LogError("Instance removeAfterIndex index<0");
            return;
        }
        // Removes the item at index and everything after it, working from the end. With 5 items
        // and index 2, indices 4, 3 and 2 go and 2 items remain.
        for( int i = mInstanceList.Count; i>index; i--)
        {
            mInstanceList.RemoveAt(i - 1);
        }
    }

    public void ClearAll() 
    {
        mInstanceList.Clear();
    }

    public int GetItemCount()
    {
        return mInstanceList.Count;
    }

    public InstanceItem getInstanceItem( int id )
    {
        foreach (InstanceItem cc in mInstanceList)
        {
            if(cc.id == id)
                return cc;
        }
        return null;
    }

    public void AddItemFromLibrary(InstanceLibrary library)
    {
        for (int i = 0; i < library.GetItemCount(); i++)
        {
            // Null entries in the source are skipped, so the copy may be shorter than the source.
            if (library.GetItemAtIndex(i) != null)
                AddItem(library.GetItemAtIndex(i));
        }
    }

    public bool isPass
    {
        get
        {
            // An empty list counts as passed and returns true.
            foreach (InstanceItem cc in mInstanceList)
            {
                if (cc.iswin == false)
                    return false;
            }
            return true;
        }
    }

    public void Sort()
    {
        mInstanceList.Sort(new InstanceItemSort());
    }
}

public class InstanceItemSort : IComparer<InstanceItem>
{
    public int Compare(InstanceItem item1, InstanceItem item2)
    {
        if (item1.id > item2.id)
            return 1;
        else if (item1.id < item2.id)
            return -1;
        else
            return 0;
    }
}
