/*
 * Tracks the player's role on the client: profile data, vitality and stamina that refill over
 * time, server-adjusted time, and the role requests sent to the server. The single instance set in
 * Awake is used through msInst by other managers. Each request registers a response listener and
 * then sends. Each callback removes its listener, updates RoleInfo and dispatches game events for
 * the UI. Update recomputes regeneration every tenth frame from server timestamps kept in
 * RoleInfo. A one-second repeating timer sends a heartbeat at most once a minute, and each
 * heartbeat re-syncs the client clock offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RoleManager : MonoBehaviour
{
#region module flag
    /// <summary>
    /// Singleton reference, assigned in Awake; every other manager reaches this class through it.
    /// </summary>
    public static RoleManager msInst;
    /// <summary>
    /// Caps only the time-based refill in Update; RoleVitalityChanage can push vitality past this
    /// value, and Update then stops refilling.
    /// </summary>
    public int MAX_VITALITY_BY_TIME_RECOVER = 100;
    public int MAX_STAMINA_BY_TIME_RECOVER = 100;

    public int RECOVER_TIME_PER_VITALITY = 360; // 1 hour per 10
    public int RECOVER_TIME_PER_STAMINA = 360; // 1 hour per 10

    /// <summary>
    /// Amount added to vitality by RoleLevelup on every level gain.
    /// </summary>
    public int INCREASE_VITALITY_COUNT_LEVELUP;

    private ulong mUserId;
    /// <summary>
    /// Holds the requested name between RequestRoleRename and its response, which copies it into
    /// RoleInfo on success.
    /// </summary>
    private string optName;
    private EGameSystem mOpenSystem;
    public bool isNewRole = false;
    public static bool isOtherLogin = false;

    public ulong mRoleUid;
    bool mIsInit;
    private int mId;
#endregion

#region app
    private RoleInfo mRoleInfo = new RoleInfo();
    /// <summary>
    /// Local clock minus server clock; subtracting it from DateTime.Now gives server-aligned time
    /// in NowRealDateTime.
    /// </summary>
    private System.TimeSpan timestampDelta = System.TimeSpan.Zero;

    /// <summary>
    /// Last server-aligned moment the daily event fired; Update compares against it to detect a new
    /// day.
    /// </summary>
    private System.DateTime mLastDailyTime = System.DateTime.Now;
    /// <summary>
    /// Local time when the current vitality point began counting; the countdown strings measure
    /// elapsed time from here.
    /// </summary>
    private System.DateTime mLastVitalityTime = System.DateTime.Now;
    private System.DateTime mLastStaminaTime = System.DateTime.Now;
    /// <summary>
    /// Time of the last heartbeat sent, used to space heartbeats at least 60 seconds apart.
    /// </summary>
    System.DateTime sendTime = System.DateTime.Now;
    bool mIsFirstRename = true;
#endregion

    /// <summary>
    /// Tag that groups the temporary bag-loaded listener, so it can be removed as a unit.
    /// </summary>
    static string tmp = "rolemanager";
    void Awake()
    {
        msInst = this;
        // Runs HeartTimeRepeat once per second, starting one second after Awake.
        InvokeRepeating("HeartTimeRepeat", 1, 1);
        RegisterResendRule();
    }
    #region member api
    void RegisterResendRule()
    {
        // Marks role creation as an API the request queue may resend.
        Network.msInst.ReqQueue.AddResendApi("role.new");
    }
    public void ClearAll()
    {
        mUserId = 0;
    }

    public RoleInfo RoleInfo
    {
        get { return mRoleInfo; }
    }
    public ulong UserId
    {
        get { return mUserId; }
        set { mUserId = value; }
    }

    public string Name
    {
        get { return mRoleInfo.name; }
    }

    public int VitalityMax
    {
        get { return MAX_VITALITY_BY_TIME_RECOVER; }
    }
    public int StaminaMax
    {
        get { return MAX_STAMINA_BY_TIME_RECOVER; }
    }
    #endregion
    void HeartTimeRepeat()
    {
        // Sends only when 60 seconds have passed and the network layer allows sending; otherwise
        // the next one-second tick retries.
        if ((System.DateTime.Now - sendTime).TotalSeconds >=60)
        {
            if (Network.msInst.CanSendMsg())
            {
                sendTime = System.DateTime.Now;
                Network.msInst.LastSendTime = System.DateTime.Now;
                RequestRole_Heart();
            }
        }
    }

    public List<BagCardItem> GetRoleNewItems()
    {
        List<BagCardItem> list = new List<BagCardItem>();

        Dictionary<int, RoleChooseConfig> roleChooseConfigDic = ConfigMgr.Instance.RoleChoose.configs;
        foreach (KeyValuePair<int, RoleChooseConfig> ele in roleChooseConfigDic)
        {
            // One card per role-choice config entry, built from the entry's id with the other
            // arguments fixed.
            BagCardItem card = new BagCardItem((uint)ele.Value.id, 0, 1, 1);
            list.Add(card);
        }

        return list;
    }

    public System.DateTime NowRealDateTime
    {
        get { return System.DateTime.Now - timestampDelta; }
    }

    public uint current_time
    {
        get
        {
            // Epoch used for server timestamps: 1970-01-01 shifted by eight hours, compared
            // against server-aligned now.
            DateTime start = new DateTime(1970,1,1) + new TimeSpan(8, 0, 0);
            DateTime now = NowRealDateTime;
            return (uint)((now - start).TotalSeconds);
        }
    }

    public DateTime getTimeFromUint(uint time)
    {
        // Turns a server second count into a DateTime by its offset from current_time; for example
        // time = current_time + 90 gives NowRealDateTime plus 90 seconds. A past time also works,
        // because the uint difference wraps and the int cast makes it negative.
        return NowRealDateTime + new System.TimeSpan(0, 0, (int)(time - current_time));
    }

    bool OverOneDay(System.DateTime last, System.DateTime now)
    {
        // True once a full 24 hours separate the two moments.
        return (now - last).Days >= 1;
    }
    bool Through2NextDay(System.DateTime last, System.DateTime now)
    {
        // Compares calendar dates only, so 23:59 to 00:01 counts as a new day.
        if(now.Date > last.Date)
        {
            return true;
        }
        return false;
    }

    public bool CanRecoverVitality()
    {
        return mRoleInfo.vitality < MAX_VITALITY_BY_TIME_RECOVER;
    }
    public string GetRecoverVitalityNowTime()
    {
        // Seconds left on the point now refilling, from local elapsed time since
        // mLastVitalityTime; formatted as HH:MM:SS.
        float nowSeconds = RECOVER_TIME_PER_VITALITY - (float)(System.DateTime.Now - mLastVitalityTime).TotalSeconds;
        System.TimeSpan span = System.TimeSpan.FromSeconds(nowSeconds);
        string time = span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
        return time;
    }
    public string GetRecoverVitalityAllTime()
    {
        TimeSpan span = GetRecoverVitalityAllTimeSpan();
        string time = span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
        return time;
    }
    public int GetRecoverVitalitySeconds()
    {
        TimeSpan span = GetRecoverVitalityAllTimeSpan();
        // Built from the span's Hours, Minutes and Seconds components only.
        return span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
    }
    private TimeSpan GetRecoverVitalityAllTimeSpan()
    {
        // Time to full: the remainder of the current point plus one full interval for each further
        // missing point. Example: max 100, vitality 98, 100 s elapsed, interval 360 gives 260 + 1
        // × 360 = 620 s, shown as 00:10:20.
        float allSeconds = RECOVER_TIME_PER_VITALITY - (float)(System.DateTime.Now - mLastVitalityTime).TotalSeconds 
            + (MAX_VITALITY_BY_TIME_RECOVER - mRoleInfo.vitality - 1) * RECOVER_TIME_PER_VITALITY;
        return System.TimeSpan.FromSeconds(allSeconds);
    }

    public bool CanRecoverStamina()
    {
        return mRoleInfo.stamina < MAX_STAMINA_BY_TIME_RECOVER;
    }
    public string GetRecoverStaminaNowTime()
    {
        // Same countdown as vitality, driven by mLastStaminaTime and the stamina interval.
        float nowSeconds = RECOVER_TIME_PER_STAMINA - (float)(System.DateTime.Now - mLastStaminaTime).TotalSeconds;
        System.TimeSpan span = System.TimeSpan.FromSeconds(nowSeconds);
        string time = span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
        return time;
    }
    public string GetRecoverStaminaAllTime()
    {
        TimeSpan span = GetRecoverStaminaAllTimeSpan();
        string time = span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
        return time;
    }
    public int GetRecoverStaminaSeconds()
    {
        TimeSpan span = GetRecoverStaminaAllTimeSpan();
        return span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
    }
    private TimeSpan GetRecoverStaminaAllTimeSpan()
    {
        // Remainder of the current stamina point plus (max − stamina − 1) full intervals.
        float allSeconds = RECOVER_TIME_PER_STAMINA - (float)(System.DateTime.Now - mLastStaminaTime).TotalSeconds
            + (MAX_STAMINA_BY_TIME_RECOVER - mRoleInfo.stamina - 1) * RECOVER_TIME_PER_STAMINA;
        return System.TimeSpan.FromSeconds(allSeconds);
    }

    void Update()
    {
        // Throttles the regeneration and daily checks to every tenth frame.
        if (Time.frameCount % 10 != 0)
            return;

        // Before login, with no role data yet (timestamp and value both zero), or when full, the
        // countdown base is reset to now so it restarts when refilling begins.
        if (LoginManager.msInst.mUserId > 0)
        {
            if (mRoleInfo.vitality_update_ts != 0 || mRoleInfo.vitality != 0)
            {
                if (mRoleInfo.vitality < MAX_VITALITY_BY_TIME_RECOVER)
                {
                    // Refills only once at least one full interval has passed since the server
                    // timestamp.
                    if ((current_time - mRoleInfo.vitality_update_ts) >= RECOVER_TIME_PER_VITALITY)
                    {
                        int asVita = mRoleInfo.vitality;
                        if (mRoleInfo.vitality < MAX_VITALITY_BY_TIME_RECOVER)
                        {
                            // Whole points earned, using integer division. Example: 1000 s since
                            // the timestamp at 360 s per point adds 2 points.
                            mRoleInfo.vitality += (int)((current_time - mRoleInfo.vitality_update_ts) / RECOVER_TIME_PER_VITALITY);
                            if (mRoleInfo.vitality > MAX_VITALITY_BY_TIME_RECOVER)
                        {
                                mRoleInfo.vitality = MAX_VITALITY_BY_TIME_RECOVER;
                        }
                        }
                        // When full, the timestamp moves to now, so later spending starts a fresh
                        // interval. Otherwise it advances by exactly the points granted (2 × 360 =
                        // 720 in the example), which keeps the leftover 280 s toward the next
                        // point.
                        if (mRoleInfo.vitality >= MAX_VITALITY_BY_TIME_RECOVER)
                        {
                            mRoleInfo.vitality_update_ts = current_time;
                        }
                        else
                        {
                            mRoleInfo.vitality_update_ts += (uint)((mRoleInfo.vitality - asVita) * RECOVER_TIME_PER_VITALITY);
                        }
                        mLastVitalityTime = System.DateTime.Now;

                        Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_VITALITY_UPDATE);
                    }

                    // Sent on every throttled tick while below max so countdown displays can
                    // refresh.
                    Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_RECOVER_TIME_UPDATE);
                }
                else
                {
                    mLastVitalityTime = System.DateTime.Now;
                }
            }
            else
            {
                mLastVitalityTime = System.DateTime.Now;
            }
        }
        else
        {
            mLastVitalityTime = System.DateTime.Now;
        }

        if (LoginManager.msInst.mUserId > 0)
        {
            if (mRoleInfo.stamina_update_ts != 0 || mRoleInfo.stamina != 0)
            {
                if (mRoleInfo.stamina < MAX_STAMINA_BY_TIME_RECOVER)
                {
                    if ((current_time - mRoleInfo.stamina_update_ts) >= RECOVER_TIME_PER_STAMINA)
                    {
                        int asStam = mRoleInfo.stamina;
                        if (mRoleInfo.stamina < MAX_STAMINA_BY_TIME_RECOVER)
                        {
                            // Same whole-point refill as vitality, clamped to the stamina max.
                            mRoleInfo.stamina += (int)((current_time - mRoleInfo.stamina_update_ts) / RECOVER_TIME_PER_STAMINA);
                            if (mRoleInfo.stamina > MAX_STAMINA_BY_TIME_RECOVER)
                        {
                                mRoleInfo.stamina = MAX_STAMINA_BY_TIME_RECOVER;
                            }
                        }
                        // Full resets the timestamp to now; otherwise it advances by the granted
                        // points so partial progress carries over.
                        if (mRoleInfo.stamina >= MAX_STAMINA_BY_TIME_RECOVER)
                        {
                            mRoleInfo.stamina_update_ts = current_time;
                    }
                    else
                    {
                            mRoleInfo.stamina_update_ts += (uint)((mRoleInfo.stamina - asStam) * RECOVER_TIME_PER_STAMINA);
                        }
                        mLastStaminaTime = System.DateTime.Now;

                        Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_STAMINA_UPDATE);
                }
                    Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_RECOVER_TIME_UPDATE);
                }
                else
                {
                    mLastStaminaTime = System.DateTime.Now;
                }
            }
            else
            {
                mLastStaminaTime = System.DateTime.Now;
            }
        }
        else
        {
            mLastStaminaTime = System.DateTime.Now;
        }

        if (LoginManager.msInst.mUserId > 0)
        {
            // Fires the daily event once per new day, judged either by 24 elapsed hours or by a
            // calendar date change in server-aligned time.
            if (OverOneDay(mLastDailyTime, NowRealDateTime) ||
                Through2NextDay(mLastDailyTime, NowRealDateTime))
            {
                mLastDailyTime = NowRealDateTime;
                Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_DAILY_UPDATE);
            }
        }
    }

    public void RoleLevelup(int newLevel, int exp)
    {
        // Updates the level first; the checks below compare RoleInfo.level with
        // RoleInfo.lastLevel.
        mRoleInfo.UpdateLevel(newLevel, exp);
        CheckNewSystem(newLevel);

        RoleVitalityChanage(INCREASE_VITALITY_COUNT_LEVELUP);
        // Requests the exchange list only on the level-up that crosses the exchange feature's open
        // level, so it is not repeated on later level-ups.
        if (RoleManager.msInst.RoleInfo.level >= RoleManager.msInst.GameSystemOpenLevel(EGameSystem.ExchangeTask)
                && RoleManager.msInst.RoleInfo.lastLevel < RoleManager.msInst.GameSystemOpenLevel(EGameSystem.ExchangeTask))
        {
            ExchangeManager.msInst.RequestExchangeList();
        }

        // Likewise fetches the mission list when this level-up crosses the treasure feature's open
        // level.
        if (RoleManager.msInst.RoleInfo.level >= RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Treasure)
                && RoleManager.msInst.RoleInfo.lastLevel < RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Treasure))
        {
            MissionManager.msInst.RequestMissionList();
        }

        int oreLevel = GameSystemOpenLevel(EGameSystem.Ore);

        Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_LEVELUP);
    }

    public void RoleExpChange(int totalExp)
    {
        // Converts a total experience value into experience within the current level by
        // subtracting what earlier levels cost.
        mRoleInfo.Exp = totalExp - mRoleInfo.LevelCostExp;
    }

    public int QueryTeamMemberOpenLevel(int memberCnt)
    {
        int level = 1;
        Dictionary<int, RoleRoleConfig> dicRoleRole = ConfigMgr.Instance.RoleRole.configs;
        // Walks config keys 1 to the entry count (at most 99) and reads each key with the indexer,
        // so keys must run without gaps from 1. Returns the level of the first entry whose team
        // size reaches memberCnt, or 1 if none does.
        for (int i = 1, iEnd = dicRoleRole.Count > 99 ? 99 : dicRoleRole.Count; i <= iEnd; ++i)
        {
            if (dicRoleRole[i].teammembercount >= memberCnt)
            {
                level = dicRoleRole[i].level;
                break;
            }
        }
        return level;
    }

    void CheckNewSystem(int level)
    {
        int gk = 0;
    }

    public bool IsGameSystemOpened(EGameSystem sys)
    {
        // A system missing from config gets open level 0, so it counts as open at level 0 and
        // above.
        int level = GameSystemOpenLevel(sys);

        return mRoleInfo.level >= level;
    }

    public int GameSystemOpenLevel(EGameSystem sys)
    {
        int level = 0;
        Dictionary<int, RoleSystemConfig> dicRoleSystem = ConfigMgr.Instance.RoleSystem.configs;
        // Linear search on config id; the first match wins.
        foreach (var item in dicRoleSystem)
        {
            if (item.Value.id == (int)sys)
            {
                level = item.Value.level;                
                break;
            }
        }
        return level;
    }
    
    public EGameSystem OpenSystem
    {
        get { return mOpenSystem; }
    }
    public void ResetOpenSystem()
    {
         mOpenSystem = EGameSystem.None;
    }

    public void RoleVitalityChanage(int vita)
    {
        // If vitality was full, the refill timestamp restarts now, so dropping below max starts a
        // fresh interval instead of crediting the full-time period.
        if (mRoleInfo.vitality >= MAX_VITALITY_BY_TIME_RECOVER)
        {
            mRoleInfo.vitality_update_ts = current_time;
        }
        // No lower bound is applied here, unlike RoleStaminaChange.
        mRoleInfo.vitality += vita;
        if (mRoleInfo.vitality >= MAX_VITALITY_BY_TIME_RECOVER)
        {
            mRoleInfo.vitality_update_ts = current_time;
    }

        Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_VITALITY_UPDATE);
    }

    public void RoleStaminaChange(int stam)
    {
        // A full stamina bar restarts the refill timestamp before the change, as with vitality.
        if (mRoleInfo.stamina >= MAX_STAMINA_BY_TIME_RECOVER)
        {
            mRoleInfo.stamina_update_ts = current_time;
    }
        // A change that would take stamina below zero is logged and ignored; no event is sent.
        if (mRoleInfo.stamina + stam < 0)
        {
            Debug.LogError(">>>>>>RoleStaminaChange add = " + stam + " sum = "+ mRoleInfo.stamina);
            return;
        }
        mRoleInfo.stamina += stam;
        if (mRoleInfo.stamina >= MAX_STAMINA_BY_TIME_RECOVER)
        {
            mRoleInfo.stamina_update_ts = current_time;
        }

        Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_STAMINA_UPDATE);
}

#region role.heartbeat     心跳协议
    public void RequestRole_Heart()
    {
        // The listener is added before every heartbeat and removed in the callback, so at most one
        // is active per cycle.
        Network.msInst.AddMsgListener("role.heartbeat", typeof(RoleNP.Heart.Response), RequestRole_HeartCallback, this);
        RoleNP.Heart.Request req = new RoleNP.Heart.Request();
        Network.msInst.SendMsg(req, true);
    }
    void RequestRole_HeartCallback(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "role.heartbeat");
        RoleNP.Heart.Response resp = (RoleNP.Heart.Response)msg;
        if (null != resp)
        {
            // Clears the network layer's heartbeat flag whenever a response object arrives,
            // including on error.
            Network.msInst.CurMsgIsHeart = false;
            if (0 == resp.errno)
            {
                // Recomputes the clock offset from the server's current time and re-bases the
                // daily check, so day rollover follows server time.
                timestampDelta = System.DateTime.Now - Utility.GetDateTime(resp.data.now.ToString());
                mLastDailyTime = NowRealDateTime;
            }
            else
            {
                ManagerError errInfo = new ManagerError();
                errInfo.ErrorCode = resp.errno;

                Utility.Log("Role_Heart失败,errno=" + errInfo.ErrorCode + "error : " + errInfo.ErrorString());
            }
        }
    }
#endregion

#region role.get
    public void RequestRoleInfo(ulong uid,bool isInit = true)
    {
        // Saved for the response handler, which needs to know whether this is the initial load.
        mRoleUid = uid;
        mIsInit = isInit;
        Network.msInst.AddMsgListener("role.info", typeof(RoleNP.Info.Response), ReqRoleInfoResponse);

        RoleNP.Info.Request req = new RoleNP.Info.Request(uid);        
        Network.msInst.SendMsg(req);
    }

    public void ReqRoleInfoResponse(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "role.info");
        RoleNP.Info.Response resp = (RoleNP.Info.Response)msg;
        if (null != resp)
        {
            if(resp.errno == 0)
            {
                Utility.Log("Login existed uid: " + mUserId);
                // Initial load clears other managers' cached data and adopts the logged-in user
                // id.
                if (mIsInit)
                {
                    LoginManager.msInst.ClearManagerData();
                    mUserId = LoginManager.msInst.mUserId;
                }

                // Previous level, kept so a refresh that shows a higher level can raise the
                // level-up event; on first load it is 0, so no event fires.
                int asLevel = mRoleInfo != null ? mRoleInfo.level : 0;
                mRoleInfo.InitWithNetRole(resp.data);
                // Reports the role's id, name, level and server to the SDK after every successful
                // fetch.
                SDKService.Instance.SubmitExtendData(LoginManager.msInst.mUserId.ToString(),mRoleInfo.Name,mRoleInfo.level.ToString(),LoginManager.msInst.mSrv.ToString(),LoginManager.msInst.msSrvName);

                if (asLevel != 0 && mRoleInfo.level > asLevel)
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_LEVELUP);
                }
                if (mIsInit)
                {
                    // On the first load the countdown bases restart, and the clock offset comes
                    // from the server time carried in the role data.
                    mLastStaminaTime = System.DateTime.Now;
                    mLastVitalityTime = System.DateTime.Now;

                    timestampDelta = System.DateTime.Now - Utility.GetDateTime(mRoleInfo.current_time.ToString());
                    mLastDailyTime = NowRealDateTime;
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_INFO);

                if (mIsInit)
                {
                    // Begins loading the remaining game data only after role info is in place.
                    RequestInitData();
                }
            }
            else
            {
                Utility.Log("query role info error  ");

                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "role.info";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestInitData()
    {
        BagManager.msInst.RequestGet();

        // Removing the tag first keeps repeated calls from stacking duplicate bag listeners.
        Events.msInst.RemoveEventListener(tmp);
        // The other requests wait until the bag has loaded.
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, RequestOtherRes, tmp);
    }
    void RequestOtherRes(object obj)
    {
        // Unhooks itself at once, so this chain runs once per RequestInitData.
        Events.msInst.RemoveEventListener(tmp);

        ChapterManager.msInst.RequestChapter_GetHistory();
        TeamManager.msInst.RequestTeamGet();

        // Requests for gated systems are sent only when the role's level has opened them.
        if (IsGameSystemOpened(EGameSystem.Dobk))
        {
            DobkManager.msInst.RequestDobk_Get();
        }

        if (RoleManager.msInst.RoleInfo.level >= RoleManager.msInst.GameSystemOpenLevel(EGameSystem.ExchangeTask))
        {
            ExchangeManager.msInst.RequestExchangeList();
        }

        MailManager.msInst.RequestMail_Get();
        MissionManager.msInst.RequestMissionList();
        ActivityManager.msInst.RequestActivity_LevelGiftGet();
    }
#endregion

#region role.new
    public void RequestRoleNew(string name , int selected)
    {
        Network.msInst.AddMsgListener("role.new", typeof(RoleNP.New.Response), ReqRoleNewResponse);

        // Sends the name, the selected role choice and account details from LoginManager.
        RoleNP.New.Request req = new RoleNP.New.Request(name, LoginManager.msInst.Platform_Srv, selected, LoginManager.msInst.uin, LoginManager.msInst.Account);        
        Network.msInst.SendMsg(req);
    }

    public void ReqRoleNewResponse(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "role.new");
        RoleNP.New.Response resp = (RoleNP.New.Response)msg;
        if (null != resp)
        {
            if (resp.errno != 0)
            {
                Utility.LogError("new role resp error: " + resp.errno);

                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "role.new";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
            else
            {
                Utility.Log("new role success ...");
                RoleInfo role = msInst.RoleInfo;
                // Sets level 1 locally, clears tutorial history, then reloads full role info as an
                // initial load (isInit defaults to true).
                role.InitWithLevel(1);
                Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_NEW);
                TutorialManager.msInst.ClearAllHistory();
                RequestRoleInfo(mUserId);
            }
        }
    }

#endregion

#region role.rename
    public void RequestRoleRename(string name,bool isFirstRename = false)
    {
        // Saved for the response, which picks the event to send.
        mIsFirstRename = isFirstRename;
        Network.msInst.AddMsgListener("role.setname", typeof(RoleNP.SetName.Response), ReqRoleRenameCallback, this);
        
        optName = name;
        RoleNP.SetName.Request req = new RoleNP.SetName.Request(name);        
        Network.msInst.SendMsg(req);
    }
    public void ReqRoleRenameCallback(object param)
    {
        Network.msInst.RemoveMsgListener(this, "role.setname");
        RoleNP.SetName.Response res = param as RoleNP.SetName.Response;
        if (null != res)
        {
            if (res.errno != 0)
            {
                ManagerError errInfo = new ManagerError();
                errInfo.ErrorCode = res.errno;
                errInfo.ProtocolApi = "role.setname";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errInfo);
            }
            else
            {
                mRoleInfo.name = optName;
                optName = null;
                // A first rename moves the game to the main state; later renames only report the
                // name change.
                if (mIsFirstRename)
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_Tran_Main, enumGameState.GS_NONE);
                }
                else
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_SETNAME);
                }
            }
        }
    }
    #endregion

    #region Role_ModifyIcon
    public void RequestRole_ModifyIcon(int id)
    {
        // Saved so the callback can apply the id once the server confirms it.
        mId = id;
        // Shows the loading indicator; the callback hides it before any other handling.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("role.setpic", typeof(RoleNP.ModifyIcon.Response), RequestRole_ModifyIconCallback, this);
        RoleNP.ModifyIcon.Request req = new RoleNP.ModifyIcon.Request(id);        
        Network.msInst.SendMsg(req);
    }
    void RequestRole_ModifyIconCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "role.setpic");
        RoleNP.ModifyIcon.Response resp = (RoleNP.ModifyIcon.Response)msg;
        if (null != resp)
        {
            if (0 == resp.errno)
            {
                // The icon changes only after a successful response; on error the old icon stays.
                RoleManager.msInst.RoleInfo.pic = mId;
                Events.msInst.DispatchEvent(enumGameEvent.GE_ROLE_Modify_Icon);
            }
            else
            {
                ManagerError errInfo = new ManagerError();
                errInfo.ErrorCode = resp.errno;
                errInfo.ProtocolApi = "role.setpic";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errInfo);
                Utility.Log("Role_ModifyIcon失败,errno=" + resp.errno);
            }
        }
    }
    #endregion

    #region Role_ExchangeGift
    public void RequestRole_ExchangeGift(string code)
    {
        // Loading stays visible until the exchange response arrives.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.code_exchange", typeof(RoleNP.ExchangeGift.Response), RequestRole_ExchangeGiftCallback, this);
        RoleNP.ExchangeGift.Request req = new RoleNP.ExchangeGift.Request(code);        
        Network.msInst.SendMsg(req);
    }
    void RequestRole_ExchangeGiftCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.code_exchange");
        RoleNP.ExchangeGift.Response resp = (RoleNP.ExchangeGift.Response)msg;
        if (null != resp)
        {
            if (0 == resp.errno)
            {
                // Shows a formatted message with the returned info text, or an empty string if the
                // server sent none, then notifies listeners.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300147, resp.data.info != null ? resp.data.info : string.Empty));
                Events.msInst.DispatchEvent(enumGameEvent.GE_ExchangeGift);
            }
            else
            {
                ManagerError errInfo = new ManagerError();
                errInfo.ErrorCode = resp.errno;
                errInfo.ProtocolApi = "storage.code_exchange";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errInfo);
                Utility.Log("Role_ExchangeGift失败,errno=" + resp.errno);
            }
        }
    }
    #endregion 
}
