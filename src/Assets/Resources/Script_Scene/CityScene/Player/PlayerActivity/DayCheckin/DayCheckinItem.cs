/*
 * One day of the monthly check-in calendar, identified by its 0-based dayIndex. Its reward list
 * comes from the sign-in config for the current month and is rebuilt when the month changes. The
 * VIP ratio and required level come from the VIP sign-in config, and the claimed and claimable
 * state is read from ActivityManager's check-in library.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DayCheckinItem {
    List<BagItem> mItemList = new List<BagItem>();


    public int id;
    public int dayIndex;
    public int itemId
    {
        get
        {
            return 0;
        }
    }
    /// <summary>
    /// Month the cached item list was built for, -1 until itemList is first read. vipRewardRatio
    /// and VipLevel look up config with it, so itemList must be read before them.
    /// </summary>
    int month  = -1;
    public BagItem[] itemList
    {
        get
        {
            DateTime t = RoleManager.msInst.NowRealDateTime;
            int m = t.Month;
            // Rebuilds on first use or after a month change, holding a single item taken from that
            // month's config at dayIndex. Each call returns a new array.
            if (mItemList.Count == 0 || month != m)
            {
                mItemList.Clear();

                SigninSigninItemConfig c = ConfigMgr.Instance.SigninSignin.configs[m].item[dayIndex];
                     BagItem item = new BagItem();
                        item.id = (uint)c.id;
                        item.ItemConfig = ConfigMgr.Instance.ItemItem.configs[c.id] ;
                        item.num = c.num;
                        mItemList.Add(item);
            }
            month = m;
            return mItemList.ToArray();
        }
    }

    public int vipRewardRatio
    {
        get
        {
            return ConfigMgr.Instance.VipSignin.configs[month].award[dayIndex].ratio;
        }
    }

    public int VipLevel
    {
        get
        {
            return ConfigMgr.Instance.VipSignin.configs[month].award[dayIndex].vip;
        }
    }

    public bool isVipCondition
    {
        get
        {
            // Guards the lookup: a missing month or a day past the award table gives false instead
            // of throwing.
            if (ConfigMgr.Instance.VipSignin.configs.ContainsKey(month) == true &&
                ConfigMgr.Instance.VipSignin.configs[month].award.Length > dayIndex)
            {
                return RoleManager.msInst.RoleInfo.vip >= ConfigMgr.Instance.VipSignin.configs[month].award[dayIndex].vip;
            }
            return false;
        }
    }

    public bool isRecv
    {
        get
        {
            List<int> recvData = ActivityManager.msInst.DayCheckin_ItemLibray.recvData;
            if (dayIndex < recvData.Count)
            {
                return recvData[dayIndex] == 1;
            }
            return false;
        }
    }


    public bool canRecv
    {
        get
        {
            // A day is claimable once the sign list has an entry for it, whether or not it is
            // already signed. Example: with 3 entries, days 0 to 2 qualify.
            return ActivityManager.msInst.DayCheckin_ItemLibray.checkInDay > this.dayIndex;
        }
    }
}
