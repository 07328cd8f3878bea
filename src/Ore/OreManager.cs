/*
 * Drives the client side of the ore feature: producing and gathering from caves, and the plunder
 * flow against rivals. Each public Request method shows the loading indicator, registers a
 * listener for its API name and sends the request. The matching callback hides loading, removes
 * the listener and stores the result in oreLibrary or getperyLibrary. It then broadcasts a game
 * event, or raises GE_MANAGER_ERROR with the error code and API name. The rival list is fetched
 * once and cached until ClearAll. A finished PvP battle goes from OnBattleOver through
 * RequestFinBattle to ShowPvpResult.
 */
using UnityEngine;

public class OreManager : MonoBehaviour
{
    // PVP
    public const int OreSnatchStamina = 12;
    /// <summary>
    /// Win flag from the last plunder battle's statistics. OnBattleOver stores it before the finish
    /// request, so ShowPvpResult can copy it into the result screen.
    /// </summary>
    int iswin;

    /// <summary>
    /// True until the rival list has loaded successfully. UpdateGetpery uses it to choose between a
    /// server fetch and replaying the cached library, and ClearAll sets it back to true.
    /// </summary>
    bool firstOpenGetpery = true;

    OreLibrary oreLibrary = new OreLibrary();
    public OreLibrary OreLib
    {
        get { return oreLibrary; }
    }

    GetperyLibrary getperyLibrary = new GetperyLibrary();
    public GetperyLibrary GetperyLib
    {
        get { return getperyLibrary; }
    }

    /// <summary>
    /// Team types for ore caves start at 4, so TeamType 4 maps to cave slot 0, 5 to slot 1, and so
    /// on. OreUI.SetOreProduce builds team types the same way.
    /// </summary>
    public bool OreProduceState(TeamType _teamType)
    {
        return oreLibrary.OreProduceState((int)_teamType - 4);
    }

    /// <summary>
    /// Assigned in Awake; other components reach the manager only through this instance.
    /// </summary>
    public static OreManager msInst = null;
    void Awake()
    {
        msInst = this;
        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, OnStChgRes);
        Events.msInst.AddEventListener(enumGameEvent.GE_BattleOver, OnBattleOver);

        // Adds these API names to the request queue's resend list.
        Network.msInst.ReqQueue.AddResendApi("ore.get");
        Network.msInst.ReqQueue.AddResendApi("ore.startproduce");
        Network.msInst.ReqQueue.AddResendApi("ore.gather");
        Network.msInst.ReqQueue.AddResendApi("ore.getpery");
        Network.msInst.ReqQueue.AddResendApi("ore.refreshpery");
        Network.msInst.ReqQueue.AddResendApi("ore.finBattle");
    }

    void Start()
    {
        // TimerLsn is this timer's callback; each time it fires, the rival cache is invalidated.
        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, TimerLsn, true);
    }

    /// <summary>
    /// Invalidates the rival cache and broadcasts GE_Ore_Update so open views can refresh.
    /// </summary>
    void TimerLsn()
    {
        ClearAll();
        Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_Update, null);
    }

    /// <summary>
    /// The caves list is dropped only when the new state is not GS_Ore.
    /// </summary>
    void OnStChgRes(object obj)
    {
        if(State.msInst.GetGameState() != enumGameState.GS_Ore)
        {
            oreLibrary.ClearCavesList();
        }
    }

    /// <summary>
    /// Only resets the rival cache flag, so the next UpdateGetpery call fetches from the server
    /// again.
    /// </summary>
    public void ClearAll()
    {
        firstOpenGetpery = true;
    }

    /// <summary>
    /// Listeners get GE_Ore_Getpery with the library in both cases: after a server reply on the
    /// first call, or straight away from the cache on later calls.
    /// </summary>
    public void UpdateGetpery()
    {
        if (firstOpenGetpery)
        {
            RequestGetpery();
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_Getpery, getperyLibrary);
        }
    }

    #region ore.get
    public void RequestOreGet()
    {
        // Loading is shown before sending, and each callback below turns it off before doing
        // anything else.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.get", typeof(Ore.Get.Response), RequestOreGet_Callback, this);

        var req = new Ore.Get.Request();
        Network.msInst.SendMsg(req);
    }

    /// <summary>
    /// Hides loading before the null check, so the indicator is cleared even for a null response. A
    /// null response raises no event.
    /// </summary>
    void RequestOreGet_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.get");

        var res = (Ore.Get.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                // On success the caves list is replaced entirely, not merged.
                oreLibrary.ClearAll();
                oreLibrary.AddCaves(res.data.caves);

                Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_Get, oreLibrary);
            }
            else
            {
                // Errors are forwarded as a code plus an API name, and GE_MANAGER_ERROR listeners
                // handle them.
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;
                managerError.ProtocolApi = "ore.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }
    #endregion

    #region ore.startproduce
    /// <summary>
    /// _caveIndex is 1-based, as sent to the server, and the library stores it 0-based (cave 1
    /// becomes index 0). It is stored before sending, so the selected cave is already set when the
    /// response is applied.
    /// </summary>
    public void RequestStartProduce(int _caveIndex)
    {
        oreLibrary.SetCavesIndex(_caveIndex - 1);

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.startproduce", typeof(Ore.StartProduce.Response), RequestStartProduce_Callback, this);

        var req = new Ore.StartProduce.Request(_caveIndex);
        Network.msInst.SendMsg(req);
    }

    void RequestStartProduce_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.startproduce");

        var res = (Ore.StartProduce.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                oreLibrary.SetStartProduce(res.data);

                Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_StartProduce, oreLibrary);
            }
            else
            {
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;
                managerError.ProtocolApi = "ore.startproduce";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }
    #endregion

    #region ore.gather
    /// <summary>
    /// Same 1-based to 0-based conversion as RequestStartProduce. OreUI.OnOreGather later reads the
    /// stored CavesIndex to place the gather tip.
    /// </summary>
    public void RequestGather(int _caveIndex)
    {
        oreLibrary.SetCavesIndex(_caveIndex - 1);

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.gather", typeof(Ore.Gather.Response), RequestGather_Callback, this);

        var req = new Ore.Gather.Request(_caveIndex);
        Network.msInst.SendMsg(req);
    }

    void RequestGather_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.gather");

        var res = (Ore.Gather.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                oreLibrary.SetOreGather(res.data);

                // Unlike the other ore events, this passes the raw response data instead of the
                // library. OreUI reads money and crit from it for the tip box.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_Gather, res.data);
            }
            else
            {
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;
                managerError.ProtocolApi = "ore.gather";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }
    #endregion

    #region ore.getpery
    public void RequestGetpery()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.getpery", typeof(Ore.Getpery.Response), RequestGetpery_Callback, this);

        var req = new Ore.Getpery.Request();
        Network.msInst.SendMsg(req);
    }

    void RequestGetpery_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.getpery");

        var res = (Ore.Getpery.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                // The cache is marked loaded only on success. After a failed request the flag
                // stays set, so the next UpdateGetpery tries again.
                if (firstOpenGetpery)
                {
                    firstOpenGetpery = false;
                }

                // Times and rivals are updated only when a list is present. Otherwise the previous
                // library contents are re-broadcast unchanged.
                if (res.data != null && res.data.list != null)
                {
                    getperyLibrary.SetTimes(res.data.times);
                    getperyLibrary.ClearAll();
                    getperyLibrary.AddRivals(res.data.list);
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_Getpery, getperyLibrary);
            }
            else
            {
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;
                managerError.ProtocolApi = "ore.getpery";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }
    #endregion

    #region ore.refreshpery
    public void RequestRefreshpery()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.refreshpery", typeof(Ore.Refreshpery.Response), RequestRefreshpery_Callback, this);

        var req = new Ore.Refreshpery.Request();
        Network.msInst.SendMsg(req);
    }

    void RequestRefreshpery_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.refreshpery");

        var res = (Ore.Refreshpery.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                // Rivals are replaced only when a list came back, but ReduceTimes runs on every
                // successful refresh.
                if (res.data != null && res.data.list != null)
                {
                    getperyLibrary.ClearAll();
                    getperyLibrary.AddRivals(res.data.list);
                }
                getperyLibrary.ReduceTimes();
                

                Events.msInst.DispatchEvent(enumGameEvent.GE_Ore_Refreshpery, getperyLibrary);
            }
            else
            {
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;
                managerError.ProtocolApi = "ore.refreshpery";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }
    #endregion

    #region ore.startBattle
    /// <summary>
    /// SetRivalIndex must run before the request is built, because Rivals then refers to the chosen
    /// rival whose u_id is sent. The callback and the result screen read that same Rivals entry.
    /// </summary>
    public void RequestStartBattle(int _index)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.startBattle", typeof(Ore.StartBattle.Response), RequestStartBattle_Callback, this);

        getperyLibrary.SetRivalIndex(_index);

        var req = new Ore.StartBattle.Request(getperyLibrary.Rivals.u_id);
        Network.msInst.SendMsg(req);
    }

    void RequestStartBattle_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.startBattle");

        var res = (Ore.StartBattle.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                // The battle id comes from the response; the rival name and picture come from the
                // still-selected Rivals entry.
                PvpManager.msInst.SetCurrentPvpBattleData(res.data, (ulong)res.data.battle_id, getperyLibrary.Rivals.name, getperyLibrary.Rivals.pic);
            }
            else if (res.errno == 11402
                || res.errno == 11405)
            {
                //重刷竞品
                RequestGetpery();
                //关闭选人界面
                Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_CLOSE, null);

                //弹出提示框
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100156);
            }
            else
            {
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;                
                managerError.ProtocolApi = "ore.startBattle";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }
    #endregion

    #region ore.finBattle
    /// <summary>
    /// _iswin is passed through as OnBattleOver received it.
    /// </summary>
    public void RequestFinBattle(int _battle_id, int _iswin)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("ore.finBattle", typeof(Ore.FinBattle.Response), RequestFinBattle_Callback, this);

        var req = new Ore.FinBattle.Request(_battle_id, _iswin);
        Network.msInst.SendMsg(req);
    }

    void RequestFinBattle_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "ore.finBattle");

        var res = (Ore.FinBattle.Response)msg;

        if (res != null)
        {
            if (res.errno == 0)
            {
                // Mission progress counts every finished plunder battle the server accepted,
                // whether it was won or lost.
                MissionManager.msInst.UpdateMissionNum(EMissionCondition.Ore, 1);
                MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.Ore);

                if (res.data.success == 1)
                {
                    // Subtracts from the rival's money the gain minus the level-based stamina
                    // money, divided by crit. Example: at role level 10 the stamina money is 1000,
                    // so with money 3000 and crit 2 the rival loses (3000 − 1000) / 2 = 1000.
                    getperyLibrary.Rivals.money -= ((res.data.money - GetOreSnatchStaminaMoney())/res.data.crit);

                    // A negative balance is clamped to 0.
                    if (getperyLibrary.Rivals.money <= 0)
                    {
                        getperyLibrary.Rivals.money = 0;
                    }
                }

                ShowPvpResult(res.data);
            }
            else if (res.errno == 11402
                     || res.errno == 11405 
                     || res.errno == 11303)
            {
                // For these codes the rival list is reloaded and a zero-reward loss screen is
                // built locally, instead of raising a manager error.
                RequestGetpery();

                //展示结算界面
                Ore.FinBattle.ResponseData data = new Ore.FinBattle.ResponseData();
                // Fallback result: no exp, no crit and success 0, shown through the same
                // ShowPvpResult path.
                data.exp = 0;
                data.crit = 0;
                data.money = 1;
                data.success = 0;
                ShowPvpResult(data);
                //关闭选人界面
                Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_CLOSE, null);                
            }
            else
            {
                ManagerError managerError = new ManagerError();
                managerError.ErrorCode = res.errno;
                managerError.ProtocolApi = "ore.finBattle";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, managerError);
            }
        }
    }

    /// <summary>
    /// Returns 100 per role level (4 × level × 25); level 10 gives 1000.
    /// </summary>
    int GetOreSnatchStaminaMoney()
    {
        return 4 * RoleManager.msInst.RoleInfo.level * 25;
    }

    /// <summary>
    /// Copies the server or fallback data into the ore result shape, with a fixed 3 stars, the
    /// stored iswin and the selected rival's name. It then deducts OreSnatchStamina and opens the
    /// result screen.
    /// </summary>
    void ShowPvpResult(Ore.FinBattle.ResponseData _data)
    {
        OreBattleResponseData oreBattleData = new OreBattleResponseData();
        oreBattleData.star = 3;
        oreBattleData.exp = _data.exp;
        oreBattleData.crit = _data.crit;
        oreBattleData.money = _data.money;
        oreBattleData.success = _data.success;
        // iswin comes from the battle statistics while success comes from the server, so they can
        // differ. In the fallback path, for example, success is forced to 0.
        oreBattleData.iswin = iswin;
        oreBattleData.rivalName = getperyLibrary.Rivals.name;

        BattleResultData battleResultData = new BattleResultData();
        battleResultData.resultType = EBattleResultType.Ore_Getpery;
        battleResultData.battleResposeData = oreBattleData;

        RoleManager.msInst.RoleStaminaChange(-OreSnatchStamina);
        Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, battleResultData);
    }

    /// <summary>
    /// Reacts only to battles that end in the GS_PVP state with pvptype 2.
    /// </summary>
    void OnBattleOver(object msg)
    {
        if (State.msInst.GetGameState() == enumGameState.GS_PVP)
        {
            PvpBattleStatisticsData battleStatisticsData = (PvpBattleStatisticsData)msg;

            if(battleStatisticsData.pvptype == 2)
            {
                iswin = battleStatisticsData.win;
                RequestFinBattle(battleStatisticsData.battleId, battleStatisticsData.win);
                if (battleStatisticsData.win == 1 && getperyLibrary.Rivals != null)
                {
                    // On a win, the times counter and the rival's pluder flag are updated as soon
                    // as the finish request is sent, before the server answers.
                    getperyLibrary.AddTimes();
                    getperyLibrary.Rivals.pluder = 1;
                }
            }
        }
    }
    #endregion
}
