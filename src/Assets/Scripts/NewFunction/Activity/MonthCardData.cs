/*
 * Derives the month-card state from the role's ticket fields in RoleManager: days left, whether
 * today's reward can be claimed, whether a card is held and whether a new one may be bought. The
 * reward list is built from the ActivityMcard configs and cached in mItemList. Every other
 * property is recomputed from the current time on each read, so results change across midnight
 * without any refresh call.
 */
using System;
using System.Collections.Generic;

public class MonthCardData
{
    public List<BagItem> mItemList = new List<BagItem>();
    /// <summary>
    /// Threshold for canBuyMonth: buying is offered once leftTimes is at or below this many days.
    /// </summary>
    public int buyDay = 2;

    public BagItem[] itemList { 
        get
        {
            // Filled on the first read only; each later read returns a new array copy of the same
            // cached items.
            if (mItemList.Count == 0)
            {
                mItemList.Clear();
                foreach (var item in ConfigMgr.Instance.ActivityMcard.configs.Values)
                {
                    BagItem item1 = new BagItem();
                    item1.id = (uint)item.id;
                    item1.num = item.num;
                    item1.ItemConfig = ConfigMgr.Instance.ItemItem.configs[item.id];
                    mItemList.Add(item1);
                }
            }
            return mItemList.ToArray(); 
        } 
    }

    public string leftTime { get { return leftTimes.ToString(); } }
    public int leftTimes 
    { 
        get
        {
            DateTime nowtime = RoleManager.msInst.NowRealDateTime;
            DateTime recvDatetime = RoleManager.msInst.getTimeFromUint(recvTime);
            // Both dates are cut to midnight, so the span counts calendar days rather than 24-hour
            // periods.
            DateTime now = new DateTime(nowtime.Year, nowtime.Month, nowtime.Day);
            DateTime recv = new DateTime(recvDatetime.Year, recvDatetime.Month, recvDatetime.Day);
            TimeSpan span = now-recv;
            
            // Example: month_ticket_days 30 and a claim yesterday (span 1) gives 30 - 1 + 1 = 30,
            // where the +1 counts the current day; negative results clamp to 0.
            int days = RoleManager.msInst.RoleInfo.month_ticket_days - (span.Days) + 1;
            return days>0?days:0;
        }
     }
    /// <summary>
    /// Denominator for display: 30 while fewer than 30 days remain, otherwise the actual count.
    /// </summary>
    public string daysofmonth { get { return (leftTimes<30)?"30":leftTime; } }
    public bool canRecv { get { 
        if (hasMonthCard)
        {
            DateTime nowTime = RoleManager.msInst.NowRealDateTime;
            DateTime recvtime = RoleManager.msInst.getTimeFromUint(recvTime);
            // Claimable once per calendar day: any date other than the last claim's day and year
            // allows it.
            if (recvtime.DayOfYear != nowTime.DayOfYear || recvtime.Year != nowTime.Year)
            {
                return true;
            }
        }
        return false; 
    } }
    public bool hasMonthCard { get { return leftTimes > 0; } }
    public bool canBuyMonth { get { return leftTimes <= buyDay; } } 

    public uint recvTime { get { return RoleManager.msInst.RoleInfo.month_ticket_used_time; } }

}
