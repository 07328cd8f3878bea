/*
 * Fills an equipment panel with the item's current and next evolution values, and requests the
 * evolution on button click. SetData must run before any click, since the handler reads the mItem
 * and gid it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipEvolutionUi : MonoBehaviour
{
    public tk2dUILabel qualityObj;
    public tk2dUILabel qualityObj1;

    public tk2dUILabel evoObj;
    public tk2dUILabel evoObj1;

    public ItemContainer attriList;
    public ItemContainer materialList;

    public tk2dUIItem evolutionBtn;

    uint gid;

    EquipItem mItem;
    // Use this for initialization
    void Start()
    {
        evolutionBtn.OnClick += evolutionBtnClick;
    }

    void evolutionBtnClick()
    {
        // Sends the evolution request only when materials suffice; otherwise shows an alert
        // instead.
        if (mItem.isEvolutionMaterialEnough)
            EquipManager.msInst.RequestEvolution(gid, mItem.getSameEquipGId());
        else UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100017);
    }

    public void SetData(EquipItem item)
    {
        mItem = item;
        gid = item.gid;
        qualityObj.text = item.equipQuality.ToString();
        qualityObj1.text = (item.equipQuality + 1).ToString();
        List<CardAddAttriItem> nextList = item.getNextEvolution();
        List<CardAddAttriItem> attri = new List<CardAddAttriItem>();
        for (int i = 0; i < item.attriList.Count; i++)
        {
            CardAddAttriItem cardItem = new CardAddAttriItem();
            cardItem.type = item.attriList[i].type;
            cardItem.value = item.attriList[i].value;
            // Stats are paired by index, so nextList needs at least as many entries as attriList.
            cardItem.nextValue = nextList[i].value;
            attri.Add(cardItem);
        }
        attriList.SetData(attri.ToArray());
        evoObj.text = mItem.equipRatio.ToString();
        // The next ratio is the current ratio plus 0.03, rounded to two places; for example, 1.1
        // becomes 1.13.
        float temp = (float)Math.Round(mItem.equipRatio + 0.03f, 2);
        evoObj1.text = temp.ToString();
        materialList.SetData(item.evolutionItem.materialList.ToArray());
    }
}
