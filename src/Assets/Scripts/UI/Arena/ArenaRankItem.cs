/*
 * Holds arena ranking entries in a list that is filled by position. Callers fetch or create the
 * entry for each position, then trim the tail so the list matches the latest data. Each entry
 * finds its rewards by writing its rank into its own RankRewardItem and reading that object's
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaRankItem
{
    public int pic;
    public int level;
    public string name;
    public int rank;
    public string sociatyName;
    public int comat;
    private RankRewardItem rewardItem = new RankRewardItem();

    /// <summary>
    /// The list depends on the rank at the moment it is read, because the rank is copied into the
    /// helper on each get.
    /// </summary>
    public List<BagItem> rewardList
    {
        get
        {
            rewardItem.rank = rank;
            return rewardItem.rankRewardList;
        }
    }
}

public class ArenaRankLibrary
{
    public List<ArenaRankItem> mArenaRankList = new List<ArenaRankItem>();

    public ArenaRankItem GetItemAtIndex(int index)
    {
        if (index >= mArenaRankList.Count || index < 0)
        {
            return null;
        }
        return mArenaRankList[index];
    }

    public ArenaRankItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("ArenaRank getItemAtIndexWillSetData index<0");
            return null;
        }
        ArenaRankItem item = GetItemAtIndex(index);
        if (item == null)
        {
            item = new ArenaRankItem();
            mArenaRankList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("ArenaRank removeAfterIndex index<0");
            return;
        }
        // The loop removes from the end down to the given index, so entries 0 to index-1 remain.
        // For example, with 5 entries and index 3, positions 4 and 3 go and 3 entries stay.
        for (int i = mArenaRankList.Count; i > index; i--)
        {
            mArenaRankList.RemoveAt(i - 1);
        }
    }

    public void ClearAll()
    {
        mArenaRankList.Clear();
    }
}
