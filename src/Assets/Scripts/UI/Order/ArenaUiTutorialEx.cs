/*
 * Holds a tutorial hook for ArenaUi and the battle-history model. The hook shows the current
 * tutorial step when one has been triggered. ArenaLogItem is one battle record whose win and
 * attacked flags yield isUp and isDown. ArenaLogLibrary is a list that ArenaManager refills by
 * index after trimming and then sorts through SortArenaLogItem, newest first.
 */
using System.Collections.Generic;

using UnityEngine;
using System;

public static class ArenaUiTutorialEx
{
    public static void  UpdateTutorialData(this ArenaUi arenaUi)
    {
        // Does nothing unless a tutorial has been triggered; the arenaUi argument itself is not
        // read.
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
            TutorialUi config = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            config.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }
}

public class ArenaLogItem
{
    public bool win;
    public int myLevel;
    public int otherLevel;
    public int cid;
    public double id;
    public bool attacked;
    /// <summary>
    /// isUp means the player started the fight and won; isDown means another player started it and
    /// the player lost. Other outcomes are neither.
    /// </summary>
    public bool isUp
    {
        get
        {
            return win && !attacked;
        }
    }

    public bool isDown
    {
        get
        {
            return !win && attacked;
        }
    }
    public uint logTime;
    public string name;
    public string icon
    {
        get
        {
            return string.Empty;
        }
    }
}

public class ArenaLogLibrary
{

    public List<ArenaLogItem> mArenaLogList = new List<ArenaLogItem>();
    private SortArenaLogItem sortArenaLogItem = new SortArenaLogItem();
    public ArenaLogItem GetItemAtIndex(int index)
    {
        if (index >= mArenaLogList.Count || index < 0)
        {
            return null;
        }
        else
        {
            return mArenaLogList[index];
        }
    }

    public void AddItem(ArenaLogItem item)
    {
        mArenaLogList.Add(item);
    }
    /// <summary>
    /// Returns null for a negative index, reuses the entry at an in-range index, and otherwise
    /// appends a new one at the end. With 5 entries trimmed to 3, indices 0..2 are reused; for 7
    /// records, indices 5 and 6 are appended.
    /// </summary>
    public ArenaLogItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("ArenaLog getItemAtIndexWillSetData index<0");
            return null;
        }
        ArenaLogItem item = GetItemAtIndex(index);

        if (item == null)
        {
            item = new ArenaLogItem();
            mArenaLogList.Add(item);
        }
        return item;
    }

    /// <summary>
    /// Removes from the end until Count equals index; 0 empties the list.
    /// </summary>
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("ArenaLog removeAfterIndex index<0");
            return;
        }
        for (int i = mArenaLogList.Count; i > index; i--)
        {
            mArenaLogList.RemoveAt((i - 1));
        }
    }

    public void ClearAll()
    {
        mArenaLogList.Clear();
    }

    public int GetItemCount()
    {
        return mArenaLogList.Count;
    }

    public void Sort()
    {
        mArenaLogList.Sort(sortArenaLogItem);
    }
}

public class SortArenaLogItem : IComparer<ArenaLogItem>
{

    /// <summary>
    /// Sorts by logTime descending, so times 100 and 200 order as 200 then 100. Equal times compare
    /// as 0, and their relative order after List.Sort is not fixed.
    /// </summary>
    public int Compare(ArenaLogItem a1, ArenaLogItem a2)
    {
        uint tag1 = a1.logTime;
        uint tag2 = a2.logTime;
        if (tag1 == tag2)
        {
            return 0;
        }
        else if (tag1 < tag2)
        {
            return 1;
        }
        return -1;
    }
}
