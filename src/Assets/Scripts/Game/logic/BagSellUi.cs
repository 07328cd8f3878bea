/*
 * Sell dialog for one bag item with a quantity stepper. The quantity num stays between 1 and a
 * maximum, which is the stack count for items with gid 0 and 1 for items with a nonzero gid.
 * SetData resets num to 1 and redraws. A GE_BAG_SELL event received while the dialog is enabled
 * closes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagSellUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUILabel priceObj;
    public tk2dBaseSprite priceIconObj;
    public GameObject goldIconObj;
    public tk2dUILabel numObj;
    public tk2dUIItem decBtn;
    public tk2dUIItem addBtn;
    public tk2dUIItem maxBtn;
    public tk2dUIItem sellBtn;
    public tk2dUIItem closeBtn;
    BagItem mItem;
    int num = 1;
    void Start()
    {
        decBtn.OnClick += decBtnClick;
        addBtn.OnClick += addBtnClick;
        maxBtn.OnClick += maxBtnClick;
        sellBtn.OnClick += sellBtnClick;
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_SELL, BagSellRes, this);        
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void BagSellRes(object param)
    {
        gameObject.SetActive(false);

        
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    void sellBtnClick()
    {
        List<BagItem> sellItemList = new List<BagItem>();
        // The clone carries the chosen quantity, so the bag's own item keeps its num.
        BagItem tmpItem = mItem.Clone();
        tmpItem.num = num;
        sellItemList.Add(tmpItem);
        BagManager.msInst.RequestSell(sellItemList);
    }

    void decBtnClick()
    {
        num--;
        // Floors at 1: pressing minus at 1 goes to 0, which is raised back to 1.
        if (num <= 1)
        {
            num = 1;
        }
        ShowSellNum();
    }

    void addBtnClick()
    {
        num++;
        // For a stack of 5 at num 5, plus goes to 6 and is clamped back to 5; an item with a
        // nonzero gid stays at 1.
        if (num > (mItem.gid==0? mItem.num:1))
        {
            num = mItem.gid == 0 ? mItem.num : 1;
        }
        ShowSellNum();
    }

    void maxBtnClick()
    {
        num = (mItem.gid == 0 ? mItem.num : 1);
        ShowSellNum();
    }

    void ShowSellNum()
    {
        // The total is quantity times the first sell entry's unit num.
        priceObj.text = (num * mItem.ItemConfig.sell[0].num).ToString();       

        // Shows the quantity against the maximum, for example "3/5".
        numObj.text = num + "/" + (mItem.gid == 0 ? mItem.num : 1);
    }

    public void SetData(BagItem item)
    {
        mItem = item;
        infoUi.SetData(item);
        if (mItem.ItemConfig.sell[0].id==6000001)
        {
            goldIconObj.SetActive(true);
            priceIconObj.gameObject.SetActive(false);
        }
        else
        {
            priceIconObj.gameObject.SetActive(true);
            goldIconObj.SetActive(false);
            UIUtility.SetHeadSpriteName(priceIconObj, mItem.ItemConfig.sell[0].id);
        }
        num = 1;
        ShowSellNum();
    }
}
