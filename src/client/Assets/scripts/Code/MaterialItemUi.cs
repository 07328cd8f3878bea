/*
 * Shows one required material as an icon plus a needed/owned count, and opens an item tip when the
 * cell is pressed. SetData keeps the MaterialItem for the press handler. Anything that is not a
 * MaterialItem hides the icon and count.
 */
using UnityEngine;

/// <summary>
/// 所需材料ItemUi
/// </summary>
public class MaterialItemUi : BaseItem {
    public tk2dBaseSprite iconObj;//图片
    public tk2dUILabel numObj;//数量

    private tk2dUIItem backItem;
    private MaterialItem data;

    private void Start() {
        backItem = GetComponent<tk2dUIItem>();
        if (backItem != null) {
            // Hooked only when a tk2dUIItem is on the same object; otherwise presses do nothing.
            backItem.OnDown += backItemClick;
        }
    }

    /// <summary>
    /// 回调物品条目点击（弹出物品tip）
    /// </summary>
    private void backItemClick() {
        if (data != null) {
            //显示HeadID
            Vector3 tipSize = Vector3.zero;
            tipSize += new Vector3(56f * iconObj.transform.localScale.x, 56f * iconObj.transform.localScale.y);
            UiTransmit.msInst.ShowItemTips(iconObj.transform.position, tipSize, ETipsShowAlign.Auto, data.item);
        }
    }

    #region 通用条目接口实现
    /// <summary>
    /// 设置数据
    /// </summary>
    public override void SetData(object data1) {
        data = data1 as MaterialItem;
        if (data != null) {
            iconObj.gameObject.SetActive(true);
            numObj.gameObject.SetActive(true);
            // With no inner item, the icon and count are made visible but keep their previous
            // sprite and text.
            if (data.item == null) {
                Utility.LogError("MaterialItemUi data.item is null");
                return;
            } else
                UIUtility.SetHeadSpriteName(iconObj, data.item.id, true);
            // The needed count goes on the first line and the owned count in brackets below. When
            // owned is short, for example need 5 and own 3, the owned part is coloured with the
            // NoCondition style.
            if (data.needCount > data.item.num) {
                numObj.text = UIUtility.GetNumDesc((uint)data.needCount) + "\n" + "("
                    + Utility.setTextColor(UIUtility.GetNumDesc((uint)data.item.num), TextType.NoCondition) + ")";
            } else {
                numObj.text = UIUtility.GetNumDesc((uint)data.needCount) + "\n" + "(" + UIUtility.GetNumDesc((uint)data.item.num) + ")";
            }

        } else {
            SetBlankItem();
        }
    }

    /// <summary>
    /// 设置一个空的Item
    /// </summary>
    public override void SetBlankItem() {
        // Unlike the base class, this keeps the cell object active and hides only the icon and
        // count.
        iconObj.gameObject.SetActive(false);
        numObj.gameObject.SetActive(false);
    }
    #endregion
}
