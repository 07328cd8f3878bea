/*
 * Keeps an ordered list of PayRewardItem records that are reused by index. A caller fetches or
 * creates the slot for each index with getItemAtIndexWillSetData, fills it, then trims leftover
 * entries with removeAfterIndex. PayRewardItem stores an id, a pay amount and a received flag as
 * public fields.
 */
using System.Collections.Generic;

public class PayRewardItem
{
    public int id;
    public int pay;
    public bool isRecv;

    public string name { get { return string.Empty; } }
    public int itemId { get { return 0; } }
    public int gold { get { return 0; } }
    public int needPay { get { return 0; } }

    public bool canRecv { get { return true; } }

}
public class PayRewardLibrary
{
    public List<PayRewardItem> mPayRewardList = new List<PayRewardItem>();

    public PayRewardItem GetItemAtIndex(int index)
    {
        // Out-of-range indexes yield null rather than throwing.
        if (index >= mPayRewardList.Count || index < 0)
        {
            return null;
        }
        return mPayRewardList[index];
    }

    public void AddItem(PayRewardItem item)
    {
        mPayRewardList.Add(item);
    }

    public PayRewardItem getItemAtIndexWillSetData(int index)
    {
        if (index <0)
        {
            UnityEngine.Debug.LogError("PayReward getItemAtIndexWillSetData index<0");
            return null;
        }
        // A new item is appended, so it sits at index only when index equals the current count;
        // filling indexes in ascending order keeps them aligned.
        PayRewardItem item = GetItemAtIndex(index);
        if (item == null)
        {
            item = new PayRewardItem();
            mPayRewardList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            UnityEngine.Debug.LogError("PayReward removeAfterIndex index<0");
            return;
        }
        // Removes from the end down to index, leaving exactly index items; e.g. count 5 and index
        // 2 removes positions 4, 3 and 2. An index at or beyond the count removes nothing.
        for (int i = mPayRewardList.Count; i > index; i--)
        {
            mPayRewardList.RemoveAt(i - 1);
        }
    }
    public void ClearAll()
    {
        mPayRewardList.Clear();
    }
    public int GetItemCount()
    {
        return mPayRewardList.Count;
    }
}
