/*
 * Holds the client-side state for the activity screens: pay rewards, daily check-in, power claims,
 * month card, VIP gifts, seven-day login and level gifts. It wraps each claim in a network round
 * trip. Every Request method shows the loading overlay, registers a listener for its API name and
 * sends. The paired callback hides the overlay and removes the listener, then on success updates
 * RoleInfo or a library and usually dispatches a game event, or on failure dispatches
 * GE_MANAGER_ERROR with a ManagerError. Timers started in Start dispatch refresh events, and the
 * has… properties fold library and RoleInfo state into badge flags read through the static msInst.
 */
using UnityEngine;
using System.Collections.Generic;
using ActivityNP;
using Get = ActivityNP.Get;
using PayRecv = ActivityNP.PayRecv;
using MonthCardRecv = ActivityNP.MonthCardRecv;
using DayCheckinRecv = ActivityNP.DayCheckinRecv;
using PowerRecv = ActivityNP.PowerRecv;
using VipGift = ActivityNP.VipGift;
using VipDaily = ActivityNP.VipDaily;
using Login7Day = ActivityNP.Login7Day;
using LevelGift = ActivityNP.LevelGift;
using LevelGiftGet = ActivityNP.LevelGiftGet;
using System;
using System.Linq;

public class ActivityManager : MonoBehaviour {
    /// <summary>
    /// Per-activity state holders. ClearAll resets six of them, but mFirstPayData,
    /// mTimeGift_ItemLibrary, mMonthCardData and mPowerData keep their state across it.
    /// </summary>
    private FirstPayData mFirstPayData = new FirstPayData();
    PayRewardLibrary mPayReward_ItemLibrary = new PayRewardLibrary();
    TimeGiftLibrary mTimeGift_ItemLibrary = new TimeGiftLibrary();
    MonthCardData mMonthCardData = new MonthCardData();
    DayCheckinLibrary mDayCheckin_ItemLibrary = new DayCheckinLibrary();
    PowerData mPowerData = new PowerData();
    VipGiftLibrary mVipGift_ItemLibrary = new VipGiftLibrary();
    VipDailyLibrary mVipDaily_ItemLibrary = new VipDailyLibrary();
    Login7DayLibrary mLogin7Day_ItemLibrary = new Login7DayLibrary();
    LevelGiftLibrary mLevelGift_ItemLibrary = new LevelGiftLibrary();

    /// <summary>
    /// Reset to false by ClearAll; this class neither sets nor reads it anywhere else.
    /// </summary>
    public bool IsInDobkJump = false;

    /// <summary>
    /// The single live instance, assigned in Awake. DayCheckinItem and other scripts reach the
    /// activity state through it, so it is null until this component has awoken.
    /// </summary>
    public static ActivityManager msInst = null;
    //获取单例位置
    void Awake()
    {
        msInst = this;
        // msInst is assigned first, then the resend rules are registered before any request can be
        // sent, so the listed APIs are known to the request queue from the first call.
        RegisterResendRule();
        Init();
    }

    public void Init() {
        // Unlike the request listeners below, this listener is not removed in its callback, so
        // every "monthticket" message updates the role's month card data.
        Network.msInst.AddMsgListener("monthticket", typeof(ActivityNP.MonthCardData.Response), RequestMonthCardCallback, this);
    }  

    /// <summary>
    /// Marks six APIs for resending by the request queue. The VIP gift, VIP daily, seven-day login
    /// and level gift log APIs used further down are not in this list.
    /// </summary>
    void RegisterResendRule() {
        Network.msInst.ReqQueue.AddResendApi("activity.get");
        Network.msInst.ReqQueue.AddResendApi("activity.payrecv");
        Network.msInst.ReqQueue.AddResendApi("storage.usemt");
        Network.msInst.ReqQueue.AddResendApi("role.signin");
        Network.msInst.ReqQueue.AddResendApi("role.eatchicken");
        Network.msInst.ReqQueue.AddResendApi("storage.getlevelgift");
    }

    void Start() {
        // Six timers are added: MonthLsn and DayLsn get one schedule each, and PowerLsn is
        // attached to four schedules, so it runs once for each of them.
        TimerUtility.msInst.AddTimer(1, -1, 0, 0, 0, new TimerLsn(MonthLsn), true);
        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, new TimerLsn(DayLsn), true);
        TimerUtility.msInst.AddTimer(-1, -1, 4, 3, 0, new TimerLsn(PowerLsn), true);
        TimerUtility.msInst.AddTimer(-1, -1, 14, 0, 0, new TimerLsn(PowerLsn), true);
        TimerUtility.msInst.AddTimer(-1, -1, 18, 0, 0, new TimerLsn(PowerLsn), true);
        TimerUtility.msInst.AddTimer(-1, -1, 20, 0, 0, new TimerLsn(PowerLsn), true);
    }

    void MonthLsn()
    {
        // Only asks listeners to refresh the check-in view; the sign list itself is reset by
        // DayLsn when the day of the month is 1.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_DayCheckinRecv, null);
    }

    /// <summary>
    /// Keeps RoleInfo.signdays at one entry per elapsed day of the month, where 0 means not yet
    /// signed. On the 1st the list restarts as [0]; otherwise a 0 is appended for today. Example:
    /// after days 1 and 2 are signed, [1,1] becomes [1,1,0] on day 3, which makes hasCheckInData
    /// true again. The count change also makes DayCheckinLibrary.recvData recopy the list.
    /// </summary>
    void DayLsn()
    {
        if (RoleManager.msInst.NowRealDateTime.Day == 1)
        {
            RoleManager.msInst.RoleInfo.signdays.Clear();
            RoleManager.msInst.RoleInfo.signdays.Add(0);
        }
        else
        {
            RoleManager.msInst.RoleInfo.signdays.Add(0);
        }
        // Counts another login day, then tells the check-in, seven-day login and VIP daily views
        // to recompute their state.
        RoleManager.msInst.RoleInfo.login_day++;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_DayCheckinRecv, null);
        Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_Login7Day, null);
        Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_VipDaily, null);
    }

    void PowerLsn()
    {
        // false marks a timer refresh; the claim callback dispatches the same event with true.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_PowerRecv, false);
    }

    void OnDestroy()
    {
        TimerUtility.msInst.RemoveTimer(new TimerLsn(MonthLsn));
    }

    /// <summary>
    /// Resets the list libraries and the check-in sign record. RoleInfo can be null at this point,
    /// so signdays is cleared only when it exists.
    /// </summary>
    public void ClearAll()
    {
        mPayReward_ItemLibrary.ClearAll();
        mDayCheckin_ItemLibrary.ClearAll();
        if (RoleManager.msInst.RoleInfo != null)
        {
            RoleManager.msInst.RoleInfo.signdays.Clear();
        }
        // Forces DayCheckinLibrary.recvData to recopy signdays on its next read, even if the
        // counts happen to match.
        DayCheckin_ItemLibray.isAdd = false;
        IsInDobkJump = false;
        mVipGift_ItemLibrary.ClearAll();
        mVipDaily_ItemLibrary.ClearAll();
        mLogin7Day_ItemLibrary.ClearAll();
        mLevelGift_ItemLibrary.ClearAll();
    }

    public FirstPayData firstPayData
    {
        get
        {
            return mFirstPayData;
        }
    }

    public PayRewardLibrary PayReward_ItemLibray
    {
        get
        {
            return mPayReward_ItemLibrary;
        }
    }

    public TimeGiftLibrary TimeGift_ItemLibray
    {
        get
        {
            return mTimeGift_ItemLibrary;
        }
    }

    public MonthCardData monthCardData
    {
        get
        {
            return mMonthCardData;
        }
    }

    public DayCheckinLibrary DayCheckin_ItemLibray
    {
        get
        {
            return mDayCheckin_ItemLibrary;
        }
    }

    public PowerData powerData
    {
        get
        {
            return mPowerData;
        }
    }

    public VipGiftLibrary VipGift_ItemLibray
    {
        get
        {
            // Rebuilt from the VIP config on the next read whenever the list is empty, for example
            // after ClearAll, so callers always see a filled list when config has rows.
            if (mVipGift_ItemLibrary.mVipGiftList.Count == 0)
            {
                foreach (VipVipConfig c in ConfigMgr.Instance.VipVip.configs.Values)
                {
                    if (c.level == 0) continue; // VIP0没有等级礼包(viplevelbonus按level-1取)
                    VipGiftItem item = new VipGiftItem();
                    item.level = c.level;
                    mVipGift_ItemLibrary.AddItem(item);
                }
            }
            return mVipGift_ItemLibrary;
        }
    }

    public VipDailyLibrary VipDaily_ItemLibray
    {
        get
        {
            // Same lazy build as the VIP gift list, but every config level gets an entry,
            // including 0. The daily callback matches these levels against RoleInfo.vip.
            if (mVipDaily_ItemLibrary.mVipDailyList.Count == 0)
            {
                foreach (VipVipConfig c in ConfigMgr.Instance.VipVip.configs.Values)
                {
                    VipDailyItem item = new VipDailyItem();
                    item.level = c.level;
                    mVipDaily_ItemLibrary.AddItem(item);
                }
            }
            return mVipDaily_ItemLibrary;
        }
    }

    public Login7DayLibrary Login7Day_ItemLibrary
    {
        get
        {
            // Lazily filled with one entry per seven-day config row, keyed by its day value, which
            // the Login7Day callback matches against mDay.
            if (mLogin7Day_ItemLibrary.mLogin7DayList.Count == 0)
            {
                foreach (ActivitySevendayConfig c in ConfigMgr.Instance.ActivitySevenday.configs.Values)
                {
                    Login7DayItem item = new Login7DayItem();
                    item.day = c.day;
                    mLogin7Day_ItemLibrary.AddItem(item);
                }
            }
            return mLogin7Day_ItemLibrary;
        }
    }

    public LevelGiftLibrary LevelGift_ItemLibray
    {
        get
        {
            // Not built lazily; the list stays empty until the RequestActivity_LevelGiftGet
            // callback fills it from the gift log.
            return mLevelGift_ItemLibrary;
        }
    }

    public string[] GetHeadNames() {
        List<string> names = new List<string>();
      
        return names.ToArray();
    }

    public void RequestActivity_Get()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        // Registered before sending so that it is in place when the reply comes; the callback
        // removes it, so each listener serves one reply.
        Network.msInst.AddMsgListener("activity.get", typeof(Get.Response), RequestActivity_GetCallback, this);
        Get.Request data = new Get.Request();

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_GetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        
        Network.msInst.RemoveMsgListener(this, "activity.get");
        Get.Response response = (Get.Response)msg;
        // A null response does nothing beyond hiding the overlay and removing the listener;
        // neither the success event nor the error event fires. The same holds for every callback
        // below.
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                //充值奖励的列表
                Get.ResponseItemData[] list = response.data.list;
                // Reconciles the pay reward list with the server list by position. Existing items
                // are reused and get the new id, missing ones are created, and any beyond the
                // server count are removed. Example: with 5 local items and 3 received ids, items
                // 0–2 get the ids and items 3 and 4 are dropped.
                for (int i = 0; i < list.Length; i++)
                {
                    mPayReward_ItemLibrary.getItemAtIndexWillSetData(i).id = list[i].id;
                }
                mPayReward_ItemLibrary.removeAfterIndex(list.Length);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_Get, null);
            }
            else
            {
                // Failure path shared by the callbacks: the error code and API name go out in
                // GE_MANAGER_ERROR, and local state is left untouched.
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "activity.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_Get失败");
            }
        }
    }

    public void RequestActivity_PayRecv(int id)
    {
      
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("activity.payrecv", typeof(PayRecv.Response), RequestActivity_PayRecvCallback, this);

        PayRecv.Request data = new PayRecv.Request(id);

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_PayRecvCallback(object msg)
    {
      
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "activity.payrecv");
        PayRecv.Response response = (PayRecv.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // Success only dispatches the event; no local pay reward state changes here.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_PayRecv, null);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "activity.payrecv";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_PayRecv失败");
            }
        }
    }

    public void RequestActivity_MonthCardRecv()
    {
     
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.usemt", typeof(MonthCardRecv.Response), RequestActivity_MonthCardRecvCallback, this);

        MonthCardRecv.Request data = new MonthCardRecv.Request();

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_MonthCardRecvCallback(object msg)
    {
       
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.usemt");
        MonthCardRecv.Response response = (MonthCardRecv.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // items is read before mItemList is cleared. The role's remaining month-card count
                // is then lowered by one, stamped with current_time; for example, leftTimes 10
                // passes 9.
                var items = this.monthCardData.itemList;
                this.monthCardData.mItemList.Clear();
                RoleManager.msInst.RoleInfo.UpdateMonthData(this.monthCardData.leftTimes - 1, RoleManager.msInst.current_time);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_MonthCardRecv, items);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "storage.usemt";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_MonthCardRecv失败");
            }
        }
    }

    /// <summary>
    /// Handles the "monthticket" messages registered in Init. On success the role's month card days
    /// and used time are replaced with the values received, and GE_Activity_MonthCardNew is
    /// dispatched. It neither hides the loading overlay nor removes its listener.
    /// </summary>
    public void RequestMonthCardCallback(object msg)
    {
        ActivityNP.MonthCardData.Response resp = (ActivityNP.MonthCardData.Response)msg;
        if (resp != null)
        {
            if (resp.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                RoleManager.msInst.RoleInfo.UpdateMonthData(resp.data.days, resp.data.used_time);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_MonthCardNew, null);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)resp.errno;
                me.ProtocolApi = "activity.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_Get失败");
            }
        }
    }

    public bool hasVipGiftData
    {
        get
        {
            // True as soon as any VIP level gift is claimable. Reading it triggers the lazy build
            // of the VIP gift list.
            foreach(VipGiftItem item in VipGift_ItemLibray.mVipGiftList)
            {
                if (item.canRecv)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool hasVipDailyData
    {
        get
        {
            // True as soon as any VIP daily entry is claimable; reading it also triggers that
            // list's lazy build.
            foreach (VipDailyItem item in VipDaily_ItemLibray.mVipDailyList)
            {
                if (item.canRecv)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool hasExchangeData
    {
        get
        {
            foreach (ExchangeItem item in ExchangeManager.msInst.DailyItems)
            {
                if (item.IsCanExchange())
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool hasTaskData
    {
        get
        {
            // True when any daily mission is in a state other than Accepted.
            foreach (MissionItem item in MissionManager.msInst.GetDailyMissions())
            {
                if (item.state != MissionState.Accepted)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool hasCheckInData
    {
        get
        {
            // Scans RoleInfo.signdays for a 0, meaning a day not yet signed. RoleInfo must be
            // loaded before this is read.
            foreach (int day in RoleManager.msInst.RoleInfo.signdays)
            {
                if (day == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool canRecvPowerData
    {
        get
        {
            return mPowerData.canRecv;
        }
    }
    public bool canRecvMonthCardData
    {
        get
        {
            return monthCardData.canRecv;
        }
    }

    public bool hasLogin7DayData
    {
        get
        {
            foreach (Login7DayItem item in Login7Day_ItemLibrary.mLogin7DayList)
            {
                if (item.canRecv)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// True when at least one level gift is still listed, claimable or not, because the loop
    /// returns on its first element.
    /// </summary>
    public bool isWillHasLevelGiftData
    {
        get
        {
            foreach (LevelGiftItem item in LevelGift_ItemLibray.mLevelGiftList)
            {
                return true;
            }
            return false;
        }
    }
    public bool hasLevelGiftData
    {
        get
        {
            foreach (LevelGiftItem item in LevelGift_ItemLibray.mLevelGiftList)
            {
                if (item.canRecv)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool hasNewActivityData
    {
        get
        {
            // Evaluated left to right and stops at the first true flag. Later properties,
            // including the lazy VIP and seven-day builds, are only read when the earlier ones are
            // false.
            return hasCheckInData || canRecvPowerData || canRecvMonthCardData || hasTaskData ||
                hasExchangeData || hasVipDailyData || hasVipGiftData || hasLogin7DayData || 
                hasLevelGiftData || MissionManager.msInst.hasNoviceMissionData;
        }
    }
    public bool isLogin7DayRecv
    {
        get
        {
            // True only when every seven-day entry has been received; an empty list also yields
            // true.
            foreach (Login7DayItem item in Login7Day_ItemLibrary.mLogin7DayList)
            {
                if (item.isRecv == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Index of the check-in awaiting a reply. A second request before the reply overwrites it, and
    /// the callback then uses the latest value. mLevel, mDay and mId below work the same way.
    /// </summary>
    int mDayCheckinId;
    public void RequestActivity_DayCheckinRecv(int id)
    {
        mDayCheckinId = id;
     
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("role.signin", typeof(DayCheckinRecv.Response), RequestActivity_DayCheckinRecvCallback, this);
        // The local index is 0-based and the request day is 1-based, so index 0 is sent as day 1.
        DayCheckinRecv.Request data = new DayCheckinRecv.Request(id + 1);
        Network.msInst.SendMsg(data);
    }

    void RequestActivity_DayCheckinRecvCallback(object msg)
    {
     
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "role.signin");
        DayCheckinRecv.Response response = (DayCheckinRecv.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // Marks the day as signed both in RoleInfo and in the library's cached copy. The
                // copy only recopies when the counts differ, so writing both keeps them in step.
                RoleManager.msInst.RoleInfo.signdays[mDayCheckinId] = 1;
                if (mDayCheckin_ItemLibrary.recvData.Count > mDayCheckinId)
                {
                    mDayCheckin_ItemLibrary.recvData[mDayCheckinId] = 1;
                }
                // Below the day's required VIP level the base rewards are sent. At or above it,
                // each reward count is multiplied by the day's VIP ratio on a clone, leaving the
                // config-derived items unchanged; for example, 5 coins with ratio 2 becomes 10.
                // This branch assumes mDayCheckinList already holds an item at this index, as
                // filled by getItemList.
                if (RoleManager.msInst.RoleInfo.vip < mDayCheckin_ItemLibrary.mDayCheckinList[mDayCheckinId].VipLevel)
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_DayCheckinRecv, mDayCheckin_ItemLibrary.mDayCheckinList[mDayCheckinId].itemList);
                }
                else
                {
                    List<BagItem> vipItems = new List<BagItem>();
                    float ratio = mDayCheckin_ItemLibrary.mDayCheckinList[mDayCheckinId].vipRewardRatio;
                    foreach (BagItem unit in mDayCheckin_ItemLibrary.mDayCheckinList[mDayCheckinId].itemList)
                    {
                        BagItem newItem = unit.Clone();
                        // The product is cast back to int, which drops any fraction.
                        newItem.num = (int)(newItem.num * ratio);
                        vipItems.Add(newItem);
                    }

                    Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_DayCheckinRecv, vipItems.ToArray());
                }
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "role.signin";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_DayCheckinRecv失败");
            }
        }
    }

    public void RequestActivity_PowerRecv()
    {
       
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("role.eatchicken", typeof(PowerRecv.Response), RequestActivity_PowerRecvCallback, this);
        PowerRecv.Request data = new PowerRecv.Request();

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_PowerRecvCallback(object msg)
    {
        
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "role.eatchicken");
        PowerRecv.Response response = (PowerRecv.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // Stamps the claim time and adds powerData.power to the role's vitality before
                // notifying. The true argument tells listeners this is a completed claim rather
                // than a timer refresh.
                RoleManager.msInst.RoleInfo.vitality_get_time = RoleManager.msInst.current_time;
                RoleManager.msInst.RoleVitalityChanage(powerData.power);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_PowerRecv, true);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "role.eatchicken";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_PowerRecv失败");
            }
        }
    }
    int mLevel;
    public void RequestActivity_VipGift(int level)
    {
        mLevel = level;
        // Clears the capsule manager's hero list before sending; the seven-day and level gift
        // requests do the same.
        CapsuleManager.msInst.ClearHeroList();
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("role.getviplevelbonus", typeof(VipGift.Response), RequestActivity_VipGiftCallback, this);
        VipGift.Request data = new VipGift.Request(level);

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_VipGiftCallback(object msg)
    {
     
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "role.getviplevelbonus");
        VipGift.Response response = (VipGift.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // viplevelbonus is indexed by level − 1. When it is too short for this level, it
                // is replaced by a copy of length mLevel whose new slots default to 0; for
                // example, length 2 and level 4 gives [a, b, 0, 0]. In both branches the claimed
                // slot is set to 0.
                if (RoleManager.msInst.RoleInfo.viplevelbonus != null && RoleManager.msInst.RoleInfo.viplevelbonus.Length >= mLevel)
                {
                    RoleManager.msInst.RoleInfo.viplevelbonus[mLevel - 1] = 0;
                }
                else
                {
                    int[] tempDuihuan = new int[mLevel];
                    if (RoleManager.msInst.RoleInfo.viplevelbonus != null)
                    {
                        for (int i = 0; i < RoleManager.msInst.RoleInfo.viplevelbonus.Length; i++)
                        {
                            tempDuihuan[i] = RoleManager.msInst.RoleInfo.viplevelbonus[i];
                        }
                    }
                    tempDuihuan[mLevel - 1] = 0;
                    RoleManager.msInst.RoleInfo.viplevelbonus = tempDuihuan;
                }
             
                BagItem[] agItems = null;
                // The gift list for the claimed level goes out with the event; it stays null if no
                // entry has that level.
                foreach (VipGiftItem item in VipGift_ItemLibray.mVipGiftList)
                {
                    if (item.level == mLevel)
                    {
                        agItems = item.giftList.ToArray();
                        break;
                    }
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_VipGift, agItems);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "role.getviplevelbonus";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_VipGift失败,errno=" + response.errno);
            }
        }
    }

    public void RequestActivity_VipDaily()
    {
       
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("role.getvipbonus", typeof(VipDaily.Response), RequestActivity_VipDailyCallback, this);
        VipDaily.Request data = new VipDaily.Request();

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_VipDailyCallback(object msg)
    {
      
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "role.getvipbonus");
        VipDaily.Response response = (VipDaily.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // Records the claim time, then picks the daily gift whose level equals the role's
                // current VIP level, or null if none matches.
                RoleManager.msInst.RoleInfo.vipbonusgettedtime = RoleManager.msInst.current_time;

                BagItem[] agItems = null;
                foreach (VipDailyItem item in VipDaily_ItemLibray.mVipDailyList)
                {
                    if (item.level == RoleManager.msInst.RoleInfo.vip)
                    {
                        agItems = item.giftList.ToArray();
                        break;
                    }
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_VipDaily, agItems);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "role.getvipbonus";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_VipDaily失败,errno=" + response.errno);
            }
        }
    }

    int mDay;
    public void RequestActivity_Login7Day(int day)
    {
        mDay = day;
        CapsuleManager.msInst.ClearHeroList();
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("role.getdailyaward", typeof(Login7Day.Response), RequestActivity_Login7DayCallback, this);
        Login7Day.Request data = new Login7Day.Request(day);

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_Login7DayCallback(object msg)
    {
     
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "role.getdailyaward");
        Login7Day.Response response = (Login7Day.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                BagItem[] agItems = null;
                foreach (Login7DayItem item in Login7Day_ItemLibrary.mLogin7DayList)
                {
                    if (item.day == mDay)
                    {
                        agItems = item.itemList;
                        break;
                    }
                }
               
                // The claimed day is appended to login_gift_getted after the lookup, whether or
                // not a matching entry was found.
                RoleManager.msInst.RoleInfo.login_gift_getted.Add(mDay);
                
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_Login7Day, agItems);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "role.getdailyaward";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_Login7Day失败,errno=" + response.errno);
            }
        }
    }
    int mId;
    public void RequestActivity_LevelGift(int id)
    {
        mId = id;
        CapsuleManager.msInst.ClearHeroList();
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.getlevelgift", typeof(LevelGift.Response), RequestActivity_LevelGiftCallback, this);
        LevelGift.Request data = new LevelGift.Request(id);

        Network.msInst.SendMsg(data);
    }

    void RequestActivity_LevelGiftCallback(object msg)
    {
      
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.getlevelgift");
        LevelGift.Response response = (LevelGift.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                BagItem[] agItems = null;
                foreach (LevelGiftItem item in mLevelGift_ItemLibrary.mLevelGiftList)
                {
                    if (item.id == mId)
                    {
                        agItems = item.itemList;
                        // The claimed gift is removed from the list, and break stops the foreach
                        // right after, because continuing to enumerate a List after Remove throws.
                        mLevelGift_ItemLibrary.mLevelGiftList.Remove(item);
                        break;
                    }
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_Activity_LevelGift, agItems);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "storage.getlevelgift";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_LevelGift失败,errno=" + response.errno);
            }
        }
    }
    public void RequestActivity_LevelGiftGet()
    {

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.giftlog", typeof(LevelGiftGet.Response), RequestActivity_LevelGiftGetCallback, this);
        LevelGiftGet.Request data = new LevelGiftGet.Request();

        Network.msInst.SendMsg(data);
    }

    public bool isRecvedOneLevelGift
    {
        get
        {
            // True once the list holds fewer entries than there are configured level gifts; after
            // the gift log callback the list holds only unclaimed ones. Example: 5 config rows and
            // 4 listed items gives true. Before the log arrives the list is empty, so the value is
            // also true whenever config has rows.
            return mLevelGift_ItemLibrary.mLevelGiftList.Count < ConfigMgr.Instance.GiftLevel.configs.Count;
        }
    }

    void RequestActivity_LevelGiftGetCallback(object msg)
    {
     
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.giftlog");
        LevelGiftGet.Response response = (LevelGiftGet.Response)msg;
        if (response != null)
        {
            if (response.errno == (int)ENUM_ERROR.ERROR_SUCCESS)
            {
                // Rebuilds the list from config, keeping only ids that do not appear in the
                // server's claimed log; a null or empty log keeps every configured gift. Example:
                // config ids 1, 2 and 3 with log [2] leaves items 1 and 3. No event is dispatched
                // on success.
                mLevelGift_ItemLibrary.ClearAll();
                foreach (GiftLevelConfig c in ConfigMgr.Instance.GiftLevel.configs.Values)
                {
                    bool recv = false;
                    if (response.data.level != null && response.data.level.Length > 0)
                    {
                        foreach (LevelGiftGet.ResponseItemData data in response.data.level)
                        {
                            if (data.id == c.id)
                            {
                                recv = true;
                                break;
                            }
                        }
                    }

                    if (!recv)
                    {
                        LevelGiftItem item = new LevelGiftItem();
                        item.id = c.id;
                        mLevelGift_ItemLibrary.AddItem(item);
                    }
                }

            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = (int)response.errno;
                me.ProtocolApi = "storage.giftlog";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
                Utility.Log("Activity_LevelGiftGet失败,errno=" + response.errno);
            }
        }
    }

}
