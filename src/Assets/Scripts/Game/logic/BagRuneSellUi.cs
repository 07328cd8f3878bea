/*
 * Sell dialog for runes that switches between selling one rune and selling every rune with the
 * same name. The choice is simply whether checkedObj is active, and it resets to one each time the
 * dialog is enabled. While enabled, the dialog listens for GE_BAG_SELL and closes when it arrives.
 * SetData must run before any click, because the handlers read mItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagRuneSellUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUILabel priceObj;
    public tk2dBaseSprite priceIconObj;
    public GameObject goldIconObj;
    public tk2dUILabel numObj;
    public tk2dUIItem checkBtn;
    public GameObject checkedObj;
    public tk2dUIItem sellBtn;
    public tk2dUIItem closeBtn;
    BagItem mItem;

    void Start()
    {
        checkBtn.OnClick += checkBtnClick;
        sellBtn.OnClick += sellBtnClick;
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        // Reopening the dialog always starts in single-rune mode.
        checkedObj.gameObject.SetActive(false);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_SELL, BagSellRes, this);
    }

    void OnDisable()
    {
        // Removes every listener registered with this object as its owner.
        Events.msInst.RemoveEventListener(this);
    }

    /// <summary>
    /// Any sell result closes the dialog; param is not read.
    /// </summary>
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
        if (!checkedObj.activeSelf)
        {
            // The clone carries the count of 1, so the bag's own entry keeps its num.
            BagItem tmpItem = mItem.Clone();
            tmpItem.num = 1;
            sellItemList.Add(tmpItem);
        }
        else
        {
            // In all-mode, each same-named rune that BagManager returns is sent as it is.
            List<BagItem> itemList= BagManager.msInst.GetSameNameConsumesById(mItem.id, EItemPrimaryType.Rune);
            sellItemList.AddRange(itemList);
        }
        BagManager.msInst.RequestSell(sellItemList);
    }

    void checkBtnClick()
    {
        checkedObj.SetActive(!checkedObj.activeSelf);
        ShowSellNum();

    }
    void ShowSellNum()
    {
        int num = 1;
        if (checkedObj.activeSelf)
        {
            List<BagItem> itemList = BagManager.msInst.GetSameNameConsumesById(mItem.id, EItemPrimaryType.Rune);
            num = itemList.Count;
        }
        // The price is the count times the unit sell num; for example, 4 matching runes at 50 each
        // show "200". The count is the number of list entries, not the sum of their num values.
        priceObj.text = (num * mItem.ItemConfig.sell[0].num).ToString();

    }

    public void SetData(BagItem item)
    {
        mItem = item;
        infoUi.SetData(item);
        if (mItem.ItemConfig.sell[0].id == 6000001)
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

        List<BagItem> itemList= BagManager.msInst.GetSameNameConsumesById(mItem.id, EItemPrimaryType.Rune);
        //卖出
        numObj.text = Utility.GetFormatString(300141, itemList.Count);
        ShowSellNum();
    }
}
