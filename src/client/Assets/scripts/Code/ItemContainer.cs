/*
 * Base container that holds an array of item data and redraws through ShowData whenever SetData
 * replaces the array. Subclasses supply ShowData and getBaseItem, and getIndex is an optional
 * delegate that maps an index and its data to another index.
 */
using UnityEngine;

public class ItemContainer : MonoBehaviour {
    /// <summary>
    /// 获取索引
    /// </summary>
    public delegate int GetIndex(int index, object data);

    /// <summary>
    /// 索引函数
    /// </summary>
    public GetIndex getIndex;//索引值

    protected object[] mItemDatas;
    protected object[] ItemDatas {
        get {
            return mItemDatas;
        }
        set {
            // Every assignment, including the same array or null, triggers ShowData.
            mItemDatas = value;
            ShowData();
        }
    }

    [HideInInspector]
    public bool isReset = false;
    public int selIndex = -1;

    /// <summary>
    /// 显示内容
    /// </summary>
    public virtual void ShowData() {

    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(object[] itemDatas) {
        ItemDatas = itemDatas;
    }

    /// <summary>
    /// 获取索引
    /// </summary>
    public virtual object getBaseItem(int index) {
        return null;
    }

    #region 释放
    /// <summary>
    /// 释放
    /// </summary>
    private void OnDestroy() {
        // Drops the reference to the data array when the object is destroyed.
        mItemDatas = null;
    }
    #endregion
}
