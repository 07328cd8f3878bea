/*
 * Represents one VIP level's daily bonus. The level selects a VipVip config, and isRecv compares
 * today's date with the role's last bonus claim time. canRecv also requires the role's current VIP
 * level to equal this level exactly. giftList rebuilds its rewards from the config's dailybonus
 * entries on every read.
 */
using System;
using System.Collections.Generic;

public class VipDailyItem
{
    public int level;
    private List<BagItem> mList;

    public VipVipConfig vipConfig { get { return ConfigMgr.Instance.VipVip.configs[this.level]; } }

    public bool isRecv
    {
        get
        {
            DateTime nowTime = RoleManager.msInst.NowRealDateTime;
            DateTime recvtime = Utility.getDateTimeFromTime(RoleManager.msInst.RoleInfo.vipbonusgettedtime);
            // Any difference in year, month or day means nothing has been claimed today.
            if (nowTime.Year != recvtime.Year || nowTime.Month != recvtime.Month || nowTime.Day != recvtime.Day)
            {
                return false;
            }
            return true;
        }
    }
    public bool canRecv
    {
        get
        {
            if (!isRecv && RoleManager.msInst.RoleInfo.vip == this.level)
            { 
                return true; 
            }
            return false;
        }
    }

    public List<BagItem> giftList 
    {
        get 
        {
            if (mList == null)
            {
                mList = new List<BagItem>();
            }
            // The same list instance is cleared and refilled on each read, so a list held from an
            // earlier read changes too; entries with id 0 are skipped.
            mList.Clear();
            foreach (var item in vipConfig.dailybonus)
            {
                if (item.id != 0 )
                {
                    BagItem newItem = new BagItem((uint)item.id, 0, 1, item.num, 0);

                    mList.Add(newItem);
                }
                
            }
            return mList; 
        }
    }
}
