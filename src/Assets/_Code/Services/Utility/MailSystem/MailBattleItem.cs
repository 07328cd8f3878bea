/*
 * Holds battle-report mail entries in a list that can be refilled in place, trimmed and sorted
 * with unread entries first and newest next. Title and content are built on demand from the
 * entry's type, so types other than Dobk and Arena yield empty strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MailBattleItem 
{
    public int id;
    public int battleId; //战报Id
    public uint time;
    public MailBattleType type; //0 arena 1报名 2 派遣角色被劫持
    public int rank;
    public string name;
    public int itemId;//劫持别人成功的物品Id
    public bool isRead;
    public bool isWillDel;//是否准备删除
    public string title
    {
        get
        {
            //劫持成功
            if (type == MailBattleType.Dobk)
            {
                return Utility.getDescFromDef(200083);
            }
            else if (type == MailBattleType.Arena)
            {
                return Utility.GetFormatString(300034, this.name);
            }
            return string.Empty;
        }
    }
    public string content
    {
        get
        {
            if (type == MailBattleType.Dobk)
            {
                // Looks up the item's display name by itemId in the item config, then formats it
                // with the formatted time and the other player's name.
                return Utility.GetFormatString(300033, ConfigMgr.Instance.ItemItem.configs[itemId].name,
                                               Utility.getStringFromTime(time), this.name);
            }
            else if (type == MailBattleType.Arena)
            {
                return Utility.GetFormatString(300036,this.name,  this.rank);
            }
            return string.Empty;
        }
    }
    public bool battleLog //是否是战报日志
    {
        get
        {
            return type == MailBattleType.Arena;
        }
    }
}
/// <summary>
/// 战报库
/// </summary>
public class MailBattleLibrary
{
    public List<MailBattleItem> mMailBattleList = new List<MailBattleItem>();
    private SortMailBattleItem sortMailBattleItem = new SortMailBattleItem();
    public MailBattleItem GetItemAtIndex(int index)
    {
        // Out-of-range indices, including any index on an empty list, give null instead of
        // throwing.
        if (index >= mMailBattleList.Count || index < 0) return null;
        return mMailBattleList[index];
    }
    public void AddItem(MailBattleItem item)
    {
        mMailBattleList.Add(item);
    }
    public MailBattleItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("MailBattle getItemAtIndexWillSetData index<0");
            return null;
        }
        MailBattleItem tmp = GetItemAtIndex(index);
        if (tmp == null)
        {
            // Only one item is appended, at the end, so the returned slot sits at the requested
            // index only when index equals the current count.
            tmp = new MailBattleItem();
            mMailBattleList.Add(tmp);
        }
        return tmp;
    }
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("MailBattle removeAfterIndex index<0");
            return;
        }
        // Walks from the end so removals don't shift unvisited entries; with count 5 and index 2
        // it removes positions 4, 3 and 2, leaving two.
        for (int i = mMailBattleList.Count; i > index; i--)
        {
            mMailBattleList.RemoveAt(i - 1);
        }
    }
    public void ClearAll()
    {
        mMailBattleList.Clear();
    }
    public int GetItemCount()
    {
        return mMailBattleList.Count;
    }
    public void Sort()
    {
        mMailBattleList.Sort(sortMailBattleItem);
    }
}
/// <summary>
/// mailbattle 排序
/// </summary>
public class SortMailBattleItem : IComparer<MailBattleItem>
{
    public int Compare(MailBattleItem a1, MailBattleItem a2)
    {
        // Unread weighs 20 and a newer time only 1, so read status decides first and time breaks
        // ties; an unread entry at time 100 scores 20 against a read one at 200 scoring 1, giving
        // -1 and putting the unread entry first.
        int _scoreA = a1.isRead == false ? 20 : 0;
        int _scoreB = a2.isRead == false ? 20 : 0;
        //优先显示最近的，即是数字最大的
        if (a1.time > a2.time)
        {
            _scoreA = _scoreA + 1;
        }
        else if (a1.time < a2.time)
        {
            _scoreB = _scoreB + 1;
        }
        if (_scoreA > _scoreB)
        {
            return -1;
        }
        else if (_scoreA < _scoreB)
        {
            return 1;
        }
        return 0;
    }
}
