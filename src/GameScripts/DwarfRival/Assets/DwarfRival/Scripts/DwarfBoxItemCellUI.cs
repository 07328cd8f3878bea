/*
 * Shows one chest reward cell: SetData stores the BagItem and fills its count label and icon, and
 * a press opens the shared item tips panel for the stored item.
 */
using UnityEngine;

//-------------------------------------
// 矮人族_展示格子UI
//-------------------------------------
public class DwarfBoxItemCellUI : MonoBehaviour
{
    public tk2dUILabel numLabel;      // 数量
    public tk2dSprite itemSprite;     // 道具图片
    private BagItem bagItem;          // 背包物品

    /// <summary>
    /// 数据更新
    /// </summary>
    /// <param name="_bagItem"></param>
    public void SetData(BagItem _bagItem){

        if (!numLabel)
        {
            Debug.LogError("numLabel value null");
            return;
        }

        if (!itemSprite)
        {
            Debug.LogError("itemSprite value null");
            return;
        }

        // The item is stored only after both widgets are found, so OnDown keeps using the previous
        // item if a guard returns early.
        bagItem = _bagItem;
        numLabel.text = _bagItem.num.ToString();
        UIUtility.SetHeadSpriteName(itemSprite, (int)_bagItem.id);
    }
    //-----------事件/监听点击事件----------
    /// <summary>
    /// 显示提示窗口
    /// </summary>
    void OnDown()
    {
        bool _usedesc = bagItem.ItemConfig.type == (int)EItemType.Chest || bagItem.ItemConfig.type == (int)EItemType.Card;
        string _desc = _usedesc ? bagItem.ItemConfig.desc : bagItem.ItemConfig.usedesc;
        // The tips panel is anchored at this cell's world position, offset 10 units up, with
        // automatic alignment.
        UiTransmit.msInst.ShowItemTips(transform.position,
            new Vector3(0, 10, 0),
            ETipsShowAlign.Auto,
            bagItem,
            true,
            true,
            string.Empty,
            string.Empty,
            string.Empty,
            false);
    }
    //-------------------------------------
}
