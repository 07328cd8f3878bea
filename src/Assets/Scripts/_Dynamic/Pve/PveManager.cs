  /*
   * Runs the client side of PVE battles as a singleton component. Each server call follows the
   * same pattern: show loading, register a listener for the API, send the request, then in the
   * callback hide loading, remove the listener and either apply the data or dispatch a
   * ManagerError. Start responses go through SetBattleData, which builds a client-side
   * PVE.CLT.ResponseData (filtering out dead islet waves and monsters) and a PveCondition before
   * the game state switches to GS_PVE. The battle-over event and the finish calls then update
   * instance history, missions and vitality, and raise the result screen. The file also keeps a
   * special-instance history cache and holds a timed camera-style slide component and a statistics
   * counter.
   */
  using System.Collections.Generic;
  using PVE;
  using Finish = PVE.Finish;
  using UnityEngine;

  /// <summary>
  /// 因为要依赖 ManagerError，而 ManagerError 在 _Dynamic 中，所以把 PveManager也移到这个文件下
  /// </summary>
  public class PveManager : MonoBehaviour
  {
    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke last; every other manager call in
    /// this file goes through its own msInst singleton in the same way.
    /// </summary>
    public static PveManager msInst = null;

    /// <summary>
    /// Owned battle data: it is disposed before being replaced in SetBattleData, so callers must
    /// not keep the old reference after a new battle starts.
    /// </summary>
    private PVE.CLT.ResponseData mPveRespData;
    private PveCondition mCond;
    private TeamType teamType;
    private EBattleType mnType;
    private int mnDelay;
    /// <summary>
    /// Set by both start requests and by the LastDoingInstanceId setter. GetCastleBaseHP and
    /// RequestPVE_FinishCallback read it later, so it must still name the instance being fought
    /// when the finish response arrives.
    /// </summary>
    private int mDoingInstanceId;
    public int mbattleid;
    public bool LastIsWin;
    private bool mIsChangeState;
    public int mCurShowInstanceId;
    public bool isTest;
    /// <summary>
    /// Reused for every finish request. mPveRequestData.result is pointed at mPveRequestResultData
    /// on each call, so both objects are overwritten rather than reallocated.
    /// </summary>
    private Finish.RequestData mPveRequestData = new Finish.RequestData();
    private Finish.ReqestResult mPveRequestResultData = new	Finish.ReqestResult();
    private SpecialInshisHistoryLibrary specialInshisHistoryLibrary;
    private SpecialinsInstanceConfig specialinsConfig;

    /// <summary>
    /// True means the special-instance history must be fetched from the server before it is shown.
    /// The timer callback and ClearAll set it back to true; a successful fetch sets it false.
    /// </summary>
    private bool firstOpenSpecialIns = true;
    #region MonoBehaviour

    /// <summary>
    /// Listens for the battle-over event and registers the enter and finish APIs with the request
    /// queue's resend list.
    /// </summary>
    private void Awake()
    {
      msInst = this;
      mCond = new PveCondition();
      Events.msInst.AddEventListener(enumGameEvent.GE_BattleOver, OnBattleOver);
      Network.msInst.ReqQueue.AddResendApi("pve.finIns");
      Network.msInst.ReqQueue.AddResendApi("pve.finSpecialIns");
      Network.msInst.ReqQueue.AddResendApi("pve.enterIns");
    }

    private void Start()
    {
      // Registers OnUpdateSpecialinsInfo as a timer callback. Each time it fires, the cached
      // special-instance history is marked stale.
      TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, OnUpdateSpecialinsInfo, true);
    }
    #endregion //MonoBehaviour

    /// <summary>
    /// Begins a normal PVE battle. The listener must be added before SendMsg so the response can
    /// reach PveStartResponse, which removes it again.
    /// </summary>
    public void PveStartRequest(int instance_id)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      mDoingInstanceId = instance_id;
      Network.msInst.AddMsgListener("pve.enterIns", typeof(PVE.Start.Response), PveStartResponse, this);
      PVE.Start.Request _req = new PVE.Start.Request(mDoingInstanceId);

      Network.msInst.SendMsg(_req);
    }

    public void PveStartResponse(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "pve.enterIns");
      PVE.Start.Response battle_resp = (PVE.Start.Response)msg;
      if (battle_resp != null)
      {
        if (battle_resp.errno == 0)
        {
          #region 新手引导
          // needPause becomes 1 only when all three hold: the instance is unlocked and not yet
          // won, the tutorial step "New_Battle3_Begin" exists (getStep is not -1), and this
          // instance id equals that step's guide condition_param. It is passed to SetBattleData as
          // the delay value.
          InstanceItem _tempInstance = ChapterManager.msInst.Query_Unlock_Instance(mDoingInstanceId);
          int needPause = 0;
          if ((_tempInstance != null && !_tempInstance.iswin) && TutorialManager.msInst.getStep("New_Battle3_Begin") != -1
            && mDoingInstanceId == ConfigMgr.Instance.TutorialGuide.configs[
                  ConfigMgr.Instance.TutorialStep.configs[TutorialManager.msInst.getStep("New_Battle3_Begin")].guideid].condition_param)
          {
            needPause = 1;
          }
          #endregion
          SetBattleData(EBattleType.Pve, battle_resp.data, ConfigMgr.Instance.ChapterInstance.configs[mDoingInstanceId].pvecond, needPause);//后台判断 cond ==2 说明是到boss的

          mbattleid = battle_resp.data.id;

          //更新数据，把时间加入本地使战斗场景可重入
          InstanceItem ins = ChapterManager.msInst.QueryInstanceHistory(mDoingInstanceId);
          if (ins != null)
          {
            ins.ts = RoleManager.msInst.current_time;
            RoleManager.msInst.RoleVitalityChanage(-ins.instanceConfig.vitality);
          }
          // With isTest set, the battle data is prepared but the game state is not switched.
          if (!isTest)
          {
            EnterPve();
          }
        }
        else
        {//错误提示
          ManagerError err = new ManagerError();
          err.ErrorCode = battle_resp.errno;
          Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
        }
      }
    }

    /// <summary>
    /// Tutorial variant of PveStartRequest. It shares the "pve.enterIns" API, so only one of the
    /// two start requests should be outstanding at a time; otherwise each response handler removes
    /// the other's listener.
    /// </summary>
    public void TutorialPveStartRequest(int instance_id)
    {
      //CMD_START_BATTEL 使用上面的PVE请求
      mDoingInstanceId = instance_id;
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      Network.msInst.AddMsgListener("pve.enterIns", typeof(PVE.Start.Response), TutorialPveStartResponse, this);

      PVE.Start.Request _req = new PVE.Start.Request(mDoingInstanceId);
      Network.msInst.SendMsg(_req);
    }

    private void TutorialPveStartResponse(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "pve.enterIns");
      PVE.Start.Response battle_resp = (PVE.Start.Response)msg;
      if (battle_resp != null)
      {
        if (battle_resp.errno == 0)
        {
          int pvecondValue = 0;
          // The fourth SetBattleData argument is the delay, not cond. Instance 2 gets a delay of 2
          // and every other tutorial instance gets 0.
          if (mDoingInstanceId == 2)
          {
            pvecondValue = 2;
          }
          SetBattleData(EBattleType.Pve_Tutorial, battle_resp.data, ConfigMgr.Instance.ChapterInstance.configs[mDoingInstanceId].pvecond, pvecondValue);

          mbattleid = battle_resp.data.id;
          // Unlike the normal path, this does not switch the game state. It raises
          // GE_Begin_Battle, and no vitality or history is touched.
          Events.msInst.DispatchEvent(enumGameEvent.GE_Begin_Battle, null);
        }
        else
        {//错误提示
          ManagerError err = new ManagerError();
          err.ErrorCode = battle_resp.errno;
          Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
        }
      }
    }

    /// <summary>
    /// Linear search of the player's hero camp. It returns the first actor whose resource id
    /// matches, or null.
    /// </summary>
    public Actor TutorialGetHero(int resid)
    {
      List<Actor> actorlist = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
      for (int i = 0; i < actorlist.Count; i++)
        if (actorlist[i].GetResId() == resid)
          return actorlist[i];
      return null;
    }

    /// <summary>
    /// Compares squared distances, so the start value 1000000 allows only monsters closer than 1000
    /// units. It returns null when no monster is that close or the list is empty. Ties keep the
    /// earlier monster.
    /// </summary>
    public Actor TutorialGetNearestMonster(Actor actor)
    {
      float distance = 1000000f;
      Actor monster = null;
      List<Actor> actorlist = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
      for (int i = 0; i < actorlist.Count; i++)
      {
        if (actorlist[i] != null)
        {
          float dist = Vector3.SqrMagnitude(actor.GetPosition() - actorlist[i].GetPosition());
          if (dist < distance)
          {
            distance = dist;
            monster = actorlist[i];
          }
        }
      }
      return monster;
    }


    public void EnterPve()
    {
      State.msInst.SetGameState(enumGameState.GS_PVE);
    }

    /// <summary>
    /// Both overloads reset the type, delay, data and condition together, so the getters below
    /// always describe the most recent battle. The cond value passed here overwrites the default 2
    /// that the ResponseData constructor sets.
    /// </summary>
    public void SetBattleData(EBattleType type, PVE.Start.ResponseData data, int cond = 2, int delay = 0)
    {
      mnType = type;
      mnDelay = delay;
      if (mPveRespData != null)
        mPveRespData.Dispose();
      mPveRespData = new PVE.CLT.ResponseData(data);
      mPveRespData.cond = cond;

      mCond.Init(type, cond);
    }

    /// <summary>
    /// Islet overload. The delay is always 0, and the islet constructor drops waves and monsters
    /// that are already dead.
    /// </summary>
    public void SetBattleData(EBattleType type, IsletNP.Startbattle.ResponseData data, int cond = 2)
    {
      mnType = type;
      mnDelay = 0;
      if (mPveRespData != null)   
        mPveRespData.Dispose();
      mPveRespData = new PVE.CLT.ResponseData(data);
      mPveRespData.cond = cond;

      mCond.Init(type, cond);
    }


    public PVE.CLT.ResponseData GetBattleData() { return mPveRespData; }
    public PveCondition GetBattleCond() { return mCond; }
    public EBattleType GetBattleType() { return mnType; }
    public int GetDelayNum() { return mnDelay; }

    public int GetCastleHP()
    {
      return GetCastleBaseHP();
    }

    /// <summary>
    /// Islet and both trial types use a fixed 10. Other types use the chapter config hp of
    /// mDoingInstanceId, and fall back to 10 when that id has no config entry.
    /// </summary>
    private int GetCastleBaseHP()
    {
      if (mnType == EBattleType.Islet)
      {
        return 10;
      }
      else if (mnType == EBattleType.Trial_Diamond || mnType == EBattleType.Trial_Exp)
      {
        return 10;
      }
      else
      {
        if (ConfigMgr.Instance.ChapterInstance.configs.ContainsKey(mDoingInstanceId))
        {
          return ConfigMgr.Instance.ChapterInstance.configs[mDoingInstanceId].hp;
        }
      }
      return 10;
    }
    #region PVE_Pass
    /// <summary>
    /// castlehp is a remaining fraction (default 1), and the request sends the percentage lost. For
    /// example, 0.75 becomes (int)((1 - 0.75) * 100) = 25, and a full castle sends 0. LastIsWin is
    /// recorded before the response arrives.
    /// </summary>
    public void RequestPVE_Finish(int battleid, bool isWin, int dead, float castlehp = 1f)
    {
      Utility.Log("RequestPVE_Finish battleid = " + battleid + " instanceid=" + mDoingInstanceId);
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      Network.msInst.AddMsgListener("pve.finIns", typeof(Finish.Response), RequestPVE_FinishCallback, this);
      mPveRequestData.id = battleid;
      mPveRequestData.result = mPveRequestResultData;
      mPveRequestResultData.iswin = isWin ? 1 : 0;
      LastIsWin = isWin;
      mPveRequestResultData.dead = dead;
      mPveRequestResultData.castlehp = (int)((1f - castlehp) * 100);
      Finish.Request _req = new Finish.Request(mPveRequestData);
      Network.msInst.SendMsg(_req);
    }

    public int LastDoingInstanceId { get { return mDoingInstanceId; } set { mDoingInstanceId = value; } }

    //是否因打效而改变状态
    public bool IsChangeState { get { return mIsChangeState; } set { mIsChangeState = value; } }

    private void RequestPVE_FinishCallback(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "pve.finIns");

      Finish.Response _resp = (Finish.Response)msg;
      if (_resp != null)
      {
        if (_resp.errno == 0)
        {
          // Only instance ids above 3 update history and missions. Ids 3 and below are reported as
          // a tutorial result.
          if (mDoingInstanceId > 3)
          {

            InstanceItem _iteminstance = ChapterManager.msInst.QueryInstanceHistory(mDoingInstanceId);
            _iteminstance.id = mDoingInstanceId;
            _iteminstance.canbattle = true;

            // mIsChangeState is true only for a first win. For example, stored iswin false with
            // response iswin 1 gives true, and a stored iswin of true always gives false. Once
            // iswin is true it stays true.
            mIsChangeState = (_iteminstance.iswin == false) ? _resp.data.iswin == 1 : false;
            _iteminstance.iswin = _iteminstance.iswin ? true : _resp.data.iswin == 1;
            if (_resp.data.iswin == 1 && _iteminstance.canDecTimes)
            {
              // Remaining attempts are consumed only on a win, and only when the instance allows
              // it to count down.
              _iteminstance.leftTimes--;
            }
            // Keeps the best star count. Stored 2 with response 3 becomes 3, while a response of 1
            // leaves 2.
            _iteminstance.star = (_iteminstance.star < _resp.data.star) ? _resp.data.star : _iteminstance.star;

            //调用成就  条件满足
            if (_resp.data.iswin == 1)
            {
              // The third argument of the achievement update is 1 for chapter difficulty 1 and 2
              // for any other difficulty.
              if (_iteminstance.ChapterConfig.difficult == 1)
              {
                MissionManager.msInst.UpdateMissionNum(EMissionCondition.SpecialInstance, 1, 1);
              }
              else
              {
                MissionManager.msInst.UpdateMissionNum(EMissionCondition.SpecialInstance, 1, 2);
              }
              MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.Special, 1, _iteminstance.id);
              MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.SpecialStarNum, 1, _iteminstance.star);
              // The SpecialStar increment is the response star minus the DoneNum of novice mission
              // item 0, or minus 0 when that item is missing. For example, star 3 with DoneNum 1
              // adds 2.
              MissionItem instance = MissionManager.msInst.GetNoviceMissionItem(0);
              int donum = instance != null ? instance.DoneNum : 0;
              MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.SpecialStar, (_resp.data.star - donum), _iteminstance.id);
            }
          }

          // The result screen is raised for every successful finish, including tutorial ids where
          // no history was updated.
          BattleResultData result = new BattleResultData();

          if (mDoingInstanceId > 3)
          {
            result.resultType = EBattleResultType.Pve;
          }
          else
          {
            result.resultType = EBattleResultType.Pve_Tutorial;
          }
          result.battleResposeData = _resp.data;
          Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, result);
          result = null;
        }
        else
        {//错误提示
          ManagerError err = new ManagerError();
          err.ErrorCode = _resp.errno;
          err.ProtocolApi = "pve.finIns";
          Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
          Utility.Log("PVE_Finish失败,errno=" + _resp.errno);
        }
      }
      _resp = null;
    }
    #endregion //PVE_Pass

    #region Explore
    // 探索副本 (PVE.search): 消耗体力, 结果交给探索界面
    int mExploreVitality;
    /// <summary>
    /// The vitality cost is kept in mExploreVitality until the callback. It is deducted only when
    /// the server returns errno 0.
    /// </summary>
    public void RequestPVE_Discovery(int instance_id, int vitality)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      mExploreVitality = vitality;
      Network.msInst.AddMsgListener("PVE.search", typeof(PVE.Discovery.Response), RequestPVE_DiscoveryCallback, this);
      Network.msInst.SendMsg(new PVE.Discovery.Request(instance_id));
    }

    private void RequestPVE_DiscoveryCallback(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "PVE.search");
      PVE.Discovery.Response _resp = (PVE.Discovery.Response)msg;
      // A null response only hides loading. No result or error event is dispatched.
      if (_resp != null && _resp.errno == 0)
      {
        RoleManager.msInst.RoleVitalityChanage(-mExploreVitality);
        Events.msInst.DispatchEvent(enumGameEvent.GE_PveDiscovery, _resp.data);
      }
      else if (_resp != null)
      {
        ManagerError err = new ManagerError();
        err.ErrorCode = _resp.errno;
        err.ProtocolApi = "PVE.search";
        Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
      }
    }

    // 使用探索令增加探索次数 (PVE.addsearchtimes)
    public void RequestPVE_UseExploreToken(int instance_id)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      Network.msInst.AddMsgListener("PVE.addsearchtimes", typeof(PVE.UseExploreToken.Response), RequestPVE_UseExploreTokenCallback, this);
      Network.msInst.SendMsg(new PVE.UseExploreToken.Request(instance_id));
    }

    /// <summary>
    /// Success carries no data. GE_UseExploreToken tells listeners to refresh their own counts.
    /// </summary>
    private void RequestPVE_UseExploreTokenCallback(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "PVE.addsearchtimes");
      PVE.UseExploreToken.Response _resp = (PVE.UseExploreToken.Response)msg;
      if (_resp != null && _resp.errno == 0)
      {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UseExploreToken, null);
      }
      else if (_resp != null)
      {
        ManagerError err = new ManagerError();
        err.ErrorCode = _resp.errno;
        err.ProtocolApi = "PVE.addsearchtimes";
        Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
      }
    }
    #endregion //Explore

    #region SpecialInstance
    /// <summary>
    /// histroy object
    /// </summary>
    public SpecialInshisHistoryLibrary HistoryLibrary { get { return specialInshisHistoryLibrary; } }
    /// <summary>
    /// Marks the cache stale and pushes the current library, which may be null if no fetch has
    /// succeeded yet.
    /// </summary>
    private void OnUpdateSpecialinsInfo()
    {
      firstOpenSpecialIns = true;
      Events.msInst.DispatchEvent(enumGameEvent.GE_PveUpdateSpecialInsHis, specialInshisHistoryLibrary);
    }
    /// <summary>
    /// Uses the cache when it is fresh. Otherwise it fetches, and the callback raises
    /// GE_PveGetSpecialInsHis, the same event the cached path raises.
    /// </summary>
    public void UpdateSpecialIns()
    {
      if (firstOpenSpecialIns)
      {
        RequestGetSpecialInsHis();
      }
      else
      {
        Events.msInst.DispatchEvent(enumGameEvent.GE_PveGetSpecialInsHis, specialInshisHistoryLibrary);
      }
    }
    public void RequestGetSpecialInsHis()
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      Network.msInst.AddMsgListener("pve.getSpecialInsHis", typeof(GetSpecialInsHis.Response),
                                   RequestGetSpecialInsHisCallback, this);
      GetSpecialInsHis.Request req = new GetSpecialInsHis.Request();
      Network.msInst.SendMsg(req);
    }
    public void RequestGetSpecialInsHisCallback(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "pve.getSpecialInsHis");
      GetSpecialInsHis.Response respose = (GetSpecialInsHis.Response)msg;
      if (respose != null)
      {
        if (respose.errno == 0)
        {
          // The library is created lazily and server entries are merged into it one by one. A
          // response with no history still marks the cache fresh.
          if (specialInshisHistoryLibrary == null)
          {
            specialInshisHistoryLibrary = new SpecialInshisHistoryLibrary();
          }
          if (respose.data != null && respose.data.history != null)
          {
            for (int i = 0; i < respose.data.history.Length; i++)
            {
              specialInshisHistoryLibrary.SetSpecialInshisHistory(respose.data.history[i]);
            }
          }
          firstOpenSpecialIns = false;
          Events.msInst.DispatchEvent(enumGameEvent.GE_PveGetSpecialInsHis, specialInshisHistoryLibrary);
        }
        else
        {//错误提示
          ManagerError err = new ManagerError();
          err.ErrorCode = respose.errno;
          err.ProtocolApi = "pve.getSpecialInsHis";
          Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
          Utility.Log("CMD_PVE_GETSPECIALINSHIS 失败,errno = " + respose.errno);
        }
      }
    }

    /// <summary>
    /// Stores the team type and config for the callbacks. The config is looked up before the
    /// request, so RequestFinSpecialInsCallback can later read its id and vitality.
    /// </summary>
    public void RequestStartSpecialIns(TeamType _teamType, int _id)
    {
      teamType = _teamType;
      if (ConfigMgr.Instance.SpecialinsInstance.configs.ContainsKey(_id))
      {
        specialinsConfig = ConfigMgr.Instance.SpecialinsInstance.configs[_id];
      }
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      Network.msInst.AddMsgListener("pve.startSpecialIns", typeof(StartSpecialIns.Response), RequestStartSpecialInsCallback, this);
      StartSpecialIns.Request req = new StartSpecialIns.Request(_id);
      Network.msInst.SendMsg(req);
    }

    public void RequestStartSpecialInsCallback(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "pve.startSpecialIns");
      StartSpecialIns.Response respose = (StartSpecialIns.Response)msg;
      if (respose != null)
      {
        if (respose.errno == 0)
        {
          // Without a config the condition defaults to 2. The team type is converted to
          // EBattleType by its numeric value, so the two enums must share values for the battle
          // type to be right.
          int cond = specialinsConfig == null ? 2 : specialinsConfig.pvecond;
          SetBattleData((EBattleType)(teamType), respose.data, cond);
          EnterPve();
        }
        else
        {
          ManagerError err = new ManagerError();
          err.ErrorCode = respose.errno;
          err.ProtocolApi = "pve.startSpecialIns";
          Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
          Utility.Log("CMD_PVE_STARTSPECIALINS 失败,errno = " + respose.errno);
        }
      }
    }

    /// <summary>
    /// Sent from OnBattleOver for both trial types, with either killed or hurt filled in the
    /// result.
    /// </summary>
    public void RequestFinSpecialIns(int _id, PVE.FinSpecialIns.Result _result)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
      Network.msInst.AddMsgListener("pve.finSpecialIns", typeof(FinSpecialIns.Response), RequestFinSpecialInsCallback, this);
      FinSpecialIns.Request req = new FinSpecialIns.Request(_id, _result);
      Network.msInst.SendMsg(req);
    }

    public void RequestFinSpecialInsCallback(object msg)
    {
      Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
      Network.msInst.RemoveMsgListener(this, "pve.finSpecialIns");
      FinSpecialIns.Response respose = (FinSpecialIns.Response)msg;
      if (respose != null)
      {
        if (respose.errno == 0)
        {
          #region 法宝试炼
          // Each reward item adds its count to the novice mission keyed by that item's id.
          if (respose.data.items != null&&respose.data.items.Length>0)
          {
            for (int i=0;i<respose.data.items.Length;i++)
            { 
               MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.Specialins, respose.data.items[i].num, 
                   (int)respose.data.items[i].id);
            }
           
          }
          #endregion

          #region 成就
          MissionManager.msInst.UpdateMissionNum(EMissionCondition.heroTrial, 1, int.MaxValue);
          #endregion

          // If no history was ever loaded, the callback stops here, and no vitality change and no
          // result screen follow.
          if (specialInshisHistoryLibrary == null)
          {
            Utility.LogError("specialInshisHistoryLibrary value null");
            return;
          }
          specialInshisHistoryLibrary.AddHistoryTimes(specialinsConfig.id);

          // Vitality is charged after the trial finishes, unlike normal instances, which charge on
          // start. The config is then cleared.
          RoleManager.msInst.RoleVitalityChanage(-specialinsConfig.vitality);
          specialinsConfig = null;

          BattleResultData result = new BattleResultData();
          // The experience trial needs the battle's total damage. It is taken from
          // pveBattleResult, which OnBattleOver stored before sending this request, and is cleared
          // once used.
          if (teamType == TeamType.Pvp_Special_Exp)
          {
            //等级相关需要处理一次
            HurtBattleResponseData battleData = new HurtBattleResponseData();
            battleData.exp = respose.data.exp;
            battleData.star = respose.data.star;
            battleData.iswin = respose.data.iswin;
            battleData.money = respose.data.money;
            battleData.items = respose.data.items;
            battleData.hurt = pveBattleResult.thurts;
            result.resultType = EBattleResultType.Trial_Exp;
            result.battleResposeData = battleData;
          }
          else
          {
            result.resultType = EBattleResultType.Pve;
            result.battleResposeData = respose.data;
          }
          pveBattleResult = null;
          Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, result);
        }
        else
        {//错误提示
          ManagerError err = new ManagerError();
          err.ErrorCode = respose.errno;
          err.ProtocolApi = "pve.finSpecialIns";
          Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
          Utility.Log("CMD_PVE_FINSPECIALINS 失败,errno = " + respose.errno);
        }
      }
    }
    #endregion //SpecialInstance

    PveBattleResult pveBattleResult;
    /// <summary>
    /// Only acts while the game state is GS_PVE. The result is kept in pveBattleResult so the trial
    /// finish callback can read it. Trial types finish through this manager and thief battles
    /// through ThiefManager; other types are not handled here.
    /// </summary>
    private void OnBattleOver(object msg)
    {
      if (State.msInst.GetGameState() == enumGameState.GS_PVE)
      {
        pveBattleResult = (PveBattleResult)msg;
        if (pveBattleResult.type == EBattleType.Trial_Diamond)
        {
          PVE.FinSpecialIns.Result _result = new PVE.FinSpecialIns.Result();
          _result.killed = pveBattleResult.killed;
          RequestFinSpecialIns(pveBattleResult.id, _result);
        }
        else if (pveBattleResult.type == EBattleType.Trial_Exp)
        {
          PVE.FinSpecialIns.Result _result = new PVE.FinSpecialIns.Result();
          _result.hurt = pveBattleResult.thurts;
          RequestFinSpecialIns(pveBattleResult.id, _result);
        }
        else if (pveBattleResult.type == EBattleType.Thief)
        {
          ThiefManager.msInst.RequestThief_Result(pveBattleResult.id, pveBattleResult.iswin == 1, pveBattleResult.dead);
        }
      }
    }
    /// <summary>
    /// Drops the history so the next UpdateSpecialIns fetches it again.
    /// </summary>
    public void ClearAll()
    {
      firstOpenSpecialIns = true;
      specialInshisHistoryLibrary = null;
    }
  }
  /// <summary>
  /// Slides mMoveTrans along x from 647 to 606 between 1 and 4 seconds after it starts updating,
  /// then disables itself.
  /// </summary>
  public class PvePassroom : MonoBehaviour
  {
    public Transform mMoveTrans;
    private float mfPassAccum = 0;
    private Vector3 mFrom = new Vector3(647f, 0, -782f);
    private Vector3 mTo = new Vector3(606f, 0, -782f);
    private float mfPassDelay = 1f;
    private float mfPassFinal = 4;
    private bool mbOver = false;

    private void Update()
    {
      if (!mbOver)
      {
        mfPassAccum += Time.deltaTime;
        if (mfPassAccum >= mfPassDelay)
        {
          // Interpolation runs over the 3 seconds after the delay. At 2.5 s, t = (2.5 - 1) / (4 -
          // 1) = 0.5, so x = 626.5. Vector3.Lerp clamps t, so a large frame step cannot overshoot
          // mTo.
          mMoveTrans.localPosition = Vector3.Lerp(mFrom, mTo, (mfPassAccum - mfPassDelay) / (mfPassFinal - mfPassDelay));
          if (mfPassAccum >= mfPassFinal)
          {
            mbOver = true;
            this.enabled = false;
          }
        }
      }
    }
  }

namespace PVE.CLT
{
  /// <summary>
  /// Client-side copy of battle start data, which SetBattleData builds from either a PVE or an
  /// islet response. Dispose releases the wave and monster arrays.
  /// </summary>
  public class ResponseData
  {
    public int id;
    public int instance;
    public int hp;
    public Wave[] waves;
    //是否是PVE教学战斗
    public int cond;
    /// <summary>
    /// PVE responses copy every wave. hp starts at 0 and cond at 2, and SetBattleData overwrites
    /// cond.
    /// </summary>
    public ResponseData(PVE.Start.ResponseData resp)
    {
      id = resp.id;
      instance = resp.instance;
      hp = 0;
      if (resp.waves != null)
      {
        waves = new Wave[resp.waves.Length];
        for (int i = 0; i < waves.Length; i++)
        {
          waves[i] = new Wave(resp.waves[i]);
        }
      }
      cond = 2;
    }

    /// <summary>
    /// Islet responses keep only waves with at least one monster whose dead is 0 or less. For
    /// example, waves with dead flags [1,1] and [1,0] keep only the second. If no wave survives,
    /// waves stays null.
    /// </summary>
    public ResponseData(IsletNP.Startbattle.ResponseData resp)
    {
      id = resp.id;
      instance = resp.instance;
      hp = resp.hp;
      if (resp.waves != null)
      {
        // Survivors are packed at the front of tempwaves, so the second loop's null check skips
        // exactly the unused tail.
        IsletNP.Startbattle.Waves[] tempwaves = new IsletNP.Startbattle.Waves[resp.waves.Length];
        int count = 0;
        for (int i = 0; i < resp.waves.Length; i++)
        {
          if (resp.waves[i].monsters != null)
          {
            int j = 0;
            for (; j < resp.waves[i].monsters.Length; j++)
              if (resp.waves[i].monsters[j].dead <= 0)
                break;
            if (j < resp.waves[i].monsters.Length)
              tempwaves[count++] = resp.waves[i];
          }
        }
        if (count > 0)
        {
          waves = new Wave[count];
          count = 0;
          for (int i = 0; i < tempwaves.Length; i++)
          {
            if (tempwaves[i] != null)
              waves[count++] = new Wave(tempwaves[i]);
          }
        }
        tempwaves = null;
      }
    }

    /// <summary>
    /// Disposes each wave, then drops the array. It is safe to call twice, because waves is null
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
      if (waves != null)
      {
        for (int i = 0; i < waves.Length; i++)
        {
          if (waves[i] != null)
          {
            waves[i].Dispose();
            waves[i] = null;
          }
        }
      }
      waves = null;
    }

  }
  public class Wave
  {
    public int time;
    public int interval;
    public Monster[] monsters;
    public Wave(PVE.Start.Wave wave)
    {
      time = wave.time;
      interval = wave.interval;
      if (wave.monsters != null)
      {
        monsters = new Monster[wave.monsters.Length];
        for (int i = 0; i < monsters.Length; i++)
        {
          monsters[i] = new Monster(wave.monsters[i]);
        }
      }
    }
    /// <summary>
    /// Keeps only monsters with dead 0 or less. Because the kept entries are packed at the front of
    /// tmonster, index i is below count for each non-null entry, so monsters[i] stays in range.
    /// </summary>
    public Wave(IsletNP.Startbattle.Waves wave)
    {
      time = wave.time;
      interval = wave.interval;
      if (wave.monsters != null)
      {
        IsletNP.Startbattle.Monsters[] tmonster = new IsletNP.Startbattle.Monsters[wave.monsters.Length];
        int count = 0;
        for (int i = 0; i < wave.monsters.Length; i++)
        {
          if (wave.monsters[i].dead <= 0)
            tmonster[count++] = wave.monsters[i];
        }
        monsters = new Monster[count];
        for (int i = 0; i < tmonster.Length; i++)
        {
          if (tmonster[i] != null)
            monsters[i] = new Monster(tmonster[i]);
        }
        tmonster = null;
      }
    }
    public void Dispose()
    {
      if (monsters != null)
      {
        for (int i = 0; i < monsters.Length; i++)
        {
          if (monsters[i] != null)
          {
            monsters[i].Dispose();
            monsters[i] = null;
          }
        }
      }
      monsters = null;
    }
  }
  public class Monster
  {
    public int gid;
    public int id;
    public int level;
    public int pos;
    public Item[] items;
    public int dead;
    public int hp;
    public int mana;
    public int boss;

    public Monster(PVE.Start.Monster monster)
    {
      gid = monster.gid;
      id = monster.id;
      level = monster.level;
      pos = monster.pos;
      if (monster.items != null)
      {
        items = new Item[monster.items.Length];
        for (int i = 0; i < items.Length; i++)
        {
          items[i] = new Item(monster.items[i]);
        }
      }
      dead = 0;
      hp = 0;
      mana = 0;
      boss = 0;
    }
    /// <summary>
    /// Islet monsters get a fixed pos of 1 and no items. Their dead, hp, mana and boss values come
    /// from the server, whereas PVE monsters start these at 0.
    /// </summary>
    public Monster(IsletNP.Startbattle.Monsters monster)
    {
      gid = monster.gid;
      id = monster.id;
      level = monster.level;
      pos = 1;
      dead = monster.dead;
      hp = monster.hp;
      mana = monster.mana;
      boss = monster.boss;
    }

    public void Dispose()
    {
      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] != null)
          {
            items[i] = null;
          }
        }
        items = null;
      }
    }
  }
  public class Item
  {
    public int id;
    public int num;
    public Item(PVE.Start.Item item)
    {
      id = item.id;
      num = item.num;
    }
  }
}

/// <summary>
/// Plain counter set for one battle's monster and castle statistics. Reset zeroes every field so
/// the object can be reused.
/// </summary>
public class MonsterStatistics
{
  public int battleid;
  public int total;
  public int spawn;
  public int die;
  public int pass;
  public int wave;
  public int twave;
  public int castlehp;
  public int skmonster;
  public int kboss;
  public int skboss;
  public int kcamp;

  public MonsterStatistics()
  {
  }
  public void Reset()
  {
    battleid = 0;
    total = 0;
    spawn = 0;
    die = 0;
    pass = 0;
    wave = 0;
    twave = 0;
    castlehp = 0;
    skmonster = 0;
    kboss = 0;
    skboss = 0;
    kcamp = 0;
  }
}
