/*
 * Base grid cell that stores the data, index and count handed to it and shows itself when given
 * non-null data. Subclasses override SetData and SetBlankItem to draw their content.
 */
using UnityEngine;

/// <summary>
/// 物品基类
/// </summary>
public class BaseItem : tk2dUIGridViewCell {

    [HideInInspector]
    public object mData;
    [HideInInspector]
    public int mIndex;
    [HideInInspector]
    public int mItemCount;

    /// <summary>
    /// 设置成空白的
    /// </summary>
    public virtual void SetBlankItem() {
        // Hiding the whole cell is the only blank behaviour here; subclasses such as
        // MaterialItemUi replace it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public virtual void SetData(object data) {
        mData = data;
        // Null data does not hide the cell; it keeps its current active state, so SetBlankItem is
        // the call that hides it.
        if (mData != null) {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置数据, 带有索引参数
    /// </summary>
    public virtual void SetData(object data, int index) {
        mIndex = index;
        mData = data;
        if (mData != null) {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置数据, 带有索引参数
    /// </summary>
    public virtual void SetData(object data, int index, int count) {
        mItemCount = count;
        mIndex = index;
        mData = data;
        if (mData != null) {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置条目(数据接口)
    /// </summary>
    private void SetItem(object obj) {
    }

    /// <summary>
    /// 被选器
    /// </summary>
    public virtual void SetSelected() {
    }

}
