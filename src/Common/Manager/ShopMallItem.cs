/*
 * MallItem is one charge product built from a PayPayConfig. MallLibrary builds the product list
 * lazily on first access and sorts it by the config's sort value. isFristTime checks the role's
 * pay_times counts for the item's id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MallItem
{
    public int id;
    public int icon;
    public float price;
    public string name;
    public string desc;

    public PayPayConfig payConfig;

    public string priceDesc
    {
        get
        {
            return price.ToString();
        }
    }

    public bool isFristTime
    {
        get
        {
            // False once pay_times has an entry for this id with times of at least 1; an empty
            // list or no matching entry gives true.
            if (RoleManager.msInst.RoleInfo.pay_times.Count > 0)
            {
                foreach (RoleNP.Info.ChargeLog log in RoleManager.msInst.RoleInfo.pay_times)
                {
                    if (log.id == id && log.times >= 1)
                        return false;
                }
            }
            return true;
        }
    }
}

public class MallLibrary
{
    private List<MallItem> mMallList = new List<MallItem>();
    private SortMallPayItem mSortItem = new SortMallPayItem();

    public List<MallItem> MallList
    {
        get
        {
            // Filled only while empty, so config changes after the first build are not picked up,
            // and an empty config set means a rebuild attempt on every access.
            if (mMallList.Count == 0)
            {
                foreach (PayPayConfig config in ConfigMgr.Instance.PayPay.configs.Values)
                {
                    MallItem item = new MallItem();
                    item.id = config.id;
                    item.desc = config.desc;
                    item.price = config.price;
                    item.icon = config.icon;
                    // On BD91 the name is left null; other platforms use the config desc as the
                    // name passed to Purchase.
                    if (LoginManager.msInst.Platform == PlatformType.BD91)
                    {

                    }
                    else
                    {
                        item.name = config.desc;
                    }
                    item.payConfig = config;

                    mMallList.Add(item);
                }

                mMallList.Sort(mSortItem);
            }
            return mMallList;
        }
    }
}

public class SortMallPayItem : IComparer<MallItem> {
    /// <summary>
    /// Ascending by payConfig.sort. Equal sort values compare as 0, and List.Sort is not stable, so
    /// their relative order is unspecified.
    /// </summary>
    public int Compare(MallItem a1, MallItem a2)
    {
        if (a1.payConfig.sort > a2.payConfig.sort)
            return 1;

        if (a1.payConfig.sort < a2.payConfig.sort)
            return -1;

        return 0;
    }
}
