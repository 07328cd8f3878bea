/*
 * Wraps an ActivityShopConfig as a shop gift and builds display text and purchase limits from
 * ShopManager's gift and buy logs and BagManager's item counts. ShopGiftLibrary holds the gifts
 * and can filter them into a new library of those inside their time window and under their buy
 * limit. Every property reads mGiftConfig, so it must be set before any property is used.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System;

public class ShopGiftItem
{
    //object
    public ActivityShopConfig mGiftConfig = null;

    public int Id
    {
        get{
            return mGiftConfig.id;
        }
    }

    public string Head
    {
        get
        {
            return mGiftConfig.head;
        }
    }

    public string Name
    {
        get
        {
            return mGiftConfig.name;
        }
    }

    public string Desc
    {
        get
        {
            return mGiftConfig.desc;
        }
    }

    public int Price
    {
        get
        {
            return mGiftConfig.pricenum;
        }
    }
    public int PriceId
    {
        get
        {
            return mGiftConfig.priceid;
        }
    }
    public string PriceDesc
    {
        get
        {
            // Price ids 6000001 and 6000002 prefix the number with definition text 200028 or
            // 200027; any other price id gives an empty string.
            if (mGiftConfig.priceid == 6000001)
                return Utility.getDescFromDef(200028) + mGiftConfig.pricenum;
            else if (mGiftConfig.priceid == 6000002)
                return Utility.getDescFromDef(200027) + mGiftConfig.pricenum;
            else
                return string.Empty;
        }
    }

    public int BuyTimes
    {
        get
        {
            return mGiftConfig.buytimes;
        }
    }

    public string LimitDesc
    {
        get
        {
            // Builds up to two lines. The first shows remaining buys (buytimes minus the gift-log
            // count) when buytimes is above 0; for example, buytimes 3 with log times 1 formats
            // 300002 with 2. The second shows time left until stop_time when one is set. The
            // newline is added only when both lines exist.
            StringBuilder builder = new StringBuilder();
            int buyCount = 0;

            ShopGiftLogItem giftLog = ShopManager.msInst.GiftLogLibrary.GetGiftLog(mGiftConfig.id);
            if (giftLog != null)
                buyCount = giftLog.times;

            if (mGiftConfig.buytimes > 0)
            {
                //每人购买几次
                builder.Append(Utility.GetFormatString(300002, (mGiftConfig.buytimes - buyCount)));
            }

            if (mGiftConfig.stop_time.Length > 0)
            {
                //每日刷新
                if (builder.Length > 0)
                    builder.Append("\n");

                builder.Append(Utility.GetFormatString(300022, Utility.LeftTime(mGiftConfig.stop_time)));
            }

            return builder.ToString();
        }
    }

    public string StartTime
    {
        get
        {
            return mGiftConfig.start_time;
        }
    }

    public string StopTime
    {
        get
        {
            return mGiftConfig.stop_time;
        }
    }

    public bool canBuy
    {
        get
        {
            // True only when the buy log shows no purchase and buytimes is positive. It reads
            // BuyLogLibrary, while LimitDesc and GetValidGiftLibrary read GiftLogLibrary.
            int buyCount = 0;
            ShopBuyLog buyLog = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(mGiftConfig.id);
            if (buyLog != null)
                buyCount = buyLog.times;

            if (buyCount == 0 && mGiftConfig.buytimes > buyCount)
                return true;

            return false;
        }
    }

    public int moneyBuyCount
    {
        get
        {
            ShopBuyLog buyLog = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(Id);
            int buyCount = buyLog != null ? buyLog.times : 0;

            //服务器说不计算打折,只用物品扣除
            int rs=0;
            // Integer division truncates: holding 250 of the price item at pricenum 100 gives 2.
            BagItem itemData = BagManager.msInst.GetSpcialItemById((EItemSpecialId)mGiftConfig.priceid);
            int itemCnt = itemData != null ? itemData.num : 0;
            rs = itemCnt / mGiftConfig.pricenum;
            return rs;
        }
    }
}

public class ShopGiftLibrary
{
    public List<ShopGiftItem> mGiftItems = new List<ShopGiftItem>();

    #region lib operation
    public void AddItem(ShopGiftItem item)
    {
        mGiftItems.Add(item);
    }

    public void ClearAll()
    {
        mGiftItems.Clear();
    }

    public int GetItemCount()
    {
        return mGiftItems.Count;
    }

    public ShopGiftItem GetItemAtIndex(int index)
    {
        // An index out of range returns null instead of throwing.
        if (index < 0 || index >= mGiftItems.Count)
            return null;

        return mGiftItems[index];
    }

    public ShopGiftItem GetItemById(int giftId)
    {
        System.Predicate<ShopGiftItem> cond = (ShopGiftItem obj) =>
        {
            return obj.Id == giftId;
        };
        // Returns the first gift with the id, or null.
        return mGiftItems.Find(cond);
    }

    public ShopGiftLibrary GetValidGiftLibrary()
    {
        // Builds a new library and leaves this one unchanged. A time window applies only when both
        // start and stop times are set; with only one set, the gift counts as within its time
        // window. BuyTimes 0 means unlimited; otherwise the gift-log count must be below it. For
        // example, buytimes 2 with log times 2 is excluded.
        ShopGiftLibrary newGiftLibrary = new ShopGiftLibrary();
        foreach(ShopGiftItem item in mGiftItems)
        {
            int buyCount = 0;
            ShopGiftLogItem giftLog = ShopManager.msInst.GiftLogLibrary.GetGiftLog(item.Id);
            if (giftLog != null)
                buyCount = giftLog.times;

            bool canShow = true;
            if (item.StartTime.Length > 0 && item.StopTime.Length > 0)
            {
                //时间限制
                canShow = Utility.isBetweenTime(item.StartTime,item.StopTime);
            }

            if (item.BuyTimes == 0 || item.BuyTimes > buyCount)
            {
                if (canShow)
                    newGiftLibrary.AddItem(item);
            }
        }

        return newGiftLibrary;
    }

    public bool hasGiftCanRecv
    {
        get
        {
            // True as soon as any gift passes canBuy.
            foreach (ShopGiftItem gift in mGiftItems)
            {
                if (gift.canBuy)
                    return true;
            }
            return false;
        }
    }

    public ShopGiftItem[] GetGiftList()
    {
        return mGiftItems.ToArray();
    }
    #endregion
}
