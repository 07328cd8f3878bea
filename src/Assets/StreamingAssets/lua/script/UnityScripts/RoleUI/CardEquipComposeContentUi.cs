/*
 * Shows one fusion recipe. SetData takes the target item's EquipFuse config, or else gathers every
 * ItemFuse entry that produces it, then builds a material list and gold cost and chooses between
 * the compose and one-key buttons. composeBtnClick rechecks owned counts by summing needs per
 * material id, checks gold, then sends an equip fuse for several materials or an item fuse for
 * one. Item change events re-run SetData with the last arguments.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 卡牌界面合成内容
/// </summary>
public class CardEquipComposeContentUi : MonoBehaviour
{
    /// <summary>
    /// 装备的图标
    /// </summary>
    public BaseItemUi itemUi;
    /// <summary>
    /// 描述
    /// </summary>
    public ItemContainer descItemContainer;
    /// <summary>
    /// 合成按钮
    /// </summary>
    public tk2dUIItem composeBtn;
    /// <summary>
    /// 金币数量
    /// </summary>
    public tk2dUILabel moneyObj;
    /// <summary>
    /// 一键合成按钮
    /// </summary>
    public tk2dUIItem composeOneKeyBtn;
    /// <summary>
    /// 第一级
    /// </summary>
    public GameObject titleObj;
    /// <summary>
    /// 一键第二级合成
    /// </summary>
    public GameObject titleOneKeyObj;
    public CardEquipComposeUi composeUi;
    BagItem mItem;
    int needMoney;
    bool mIsFirst;
    /// <summary>
    /// Materials of the current recipe, rebuilt by every SetData.
    /// </summary>
    List<MaterialItem> list = new List<MaterialItem>();
    /// <summary>
    /// Per-id count of EquipFuse material entries seen so far in SetData, used to detect a material
    /// listed more times than owned.
    /// </summary>
    public Dictionary<int, int> MaterialDict1 = new Dictionary<int, int>();
    /// <summary>
    /// 需求物品于持有物品数量字典 value是需求数量
    /// </summary>
    public static Dictionary<int, int> MaterialDict = new Dictionary<int, int>();
    void Start()
    {
        composeBtn.OnClick += composeBtnClick;
        composeOneKeyBtn.OnClick += composeOneKeyClick;
    }
    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE,ChangeItem,this);
        // Refreshes at once on enable. Before any SetData, mItem is null, so only the buttons and
        // the money label are updated.
        ChangeItem(null);
    }
    private void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }
    void ChangeItem(object param)
    {
        SetData(mItem, mIsFirst);
        
    }
    void composeOneKeyClick()
    {
        composeUi.ComposeOneKey();
    }
    public void composeBtnClick()
    {
        MaterialDict.Clear();
        foreach (MaterialItem mat in list)
        {
            if (!MaterialDict.ContainsKey((int)mat.item.id))
            {
                MaterialDict.Add((int)mat.item.id, 0);
            }
            // Needs are summed per id, so a material listed twice with need 1 requires 2 owned by
            // its second entry.
            MaterialDict[(int)mat.item.id] += mat.needCount;
            if (mat.item.num < MaterialDict[(int)mat.item.id])
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100034);
                return;
            }
        }
        if (needMoney > BagManager.msInst.GetMoneyNum())
        {
            UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
            return;
        }
        // Several materials mean an equip fuse keyed by the target id; a single material is fused
        // by its own id.
        if (list.Count > 1)
        {
            BagManager.msInst.RequestStorage_EquipFuse((int)mItem.id);
        }
        else
        {
            BagManager.msInst.RequestStorage_Fuse((int)list[0].item.id);
        }

        
    }
    public void SetData(BagItem item, bool isFirst)
    {
        mIsFirst = isFirst;
        mItem = item;
        itemUi.SetData(item);
        list.Clear();
        MaterialDict.Clear();
        MaterialDict1.Clear();
        bool isEnough = true;
        if (mItem != null)
        {
            if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey((int)mItem.id))
            {
                // Each positive id counts as one unit, so an id listed three times needs three
                // owned.
                foreach(int ID in ConfigMgr.Instance.EquipFuse.configs[(int)mItem.id].material){
                    if (ID > 0)
                    {
                        
                        MaterialItem tmpMat = new MaterialItem();
                        tmpMat.item = BagManager.msInst.GetItemById((uint)ID);
                        
                        tmpMat.needCount = 1;
                        if (!MaterialDict1.ContainsKey((int)tmpMat.item.id))
                        {
                            
                            MaterialDict1.Add((int)tmpMat.item.id, 0);
                        }
                        MaterialDict1[(int)tmpMat.item.id] += 1;
                        if (tmpMat.item.num < MaterialDict1[(int)tmpMat.item.id])
                        {
                            isEnough = false;
                        }

                        list.Add(tmpMat);
                    }
                }

                needMoney = ConfigMgr.Instance.EquipFuse.configs[(int)mItem.id].money;

                descItemContainer.SetData(list.ToArray());
            }
            else
            {
                // Every ItemFuse config whose item matches adds its own id and count; needMoney
                // ends as the money of the last match.
                foreach (ItemFuseConfig itemFuseConfig in ConfigMgr.Instance.ItemFuse.configs.Values)
                {
                    if (itemFuseConfig.item == (int)item.id)
                    {
                        MaterialItem tmpMat = new MaterialItem();
                        tmpMat.item = BagManager.msInst.GetItemById((uint)itemFuseConfig.id); ;
                        tmpMat.needCount = itemFuseConfig.num;
                        if (tmpMat.item.num < tmpMat.needCount)
                        {
                            isEnough = false;
                        }
                        list.Add(tmpMat);
                        needMoney = itemFuseConfig.money;
                    }
                }
                descItemContainer.SetData(list.ToArray());
            }
        }

        //合成与一键合成按钮显示
        if (isFirst && !isEnough)
        {
            composeBtn.gameObject.SetActive(false);
            composeOneKeyBtn.gameObject.SetActive(true);
            titleObj.SetActive(true);
        }
        else
        {
            composeBtn.gameObject.SetActive(true);
            composeOneKeyBtn.gameObject.SetActive(false);
            titleObj.SetActive(true);
        }

        // The cost is shown in red when it exceeds the gold owned.
        if (needMoney <= BagManager.msInst.GetMoneyNum())
        {
            moneyObj.text = needMoney.ToString();
        }
        else
        {
            moneyObj.text = "[D95E51]" + needMoney.ToString() + "[-]";
        }
    }
}
