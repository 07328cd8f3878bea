/*
 * Models level-gift entries whose config, rewards and claim eligibility are read from ConfigMgr by
 * id. LevelGiftLibrary is an index-addressed list that callers fill in place and trim afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGiftItem
{
    public int id = 0;
    public GiftLevelConfig giftLevelConfig
    {
        get
        {
            // Reads the config on every access, and id indexes configs directly.
            return ConfigMgr.Instance.GiftLevel.configs[id];
        }
    }
    private List<BagItem> mItemList = new List<BagItem>();
    public BagItem[] itemList
    {
        get
        {
            // The list is built on first read and then reused. If the config yields no valid
            // entries, it is rebuilt on each read.
            if (mItemList.Count == 0)
            {
                foreach (var config in ConfigMgr.Instance.GiftLevel.configs[id].item)
                {
                    // Null slots and id 0 entries are skipped.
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


    public bool canRecv
    {
        get
        {
            return giftLevelConfig.level <= RoleManager.msInst.RoleInfo.level;
        }
    }
}

public class LevelGiftLibrary
{
    public List<LevelGiftItem> mLevelGiftList = new List<LevelGiftItem>();

    public LevelGiftItem GetItemAtIndex(int index)
    {
        if (index >= mLevelGiftList.Count || index < 0)
        {
            return null;
        }
        return mLevelGiftList[index];
    }

    public void AddItem(LevelGiftItem item)
    {
        mLevelGiftList.Add(item);
    }

    /// <summary>
    /// An out-of-range index appends one new item at the end, so the returned item sits at Count,
    /// not at index: with 2 items and index 5, the new item lands at position 2.
    /// </summary>
    public LevelGiftItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("LevelGift getItemAtIndexWillSetData index<0");
            return null;
        }
        LevelGiftItem item = GetItemAtIndex(index);
        if (item == null)
        {
            item = new LevelGiftItem();
            mLevelGiftList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("LevelGift removeAfterIndex index<0");
            return;
        }
        // Removes from the tail down to index. With 5 items and index 2, positions 4, 3 and 2 go,
        // leaving 2. An index at or past Count removes nothing.
        for (int i = mLevelGiftList.Count; i > index; i--)
        {
            mLevelGiftList.RemoveAt(i-1);
        }
    }

    public void ClearAll()
    {
        mLevelGiftList.Clear();
    }

    public int GetItemCount()
    {
        return mLevelGiftList.Count;
    }
}
