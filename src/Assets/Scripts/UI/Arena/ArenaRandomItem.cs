/*
 * Keeps the arena opponent list for the UI. ArenaRandomLibrary fills ArenaRandomItem entries in
 * place by index, trims the tail with removeAfterIndex and sorts them by ascending rank with
 * SortArenaRandomItem. Each entry builds its reward list by passing its rank to a private
 * RankRewardItem, which scans the PvP rank-award configs for ranges that contain that rank. The
 * library also reads stamina from RoleManager and the arena point count from BagManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaRandomItem {

    public string name;
    public int level;
    public int rank;
    public int comat;
    public bool isSelf;
    public int id;
    public ulong uid;
    private RankRewardItem rewardItem = new RankRewardItem();
    public string icon
    {
        get
        {
            if (id == 0)
            {
                return string.Empty;

            }
            return string.Empty;
        }
    }
    public List<BagItem> rankRewardList {
        get
        {
            // The rank is copied into the helper on every read. The returned list is the helper's
            // single reused instance, so a later read replaces the contents an earlier caller
            // holds.
            rewardItem.rank = rank;
            return rewardItem.rankRewardList;
        }
        
    }
}

public class ArenaRandomLibrary
{
    public int selfRank;
    public List<ArenaRandomItem> mArenaRandomList = new List<ArenaRandomItem>();
    private SortArenaRandomItem sortArenaRandomItem = new SortArenaRandomItem();
    public ArenaRandomItem GetItemAtIndex(int index)
    {
        if (index >= mArenaRandomList.Count || index < 0)
        {
            return null;
        }
        else
        {
            return mArenaRandomList[index];
        }
    }
    public void AddItem(ArenaRandomItem item)
    {
        mArenaRandomList.Add(item);
    }

    public void ClearAll()
    {
        mArenaRandomList.Clear();
    }

    public int GetItemCount()
    {
        return mArenaRandomList.Count;
    }

    /// <summary>
    /// Reuses the entry at index when it exists; otherwise it appends one new entry at the end.
    /// With 3 entries, index 5 appends at position 3, not at position 5.
    /// </summary>
    public ArenaRandomItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("getItemAtIndexWillSetData index<0");
            return null;
        }
        ArenaRandomItem item = GetItemAtIndex(index);

        if (item == null)
        {
            item = new ArenaRandomItem();
            mArenaRandomList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("removeAfterIndex index<0");
            return;
        }
        // Works from the end so earlier positions stay valid and only the first index entries
        // remain. With 5 entries and index 2, it removes positions 4, 3 and 2. An index at or past
        // Count removes nothing.
        for (int i = mArenaRandomList.Count; i > index; i--)
        {
            mArenaRandomList.RemoveAt((i - 1));
        }
    }

    public int curStamina
    {
        get
        {
            return RoleManager.msInst.RoleInfo.stamina;
        }
    }

    public int costStamina
    {
        get
        {
            return 12;
        }
    }

    public int maxStamina
    {
        get
        {
            return RoleManager.msInst.StaminaMax;
        }
    }

    public int arenaPoint
    {
        get
        {
            // Falls back to 0 when the bag holds no arena point item.
            BagItem item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.ArenaPoint);
            if (item != null)
            {
                return item.num;
            }
            return 0;
        }
    }

    public void Sort()
    {
        mArenaRandomList.Sort(sortArenaRandomItem);
    }

    public int selfIndex
    {
        // Gives the position of the first entry with isSelf set, or -1 if there is none. The value
        // depends on the current order, so it can change after Sort.
        get
        {
            int ind=0;
            foreach (var item in mArenaRandomList)
            {
                if(item.isSelf)
                {
                    return ind;
                }
                ind ++;
            }
            return -1;
        }
    }
}

public class SortArenaRandomItem : IComparer<ArenaRandomItem>
{
    public int Compare(ArenaRandomItem a1, ArenaRandomItem a2)
    {
        int tag1 = a1.rank;
        int tag2 = a2.rank;
        // Equal ranks compare as 0, and List.Sort is not stable, so tied entries may swap places.
        if (tag1 == tag2)
        {
            return 0;
        }
        else if (tag1 < tag2)
        {
            return -1;
        }
        return 1;
    }
}

public class RankRewardItem
{
    public int rank;
    List<BagItem> bagItem = new List<BagItem>();
    public List<BagItem> rankRewardList
    {
        get
        {
            // Rebuilds the list on every read from the current rank.
            bagItem.Clear();
            foreach (var type in ConfigMgr.Instance.PvpRankaward.configs.Values)
            {
                // Ranges are inclusive at both ends. Every matching config writes from slot 0 of
                // the same list, so overlapping ranges overwrite earlier slots rather than adding
                // to them.
                if (rank >= type.start && rank <= type.stop)
                {
                    for (int i = 0; i < type.item.Length; ++i)
                    {
                        if (type.item[i].id != 0)
                        {
                            BagItem item = null;
                            // After the Clear, slots are reused only when a second matching config
                            // writes over the first one's items.
                            if (bagItem.Count <= i)
                            {
                                item = new BagItem();
                                bagItem.Add(item);
                            }
                            else
                            {
                                item = bagItem[i];
                            }
                            item.id = (uint)type.item[i].id;
                            item.ItemConfig = ConfigMgr.Instance.ItemItem.configs[type.item[i].id];
                            item.num = type.item[i].num;
                        }
                        else
                        {
                            // An item id of 0 ends this config's items and drops every slot from i
                            // onward. With 3 filled slots and a 0 id at i = 1, only slot 0
                            // remains.
                            for (int j = bagItem.Count; j > i; j--)
                            {
                                bagItem.RemoveAt((j - 1));
                            }
                            break;
                        }
                    }
                }

            }
            return bagItem;
        }
    }
}
