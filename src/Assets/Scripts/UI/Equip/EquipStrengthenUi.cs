/*
 * Strengthen panel. SetData stores the item and its gid, pairs each current attribute with its
 * next-level value, shows the current and next levels, and lists the strengthen materials. The
 * button sends a strengthen request for the stored gid only after the level check and the material
 * check both pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipStrengthenUi : MonoBehaviour
{
    public tk2dUILabel levelObj2;
    public tk2dUILabel levelObj3;

    public ItemContainer attriList;
    public ItemContainer materialList;

    public tk2dUIItem strengthenBtn;
    uint gid;

    EquipItem mItem;
    // Use this for initialization
    void Start()
    {
        strengthenBtn.OnClick += strengthenBtnClick;
    }

    /// <summary>
    /// The level check runs first (alert 100014), then the material check (alert 100017).
    /// </summary>
    void strengthenBtnClick()
    {
        if (mItem.canLevelUp)
        {
            if (mItem.isStrengthenMaterialEnough)
                EquipManager.msInst.RequestStrengthen(gid);
            else UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100017);
        }
        else UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100014);
    }

    public void SetData(EquipItem item)
    {
        mItem = item;
        gid = item.gid;
        List<CardAddAttriItem> nextList = item.getNextStrengthen();
        List<CardAddAttriItem> attri = new List<CardAddAttriItem>();
        // nextList is read by the same index as attriList, so it must have at least as many
        // entries in the same order.
        for (int i = 0; i < item.attriList.Count; i++)
        {
            CardAddAttriItem cardItem = new CardAddAttriItem();
            cardItem.type = item.attriList[i].type;
            cardItem.value = item.attriList[i].value;
            cardItem.nextValue = nextList[i].value;
            attri.Add(cardItem);
        }
        levelObj2.text = item.level.ToString();
        levelObj3.text = (item.level + 1).ToString();
        attriList.SetData(attri.ToArray());
        // Reading strengthenItem refreshes the material list, which the material check in the
        // click handler then uses.
        materialList.SetData(item.strengthenItem.materialList.ToArray());
    }
}
