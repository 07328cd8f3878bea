/*
 * Stores VipGiftItem entries by index. getItemAtIndexWillSetData returns the existing item or
 * appends a new one, and removeAfterIndex drops everything from index onward, so a caller can
 * refill slots in order and trim the rest. Negative indexes are logged and ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipGiftLibrary
{
    public List<VipGiftItem> mVipGiftList = new List<VipGiftItem>();

    public VipGiftItem GetItemAtIndex(int index)
    {
        if (index >= mVipGiftList.Count || index < 0)
        {
            return null;
        }
        return mVipGiftList[index];
    }

    public void AddItem(VipGiftItem item)
    {
        mVipGiftList.Add(item);
    }

    public VipGiftItem getItemAtIndexWillSetData(int index)
    {
        if (index <0)
        {
            Debug.LogError("VipGift getItemAtIndexWillSetData index<0");
            return null;
        }
        VipGiftItem item = GetItemAtIndex(index);
        if (item == null)
        {
            item = new VipGiftItem();
            mVipGiftList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("VipGift removeAfterIndex index<0");
            return;
        }
        // Walks down from the last element; e.g. count 4 and index 1 removes positions 3, 2 and 1,
        // leaving one item.
        for (int i = mVipGiftList.Count; i > index; i--)
        {
            mVipGiftList.RemoveAt(i - 1);
        }
    }
    public void ClearAll()
    {
        mVipGiftList.Clear();
    }
    public int GetItemCount()
    {
        return mVipGiftList.Count;
    }
}
