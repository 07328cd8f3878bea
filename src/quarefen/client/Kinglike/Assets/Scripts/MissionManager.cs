/*
 * Keeps the client's view of missions: MissionItem pairs one mission config with its progress
 * count and claim state and derives names, conditions and reward items from the config, while the
 * MissionManager singleton sorts items into accepted, finished and novice libraries. A
 * "mission.list" reply rebuilds all three libraries, and a timer callback resets every daily
 * config (mtype 1) to a fresh accepted item. Progress reports through UpdateMissionNum and
 * UpdateNoviceMissionNum raise counts and mark items finished once they reach the condition count.
 * Claiming sends "mission.complete" and remembers the target items in two fields so the callback
 * can mark or remove them. Each change is announced through Events.msInst.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionItem
{
    public MissionType type;
    public MissionMissionConfig mMissionConfig;
    public MissionState state; //领取状态(0:不能领取,1:可以领取,2:已经领取)
    /// <summary>
    /// Progress counts; only element 0 is read or written here, and it may be null until the first
    /// IncreaseNum.
    /// </summary>
    public int[] num;
    /// <summary>
    /// Reused buffer for AwardItems, cleared on each call; callers receive a separate array from
    /// ToArray.
    /// </summary>
    private List<BagItem> awardList = new List<BagItem>();

    public int Id
    {
        get{
            return mMissionConfig.id;
        }
    }

    /// <summary>
    /// 获取任务ICON
    /// </summary>
    public string Icon
    {
        get{
            return mMissionConfig.icon;
        }
    }

    public MissionState State
    {
        get{
            return state;
        }
    }
	
	public string Name
    {
        get
        {
            // Only these three types take the config name; any other type gives an empty string.
            switch(type)
            {
                case MissionType.Mission:
                case MissionType.Daily:
                case MissionType.Novice:
                    return mMissionConfig.name;
                default:
                    break;
            }
            return string.Empty;
        }
    }
	
	public string Desc
    {
        get{
            return mMissionConfig.desc;
        }
    }
	
	public int DoneNum
    {
        get
        {
            // A null or empty array counts as no progress, so missions built with num = null
            // report 0.
            if (num != null && num.Length > 0)
            {
                return num[0];
            }
            return 0;
        }
    }

    public void IncreaseNum(int add)
    {
        // When there is no array yet, a one-element array is created before adding, so starting
        // from null with add 3 gives {3}.
        if (num != null && num.Length > 0)
        {
            num[0] += add;
        }
        else
        {
            num = new int[1];
            num[0] += add;
        }
    }

    public EMissionCondition Condition
    {
        get
        {
            // Only the first config condition counts; its id is cast to EMissionCondition, and a
            // config without conditions gives None.
            return mMissionConfig.condition.Length > 0 ? (EMissionCondition)mMissionConfig.condition[0].id : EMissionCondition.None;
        }
    }
    
    public bool isOpen
    {
        get 
        { 
            // Open once the role level reaches the config level: a level 10 mission is open for a
            // level 10 role and closed for level 9.
            return mMissionConfig.level > RoleManager.msInst.RoleInfo.level ? false : true;
        }
    }
	
	public int ConditionParam
    {
        get
        {
            return mMissionConfig.condition.Length > 0 ? mMissionConfig.condition[0].param : 0;
        }
    }
	
	public int ConditionNum
    {
        get{
            // The target count that UpdateMissionNum compares DoneNum against; with no conditions
            // it is 0, so the first update finishes the mission.
            return mMissionConfig.condition.Length > 0 ? mMissionConfig.condition[0].num : 0;
        }
    }
	
	public string ConditionDesc
    {
        get
        {
            string desc = string.Empty;
            // Only Mission and Daily types build text, and only from conditions whose id is 1,
            // each adding one formatted string built with its param; other types give an empty
            // string.
            switch(type)
            {
                case MissionType.Mission:
                case MissionType.Daily:
                    foreach (MissionMissionConditionConfig condition in mMissionConfig.condition)
                    {
                        if (condition.id == 1)
                        {
                            desc += Utility.GetFormatString(300045, new object[]{condition.param});
                        }
                    }
                    break;
                default:
                    break;
            }
            return desc;
        }
    }

    public string AwardDesc
    {
        get
        {
            string desc = string.Empty;
            for (int i = 0; i < mMissionConfig.award.Length; i++)
            {
                MissionMissionAwardConfig award = mMissionConfig.award[i];
                BagItem item = new BagItem((uint)award.id, 0, 1, 1);
                desc += " ";
            }
            return desc;
        }
    }

    public BagItem[] AwardItems
    {
        get
        {
            // Clearing first keeps items from earlier calls out of the result.
            awardList.Clear();
            // The scaled reward comes first: its amount is awardcoe times the current role level,
            // so awardcoe 50 at level 12 gives 600.
            if (mMissionConfig.awardid > 0)
            {
                int awardNum = mMissionConfig.awardcoe * RoleManager.msInst.RoleInfo.level;
                BagItem item = new BagItem((uint)mMissionConfig.awardid, 0, 1, awardNum);
                awardList.Add(item);
            }
            for (int i = 0; i < mMissionConfig.award.Length; i++)
            {
                // Award entries with id 0 or less are skipped, so empty slots in the config
                // produce no items.
                if (mMissionConfig.award[i].id > 0)
                {
                    MissionMissionAwardConfig award = mMissionConfig.award[i];
                    BagItem item = new BagItem((uint)award.id, 0, 1, award.num);
                    awardList.Add(item);
                }
            }
            return awardList.ToArray();
        }
    }
}
/*********************
任务管理器
********************/
public class MissionManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the last MissionManager to wake becomes the shared instance.
	/// </summary>
	public static MissionManager msInst = null;
    /// <summary>
    /// Finished mission being claimed, stored by RequestMissionComplete and read back in its
    /// callback and through OptMission.
    /// </summary>
    private MissionItem mOptMission;
    /// <summary>
    /// Novice mission being claimed, filled and used the same way as mOptMission.
    /// </summary>
    private MissionItem noviceOptMission;
    /// <summary>
    /// Accepted non-novice missions still in progress.
    /// </summary>
    private MissionLibrary mAcceptLibrary = new MissionLibrary();
    /// <summary>
    /// Non-novice missions that are finished, either claimable (Finished) or already claimed (End).
    /// </summary>
    private MissionLibrary mFinishLibrary = new MissionLibrary();
    /// <summary>
    /// Novice missions of any state; unlike the other two libraries they stay here when finished
    /// and leave only once claimed.
    /// </summary>
    private NoviceMissionLibrary noviceMissionLibrary = new NoviceMissionLibrary();
    

    void Awake()
    {
        msInst = this;
    }

    void Start()
    {
        // DayLsn is registered as the timer callback; this runs in Start, so TimerUtility.msInst
        // and Network.msInst must already exist.
        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, DayLsn);
        // Both mission.complete and mission.list are put on the request queue's resend list;
        // mission.browse is not.
        Network.msInst.ReqQueue.AddResendApi("mission.complete");
        Network.msInst.ReqQueue.AddResendApi("mission.list");
    }

    private void DayLsn()
    {
        Dictionary<int, MissionMissionConfig> mMissionConfigs = ConfigMgr.Instance.MissionMission.configs;

        foreach (MissionMissionConfig config in mMissionConfigs.Values)
        {
            // Only daily configs (mtype 1) are reset, so the type expression below always yields
            // Daily.
            if (config.mtype != 1)
                continue;
            // Removing the id from both libraries first keeps one copy per daily mission, whether
            // it was in progress, claimable or claimed.
            mAcceptLibrary.RemoveMission(config.id);
            mFinishLibrary.RemoveMission(config.id);
            MissionItem item = new MissionItem();
            item.state = MissionState.Accepted;
            // A one-element count array restarts progress at 0.
            item.num = new int[1];
            item.mMissionConfig = config;
            //1表示日常任务
            item.type = config.mtype == 1 ? MissionType.Daily : MissionType.Mission;
            mAcceptLibrary.AddItem(item);
        }

        Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_LIST);
    }

    public void ClearAll()
    {
        // The novice library is not cleared here; it is emptied only when a mission.list reply
        // arrives.
        mAcceptLibrary.ClearAll();
        mFinishLibrary.ClearAll();
    }

    public List<MissionItem> GetDailyMissions()
    {
        List<MissionItem> itemList = new List<MissionItem>();
        // Claimable daily missions come before in-progress ones; claimed (End) missions are left
        // out and are counted by GetDailyEndCount instead.
        foreach (MissionItem item in mFinishLibrary.GetItems())
        {
            if (item.isOpen && item.type == MissionType.Daily && item.state != MissionState.End)
            {
                itemList.Add(item);
            }
        }

        foreach (MissionItem item in mAcceptLibrary.GetItems())
        {
            if (item.isOpen && item.type == MissionType.Daily)
            {
                itemList.Add(item);
            }
        }

        return itemList;
    }

    public int GetDailyEndCount()
    {
        int endCount = 0;
        // Counts claimed daily missions without the isOpen check that GetDailyMissions applies.
        foreach (MissionItem item in mFinishLibrary.GetItems())
        {
            if (item.type == MissionType.Daily && item.state == MissionState.End)
            {
                endCount++;
            }
        }

        return endCount;
    }

    public bool hasNoviceMissionData
    {
        get
        {
            for (int i = 0; i < noviceMissionLibrary.MissionItems.Count; i++)
            {
                // True when at least one novice mission is finished but not yet claimed.
                if (noviceMissionLibrary.MissionItems[i] != null && noviceMissionLibrary.MissionItems[i].State == MissionState.Finished)
                {
                    return true;
                }
            }
            return false;
        }
    }

    //新手任务显示新手时，调用。调用后就不显示了。
    public bool ShowNoviceMissionData()
    {
        if (noviceMissionLibrary == null)
        {
            Debug.LogError("noviceMissionLibrary value null");
            return false;
        }
        // True when any novice slot holds an item, whatever its state.
        for (int i = 0; i < noviceMissionLibrary.MissionItems.Count; i++)
        {
            if (noviceMissionLibrary.MissionItems[i] != null)
            {
                return true;
            }
        }
        return false;
    }

    public List<MissionItem> GetNoviceMissionList()
    {
        if (noviceMissionLibrary == null)
        {
            Debug.LogError("noviceMissionList value null");
            return null;
        }
        return noviceMissionLibrary.MissionItems;
    }

    public MissionItem NoviceOptMission
    {
        get
        {
            return noviceOptMission;
        }
    }

    public bool IsMissionFinish(int mid)
    {
        // Looks only in the finished library, so both claimable and claimed missions count, while
        // novice missions never do.
        foreach (MissionItem item in mFinishLibrary.GetItems())
        {
            if (item.Id == mid)
            {
                return true;
            }
        }
        return false;
    }

    public MissionItem OptMission
    {
        get
        {
            return mOptMission;
        }
    }

    public int GetMissionNum(EMissionCondition condition, int param = int.MaxValue)
    {
        // Which accepted mission matches the condition and param is decided by the library; the
        // default int.MaxValue param is passed through unchanged.
        MissionItem item = mAcceptLibrary.GetMissionByCondition(condition, param);
        if (null != item)
            return item.DoneNum;
        return 0;
    }

    public int GetNoviceMissionNum(EMissionCondition condition, int param = int.MaxValue)
    {
        MissionItem item = noviceMissionLibrary.GetMissionByCondition(condition, param);
        if (item != null)
            return item.DoneNum;
        return 0;
    }

    /// <summary>
    /// With the default add of 0 the count is unchanged, but the completion check below still runs.
    /// </summary>
    public void UpdateMissionNum(EMissionCondition condition, int add = 0, int param = int.MaxValue)
    {
        MissionItem item = mAcceptLibrary.GetMissionByCondition(condition, param);
        if (null != item)
        {
            if (item.ConditionParam > 0 && item.ConditionParam == param)
            {
                item.IncreaseNum(add);
            }
            else
            {
                item.IncreaseNum(add);
            }

            // On reaching the target the item moves from the accepted library to the front of the
            // finished list: ConditionNum 5, DoneNum 4, add 1 gives 5, so it moves and
            // GE_MISSION_DONE fires.
            if (item.DoneNum >= item.ConditionNum)
            {
                //状态设置为已完成
                item.state = MissionState.Finished;
                // Removal by Id happens before the insert so the item is never held by both
                // libraries.
                mAcceptLibrary.RemoveMission(item.Id);
                mFinishLibrary.AddItemAtIndex(item, 0);
                Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_DONE);
            }
        }
    }

    public void UpdateNoviceMissionNum(EMissionCondition condition, int add = 0, int param = int.MaxValue)
    {
        // Every matching novice mission is updated, not just the first.
        List<MissionItem> itemList = noviceMissionLibrary.GetMissionByConditionList(condition, param);
        if(itemList == null)
        {
            return;
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            MissionItem item = itemList[i];
            if (item.ConditionParam > 0 && item.ConditionParam == param)
            {
                item.IncreaseNum(add);
            }
            else
            {
                item.IncreaseNum(add);
            }

            // For PvpNum the test is reversed: the mission finishes while DoneNum is at most
            // ConditionNum, so ConditionNum 3 is met by a count of 1, 2 or 3.
            if (condition == EMissionCondition.PvpNum)
            {
                if (item.DoneNum <= item.ConditionNum)
                {
                    // The state changes in place and the item stays in the novice library until it
                    // is claimed.
                    noviceMissionLibrary.SetMissionState(item.Id, MissionState.Finished);
                    Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_DONE);
                }
            }
            else
            {
                if (item.DoneNum >= item.ConditionNum)
                {
                    noviceMissionLibrary.SetMissionState(item.Id, MissionState.Finished);
                    Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_DONE);
                }
            }
        }
    }

    public MissionItem GetNoviceMissionItem(int _index)
    {
        if (noviceMissionLibrary == null)
        {
            Debug.LogError("noviceMissionList value null");
            return null;
        }
        // An index at or past the end gives null rather than throwing.
        if (_index >= noviceMissionLibrary.MissionItems.Count)
        {
            return null;
        }
        return noviceMissionLibrary.MissionItems[_index];
    }

    public void RequestMissionList()
    {
        // The listener is added before sending so the reply is routed to the callback; the
        // callback removes it again, so each request handles one reply.
        Network.msInst.AddMsgListener("mission.list", typeof(MissionNP.List.Response), ReqMissionListCallback, this);
        MissionNP.List.Request req = new MissionNP.List.Request();
        Network.msInst.SendMsg(req);
    }

    private void ReqMissionListCallback(System.Object param)
    {
        // The listener is removed before the null check, so even a reply of the wrong type ends
        // the request.
        Network.msInst.RemoveMsgListener(this, "mission.list");
        MissionNP.List.Response resp = param as MissionNP.List.Response;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                Dictionary<int, MissionMissionConfig> mMissionConfigs = ConfigMgr.Instance.MissionMission.configs;
                // Accepted and novice libraries are cleared before refilling so the server list
                // fully replaces them; entries whose id has no config are dropped.
                mAcceptLibrary.ClearAll();
                noviceMissionLibrary.ClearAll();
                if (resp.data.accepted != null)
                {
                    foreach (MissionNP.List.MissionAcceptedItem item in resp.data.accepted)
                    {
                        if (mMissionConfigs.ContainsKey(item.id))
                        {
                            MissionItem newItem = new MissionItem();
                            newItem.state = MissionState.Accepted;
                            // The server's count array is used as is, so progress resumes from the
                            // server value.
                            newItem.num = item.num;
                            newItem.mMissionConfig = mMissionConfigs[item.id];
                            //1表示日常任务
                            newItem.type = (MissionType)(mMissionConfigs[item.id].mtype);

                            if (newItem.type == MissionType.Novice)
                            {
                                noviceMissionLibrary.AddItem(newItem);
                            }
                            else
                            {
                                mAcceptLibrary.AddItem(newItem);
                            }
                        }
                    }
                }
                // The finished library is cleared only after the accepted list is processed, but
                // nothing between depends on it.
                mFinishLibrary.ClearAll();
                if (resp.data.finished != null)
                {
                    foreach (MissionNP.List.MissionFinishedItem item in resp.data.finished)
                    {
                        if (mMissionConfigs.ContainsKey(item.id))
                        {
                            MissionItem newItem = new MissionItem();
                            // getted 0 means the reward is still unclaimed (Finished); any other
                            // value means claimed (End).
                            newItem.state = item.getted == 0 ? MissionState.Finished : MissionState.End;
                            newItem.mMissionConfig = mMissionConfigs[item.id];
                            //1表示日常任务
                            newItem.type = (MissionType)(mMissionConfigs[item.id].mtype);

                            if (newItem.type == MissionType.Novice)
                            {
                                // Claimed novice missions are dropped, so the novice library holds
                                // only ones still in progress or waiting to be claimed.
                                if (newItem.state != MissionState.End)
                                {
                                    noviceMissionLibrary.AddItem(newItem);
                                }
                            }
                            else
                            {
                                mFinishLibrary.AddItem(newItem);
                            }
                        }
                    }
                }

                //处理新任务中未接任务
                foreach (MissionMissionConfig config in ConfigMgr.Instance.MissionMission.configs.Values)
                {
                    // A daily config missing from both server lists is added as a new accepted
                    // item, so every daily mission appears even before the server tracks it.
                    if (config.mtype == 1)
                    {
                        bool hasFind = false;
                        if (resp.data.accepted != null)
                        {
                            foreach (MissionNP.List.MissionAcceptedItem item in resp.data.accepted)
                            {
                                if (item.id == config.id)
                                {
                                    hasFind = true;
                                    break;
                                }
                            }
                        }
                        if (resp.data.finished != null)
                        {
                            foreach (MissionNP.List.MissionFinishedItem item in resp.data.finished)
                            {
                                if (item.id == config.id)
                                {
                                    hasFind = true;
                                    break;
                                }
                            }
                        }
                        if (hasFind == false)
                        {
                            MissionItem newItem = new MissionItem();
                            newItem.state = MissionState.Accepted;
                            // num stays null, so DoneNum reads 0 and the first IncreaseNum creates
                            // the array.
                            newItem.num = null;
                            newItem.mMissionConfig = config;
                            newItem.type = (MissionType)(config.mtype);
                            mAcceptLibrary.AddItem(newItem);
                        }
                    }
                }

                //排序新手任务
                noviceMissionLibrary.Sort();
                // Sorting runs before UpdateMissionItems, and both finish before GE_MISSION_LIST
                // is dispatched.
                noviceMissionLibrary.UpdateMissionItems();
                Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_LIST);
            }
            else
            {
                // Errors are reported with the errno and the api name; the libraries keep their
                // old contents.
                ManagerError param2 = new ManagerError();
                param2.ErrorCode = resp.errno;
                param2.ProtocolApi = "mission.list";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, param2);
            }
        }
    }

    public void RequestMissionBrowse(int id)
    {
        Network.msInst.AddMsgListener("mission.browse", typeof(MissionNP.Browse.Response), ReqMissionBrowseCallback, this);
        MissionNP.Browse.Request req = new MissionNP.Browse.Request(id);
        Network.msInst.SendMsg(req);
    }

    private void ReqMissionBrowseCallback(System.Object param)
    {
        Network.msInst.RemoveMsgListener(this, "mission.browse");
        MissionNP.Browse.Response resp = param as MissionNP.Browse.Response;
        if (resp != null)
        { 
            if (resp.errno == 0)
            {
                // Success changes no local state; it only raises GE_MISSION_BROWSE.
                Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_BROWSE, null);
            }
            else
            {
                ManagerError param2 = new ManagerError();
                param2.ErrorCode = resp.errno;
                param2.ProtocolApi = "mission.browse";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, param2);
            }
        }
    }

    public void RequestMissionComplete(int id)
    {
        // 领取任务时锁住屏幕
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("mission.complete", typeof(MissionNP.Complete.Response), ReqMissionCompleteCallback, this);
        //前端不存储id信息，所以这个直接从完成列表中查找到state置成End
        mOptMission = mFinishLibrary.GetMissionById(id);
        noviceOptMission = noviceMissionLibrary.GetMissionById(id);
        MissionNP.Complete.Request req = new MissionNP.Complete.Request(id);
        Network.msInst.SendMsg(req);
    }

    private void ReqMissionCompleteCallback(System.Object param)
    {
        // 领取任务 解锁屏幕
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "mission.complete");
        MissionNP.Complete.Response resp = param as MissionNP.Complete.Response;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                // A claimed finished mission stays in the finished library as End, which drops it
                // from GetDailyMissions and adds it to GetDailyEndCount.
                if (mOptMission != null)
                    mFinishLibrary.SetMissionState(mOptMission.Id, MissionState.End);
                if (noviceOptMission != null)
                {
                    // A claimed novice mission leaves the novice library, and the list is
                    // refreshed before GE_MISSION_COMPLETE is dispatched.
                    noviceMissionLibrary.RemoveMission(noviceOptMission.Id);
                    noviceMissionLibrary.UpdateMissionItems();
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_MISSION_COMPLETE);
            }
            else
            {
                ManagerError param2 = new ManagerError();
                param2.ErrorCode = resp.errno;
                param2.ProtocolApi = "mission.complete";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, param2);
            }
        }
    }
}
