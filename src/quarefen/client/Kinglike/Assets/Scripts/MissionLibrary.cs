/*
 * Stores mission items in a list that can be sorted by id and searched by id or by trigger
 * condition. Condition matching compares the parameter only when the mission's ConditionParam is
 * positive. Otherwise the condition alone matches. Single-result searches return the first match
 * in current list order, so results depend on whether Sort has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 任务数据类
/// </summary>

/********************************
 * 任务比较器
 * ******************************/
public class MissionComparer : IComparer<MissionItem>
{
    public int Compare(MissionItem _item1, MissionItem _item2)
    {
        return _item1.Id.CompareTo(_item2.Id);
    }
}

public class MissionLibrary 
{
    private List<MissionItem> mMissionItems = new List<MissionItem>();

	/// <summary>
	/// The list field is already initialised at declaration, so this constructor does nothing more.
	/// </summary>
	public MissionLibrary(){}

    public void ClearAll()
    {
        mMissionItems.Clear();
    }

    public void AddItem(MissionItem item)
    {
        mMissionItems.Add(item);
    }

    public void AddItemAtIndex(MissionItem item, int index)
    {
        // List.Insert accepts indices from 0 through Count and throws outside that range.
        mMissionItems.Insert(index, item);
    }

    public List<MissionItem> GetItems()
    {
        return mMissionItems;
    }


    public void Sort()
    {
        mMissionItems.Sort(new MissionComparer());
    }

    //获取任务信息
    public MissionItem FirstMissionItem
    {
        get
        {
            // Returns null on an empty list instead of throwing.
            return mMissionItems.Count == 0 ? null : mMissionItems[0];
        }
    }

    public MissionItem GetMissionById(int mid)
    {
        foreach (MissionItem item in mMissionItems)
        {
            if (item.Id == mid)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 通过触发事件匹配任务
    /// </summary>
    public MissionItem GetMissionByCondition(EMissionCondition condition, int param)
    {
        foreach (MissionItem item in mMissionItems)
        {
            //只判断一个条件参数
            if (item.ConditionParam > 0)
            {
                // With ConditionParam 7, a call must pass the same condition and param 7. With
                // ConditionParam 0, any param value matches.
                if (item.Condition == condition && item.ConditionParam == param)
                {
                    return item;
                }
            }
            else
            {
                if (item.Condition == condition)
                    return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same matching rule as GetMissionByCondition, but collects every match in list
    /// order. It returns an empty list, never null, when nothing matches.
    /// </summary>
    public List<MissionItem> GetMissionByConditionList(EMissionCondition condition, int param)
    {
        List<MissionItem> ret = new List<MissionItem>();
        foreach (MissionItem item in mMissionItems)
        {
            //只判断一个条件参数
            if (item.ConditionParam > 0)
            {
                if (item.Condition == condition && item.ConditionParam == param)
                {
                    ret.Add(item);
                }
            }
            else
            {
                if (item.Condition == condition)
                    ret.Add(item);
            }
        }
        return ret;
    }

    public void SetMissionState(int mid, MissionState state)
    {
        foreach (MissionItem item in mMissionItems)
        {
            if (item.Id == mid)
            {
                // Only the first mission with this id is updated.
                item.state = state;
                break;
            }
        }
    }

    public void RemoveMission(int mid)
    {
        foreach (MissionItem item in mMissionItems)
        {
            if (item.Id == mid)
            {
                mMissionItems.Remove(item);
                // The break must follow Remove directly, because continuing the foreach after
                // changing the list would make the enumerator throw. Only the first mission with
                // the id is removed.
                break;
            }
        }
    }
}
