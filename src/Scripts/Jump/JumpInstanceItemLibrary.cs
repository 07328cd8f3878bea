/*
 * Builds the list of dungeon instances that an item's jump config points to, and tracks which of
 * them is selected in the view. SetItemID clears all state for a new item and rebuilds the list
 * through UpdateInstanceItemList. That method calls GetInstanceItem without touching the
 * selection, while a direct call to GetInstanceItem toggles the selection. JumpConfig is looked up
 * again from itemId on every access, so nothing is cached between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class JumpInstanceItemLibrary
{
    //目标副本列表
    private List <InstanceItem> instanceItemList = new List<InstanceItem>();

    //是否显示查询副本
    private bool showInstanceJump = false;
    //itemID
    private int itemId = -1;
    //显示索引
    private int instanceIndex=-1;

    //设置显示的itemID
    public void SetItemID(int _itemId)
    {
        if (instanceItemList == null)
        {
            Debug.LogError("instanceItemList value null");
            return;
        }
        // Asking for the current item again returns early, so the list and the selected index are
        // kept.
        if(itemId == _itemId)
        {
            return;
        }
            
        // Resets itemId to -1 first, and the new id is set right after; UpdateInstanceItemList
        // needs the new id because JumpConfig reads it.
        ClearAll();
        itemId = _itemId;
        //更新列表
        UpdateInstanceItemList();
    }

    //更新副本列表
    public void UpdateInstanceItemList()
    {
        // With no config for this item the list stays as ClearAll left it, which is empty after
        // SetItemID.
        if (JumpConfig == null)
            return;

        instanceItemList.Clear();

        for (var i = 0; i < JumpConfig.instanceid.Length; ++i)
        {
            if (JumpConfig.instanceid[i] == 0)
                continue;

            // Passing false keeps a list rebuild from changing the selected index or the jump
            // flag.
            InstanceItem item = GetInstanceItem(i,false);
            instanceItemList.Add(item);
        }
    } 

    //更新selecte显示的副本index,返回索引副本的SD数据
    public InstanceItem GetInstanceItem(int _instanceIndex,bool _isUpdateShowInstanceJumpState = true)
    {
        // The list cannot be built or queried before SetItemID has set an id.
        if (itemId == -1)
        {
            Debug.LogError("itemId value not -1");
            return null;
        }

        // Toggle: calling with 2 while nothing is selected selects 2 and shows the jump; calling
        // with 2 again resets to -1 and hides it; calling with another index moves the selection
        // there.
        if (_isUpdateShowInstanceJumpState)
        {
            if (instanceIndex != _instanceIndex)
            {
                showInstanceJump = true;
                instanceIndex = _instanceIndex;
            }
            else
            {
                instanceIndex = -1;
                showInstanceJump = false;
            }
        }
        
        if (JumpConfig == null)
            return null;

        // _instanceIndex is a config index, not a list position, and is not range-checked here.
        return ChapterManager.msInst.Query_Unlock_Instance(JumpConfig.instanceid[_instanceIndex]);
    }     

    //item的跳转策划表配置
    public JumpJumpConfig JumpConfig
    {
        get
        {
            // Returns null when the item has no jump config, so callers test for null instead of
            // catching a missing key.
            if (!ConfigMgr.Instance.JumpJump.configs.ContainsKey(itemId))
                return null;
            return ConfigMgr.Instance.JumpJump.configs[itemId];
        }
    }

    public void ClearAll()
    {
        itemId = -1;
        instanceIndex = -1;
        showInstanceJump = false;
        instanceItemList.Clear();
    } 

    public int ItemID { get { return itemId; } }
    public int InstanceIndex { get { return instanceIndex; } }
    public bool ShowInstanceJump { get { return showInstanceJump; } }
    /// <summary>
    /// One-based for display: selected index 0 gives 1, and 0 means nothing is shown.
    /// </summary>
    public int ShowInstanceIndex { get { return showInstanceJump ? InstanceIndex+1 : 0; } }
    /// <summary>
    /// Each read returns a new array, so callers cannot change the internal list.
    /// </summary>
    public InstanceItem[] InstanceItemArray  { get { return instanceItemList.ToArray(); } }
}
