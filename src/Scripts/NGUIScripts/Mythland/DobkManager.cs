/*
 * Keeps the player's fragment collections and snatch targets, and runs their server exchanges. It
 * fills three FragmentLibrary instances from the SnatchSnatch config table and from fragment items
 * in the bag. Lock, compose, grab-list and lock-list requests all follow one pattern. The request
 * shows loading, registers a listener and sends. The callback hides loading, removes the listener,
 * updates local state, then dispatches a UI event or GE_MANAGER_ERROR. FragmentLockItemLibrary is
 * read by FragmentItem through the static msInst, so Awake must run before those properties are
 * read. FragmentLibrary is rebuilt in place by BeginAddItem, repeated getItemAtFragmentAdd calls
 * and EndAddItem, and it also computes a daily window that starts at 21:30.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Pack_DobkNP = DobkNP;


/// <summary>
/// 夺宝主逻辑管理器
/// </summary>
public class DobkManager : MonoBehaviour
{
      
    #region 数据
    #region 夺宝主要数据
    /// <summary>
    /// RequestNewItem sends configs of type 1 to the activity library and every other type to the
    /// equipment library.
    /// </summary>
    FragmentLibrary mFragment_EquipItemLibrary = new FragmentLibrary();//装备夺宝
    FragmentLibrary mFragment_PropItemLibrary = new FragmentLibrary();//道具夺宝
    FragmentLibrary mFragment_ActivityItemLibrary = new FragmentLibrary();//活动夺宝
    DobkGrabLibrary mDobkGrab_ItemLibrary = new DobkGrabLibrary();//夺宝列表
    #endregion

    /// <summary>
    /// PvpTeamSetRes reads uid and name from this with no null check, so it must be set before a
    /// Dobk_Attack team-set event arrives.
    /// </summary>
    DobkGrabItem mCurGrabItem;//当前显示夺宝物品
    /// <summary>
    /// Sent with the grab-list request and used by GrabName; 0 means no target, so GrabName returns
    /// empty and GetDobkGrabData does nothing.
    /// </summary>
    public int mId;//当前夺宝清单物品Id
    /// <summary>
    /// Each record's id is a SnatchSnatch config id, the same value as FragmentItem.itemId, and its
    /// times are compared with RoleManager current_time.
    /// </summary>
    public List<FragmentLockItem> FragmentLockItemLibrary = new List<FragmentLockItem>();
    /// <summary>
    /// ClearAll sets this back to true.
    /// </summary>
    public bool isNoGrabbed = true;
    #region 锁碎片相关
    private bool isClear = false;//ClearAll后为true，请求夺宝清单后为false
    /// <summary>
    /// While true, RequestDobk_Get skips both the rebuild and the server call and only
    /// re-dispatches GE_DOBK_GET.
    /// </summary>
    private bool isGet = false;//每次发送"pvp.getprotected"请求前赋true，ClearAll时赋false
    public bool isComposed = false;//请求合成物品"storage.fuse2"时赋true

    /// <summary>
    /// Read by the compose callback; a second compose sent before the first reply overwrites it, so
    /// the reply is matched to the later id.
    /// </summary>
    private int mComposeId = 0;//存储当前合成物品Id
    /// <summary>
    /// Read by the lock callback; like mComposeId it holds only the latest request's id.
    /// </summary>
    private int mLockId = 0;//存储当前要锁定物品Id
    #endregion
    #endregion

    /// <summary>
    /// Assigned in Awake, so if several instances exist the last one to wake is used.
    /// </summary>
    public static DobkManager msInst = null;

    /// <summary>
    /// Sets the static instance first so that later lookups, including FragmentItem.endTime, find
    /// this object.
    /// </summary>
    void Awake()
    {
        msInst = this;
        RegisterResendRule();
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, PvpTeamSetRes);
    }
    #region 网络通信部分

    /// <summary>
    /// Each reply API is registered with the request queue; fuse2 goes through
    /// AddIngoreAndGetBagApi rather than AddResendApi.
    /// </summary>
    private void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("pvp.getprotected");
        Network.msInst.ReqQueue.AddResendApi("pvp.findprey");
        Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.fuse2");
		Network.msInst.ReqQueue.AddResendApi("pvp.protect");
    }
    #endregion
    #region Pvp相关
    /// <summary>
    /// param arrives boxed as an int and is cast to TeamType. A battle is started only for the
    /// attack team while the game state is GS_Dobk. It targets the current grab item's uid and name
    /// and the current mId.
    /// </summary>
    private void PvpTeamSetRes(object param)
    {
        TeamType type = (TeamType)(int)param;
        if (type == TeamType.Dobk_Attack && TeamManager.msInst.GameStateSet == enumGameState.GS_Dobk)
        {
            PvpManager.msInst.RequestPvp_Dobk(mCurGrabItem.uid, DobkManager.msInst.mId, mCurGrabItem.name);
        }
    }
    #endregion
    public DobkGrabItem CurGrabItem
    {
        get { return mCurGrabItem; }
        set { mCurGrabItem = value; }
    }
    #region 数据
    /// <summary>
    /// Lock records are kept. Setting isClear lets GetDobkGrabData request the grab list again.
    /// Resetting isGet makes the next RequestDobk_Get rebuild the libraries and ask the server
    /// again.
    /// </summary>
    public void ClearAll()
    {
        mFragment_EquipItemLibrary.ClearAll();
        mFragment_PropItemLibrary.ClearAll();
        mFragment_ActivityItemLibrary.ClearAll();
        mDobkGrab_ItemLibrary.ClearAll();
        isClear = true;
        isGet = false;
        isNoGrabbed = true;
    }

    /// <summary>
    /// Each entry adds its own icon path, built from the head folder of its primary type, then one
    /// path per fragment from the Fragment folder. IndexOf removes duplicates within this library
    /// only.
    /// </summary>
    public string[] GetLibraryHeadNames(FragmentLibrary lib)
    {
        List<string> _retn = new List<string>();
        for (int i = 0; i < lib.GetItemCount(); ++i)
        {
            FragmentItem item = lib.GetItemAtIndex(i);
            string folder = IconSpriteManager.msInst.GetHeadFolder(item.PrimaryType);
            string resPath = folder + item.icon;
            if (_retn.IndexOf(resPath) == -1)
            {
                _retn.Add(resPath);
            }
            foreach (FragmentOneItem fitem in item.fragmentOneList)
            {
                string ffolder = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Fragment);
                string fresPath = ffolder + fitem.icon;
                if (_retn.IndexOf(fresPath) == -1)
                {
                    _retn.Add(fresPath);
                }
            }
        }
        return _retn.ToArray();
    }

    /// <summary>
    /// Results are concatenated without removing duplicates, so a path shared by two libraries
    /// appears twice.
    /// </summary>
    public string[] GetHeadNames()
    {
        List<string> _retn = new List<string>();
        _retn.AddRange(GetLibraryHeadNames(mFragment_EquipItemLibrary));
        _retn.AddRange(GetLibraryHeadNames(mFragment_PropItemLibrary));
        _retn.AddRange(GetLibraryHeadNames(mFragment_ActivityItemLibrary));
        return _retn.ToArray();
    }

    public FragmentLibrary Fragment_EquipItemLibray
    {
        get { return mFragment_EquipItemLibrary; }
    }
    public FragmentLibrary Fragment_PropItemLibray
    {
        get { return mFragment_PropItemLibrary; }
    }
    public FragmentLibrary Fragment_ActivityItemLibray
    {
        get { return mFragment_ActivityItemLibrary; }
    }
    public DobkGrabLibrary DobkGrab_ItemLibray
    {
        get { return mDobkGrab_ItemLibrary; }
    }
    #endregion

    #region 夺宝碎片相关
    /// <summary>
    /// The libraries are rebuilt in one pass. Resident configs are added first, so they are listed
    /// even when no fragment is owned. Each bag fragment is then attached through its linkid.
    /// EndAddItem trims and sorts each library. Finally, lock records whose id no longer matches
    /// any entry are dropped.
    /// </summary>
    public void RequestNewItem()
    {
        Fragment_EquipItemLibray.BeginAddItem();
        Fragment_PropItemLibray.BeginAddItem();
        Fragment_ActivityItemLibray.BeginAddItem();
        foreach (SnatchSnatchConfig child in ConfigMgr.Instance.SnatchSnatch.configs.Values)
        {
            if (child.resident == 1)
            {
                FragmentLibrary lib = null;
                // Any config type other than 1, including 0, is placed in the equipment library.
                if (child.type == 1)
                {
                    lib = Fragment_ActivityItemLibray;
                }
                else
                {
                    lib = Fragment_EquipItemLibray;
                }
                if (lib != null)
                {
                    lib.getItemAtFragmentAdd(child.id);
                }
            }
        }
        for (int i = 0; i < BagManager.msInst.OtherLibrary.GetItemCount(); ++i)
        {
            BagItem item = BagManager.msInst.OtherLibrary.GetItemAtIndex(i);
            if (item.ItemConfig.type == (int)EItemType.Fragment)
            {
                // A bag fragment's linkid in the ItemItem table is the SnatchSnatch config id of
                // the item it belongs to.
                int id = ConfigMgr.Instance.ItemItem.configs[(int)item.id].linkid;
                FragmentLibrary lib = null;
                if (ConfigMgr.Instance.SnatchSnatch.configs[id].type == 1)
                {
                    lib = Fragment_ActivityItemLibray;
                }
                else
                {
                    lib = Fragment_EquipItemLibray;
                }
                if (lib != null)
                {
                    // Fragments of the same config share one entry, because getItemAtFragmentAdd
                    // finds entries already placed in this pass.
                    FragmentItem fitem = lib.getItemAtFragmentAdd(id);
                    fitem.AddItem((int)item.id, item.num);
                }
            }
        }
        Fragment_EquipItemLibray.EndAddItem();
        Fragment_PropItemLibray.EndAddItem();
        Fragment_ActivityItemLibray.EndAddItem();
        #region 删除已不存在的锁碎片物品
        // Walking backwards lets RemoveAt run without shifting entries that are still to be
        // checked.
        for (int i = FragmentLockItemLibrary.Count - 1; i >= 0; i--)
        {
            bool hasItem = false;
            foreach (FragmentItem item in Fragment_EquipItemLibray.mFragmentList)
            {
                if (item.itemId == FragmentLockItemLibrary[i].id)
                {
                    hasItem = true;
                    break;
                }
            }
            if (!hasItem)
            {
                foreach (FragmentItem item in mFragment_PropItemLibrary.mFragmentList)
                {
                    if (item.itemId == FragmentLockItemLibrary[i].id)
                    {
                        hasItem = true;
                        break;
                    }
                }
            }
            if (!hasItem)
            {
                foreach (FragmentItem item in mFragment_ActivityItemLibrary.mFragmentList)
                {
                    if (item.itemId == FragmentLockItemLibrary[i].id)
                    {
                        hasItem = true;
                        break;
                    }
                }
            }
            if (!hasItem)
            {
                FragmentLockItemLibrary.RemoveAt(i);
            }
        }
        #endregion
    }
    /// <summary>
    /// 锁定物品时判断是否可以锁定常规3个锁外可以继续锁定
    /// true为不可锁定，false为可锁定
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public bool LockJudge(int itemId)
    {
        // Only active locks (end later than now) on other items are counted. Example: A, B and C
        // are active and D has expired. LockJudge(A) counts 2 and returns false; LockJudge(E)
        // counts 3 and returns true.
        int count = 0;
        foreach (FragmentLockItem child in FragmentLockItemLibrary)
        {
            if (child.endTime > RoleManager.msInst.current_time && child.id != itemId)
            {
                ++count;
            }
        }
        return count >= 3;
    }
    /// <summary>
    /// Only the first call after ClearAll rebuilds the libraries and asks the server; later calls
    /// reuse the cached lock list.
    /// </summary>
    public void RequestDobk_Get()//获取锁碎片通知
    {
        if (!isGet)
        {
            RequestNewItem();
            isGet = true;
            #region 请求锁碎片通知
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
            Network.msInst.AddMsgListener("pvp.getprotected", typeof(Pack_DobkNP.Get.Response), RequestDobk_GetCallback, this);
            Pack_DobkNP.Get.Request req = new Pack_DobkNP.Get.Request();
            Network.msInst.SendMsg(req);
            #endregion
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_DOBK_GET, null);
        }
    }
    /// <summary>
    /// On success the whole lock list is replaced by the server's list, and a null list leaves it
    /// empty. If the reply is null, loading is hidden but no further event is sent.
    /// </summary>
    void RequestDobk_GetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.getprotected");
        Pack_DobkNP.Get.Response res = (Pack_DobkNP.Get.Response)msg;
        if (res != null)
        {
            if (res.errno == 0)//成功
            {
                FragmentLockItemLibrary.Clear();
                if (res.data.list != null)
                {
                    foreach (var child in res.data.list)
                    {
                        FragmentLockItem item = new FragmentLockItem();
                        if (item != null)
                        {
                            item.lastTime = child.begin;
                            item.endTime = child.fin;
                            item.id = child.id;
                        }
                        FragmentLockItemLibrary.Add(item);
                    }
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_DOBK_GET, null);
            }
            else//其他错误
            {
                ManagerError ev = new ManagerError();
                ev.ErrorCode = res.errno;
                ev.ProtocolApi = "pvp.getprotected";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, ev);
                Utility.Log("Dobk_Get失败");
            }
        }

    }

    /// <summary>
    /// The argument is a bag item id. It is mapped through linkid to the config id, and only the
    /// last matching record is removed.
    /// </summary>
    public void DelOneItemLock(int id)
    {
        int linkId = ConfigMgr.Instance.ItemItem.configs[id].linkid;
        for (int i = FragmentLockItemLibrary.Count - 1; i >= 0; --i)
        {
            if (linkId == FragmentLockItemLibrary[i].id)
            {
                FragmentLockItemLibrary.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Same as DelOneItemLock, but the caller passes the config id directly.
    /// </summary>
    private void DelItemLock(int itemid)
    {
        for (int i = FragmentLockItemLibrary.Count - 1; i >= 0; --i)
        {
            if (itemid == FragmentLockItemLibrary[i].id)
            {
                FragmentLockItemLibrary.RemoveAt(i);
                break;
            }
        }
    }
    
    /// <summary>
    /// id is a SnatchSnatch config id. The result is true when any bag fragment linking to it has a
    /// count above zero.
    /// </summary>
    private bool hasFragmentOneOfItem(int id)
    {
        for (int i = 0; i < BagManager.msInst.OtherLibrary.GetItemCount(); ++i)
        {
            BagItem item = BagManager.msInst.OtherLibrary.GetItemAtIndex(i);
            if (item.ItemConfig.type == (int)EItemType.Fragment)
            {
                int linkid = ConfigMgr.Instance.ItemItem.configs[(int)item.id].linkid;
                if (linkid == id && item.num > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// isComposed is set here, and nothing in this class sets it back to false.
    /// </summary>
    public void RequestDobk_Compose(int id)
    {
        isComposed = true;
        mComposeId = id;//存储当前合成id
        #region 请求合成夺宝通知
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.fuse2", typeof(Pack_DobkNP.Compose.Response), RequestDobk_ComposeCallback, this);
        Pack_DobkNP.Compose.Request req = new Pack_DobkNP.Compose.Request(id);
        Network.msInst.SendMsg(req);
        #endregion
    }
    /// <summary>
    /// The lock on the composed item is dropped only when the bag, as read at reply time, holds
    /// none of its fragments. The DobkNum mission condition is advanced by 1.
    /// </summary>
    void RequestDobk_ComposeCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.fuse2");
        Pack_DobkNP.Compose.Response res = (Pack_DobkNP.Compose.Response)msg;
        if (res != null)
        {
            if (res.errno == 0)//成功
            {
                if (!hasFragmentOneOfItem(mComposeId))
                {
                    DelItemLock(mComposeId);
                }
                MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.DobkNum, 1, int.MaxValue);
                Events.msInst.DispatchEvent(enumGameEvent.GE_DOBK_COMPOSE, null);
            }
            else //其他错误
            {
                ManagerError ev = new ManagerError();
                ev.ErrorCode = res.errno;
                ev.ProtocolApi = "storage.fuse2";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, ev);
                Utility.Log("Dobk_Compose失败");
            }
        }
    }

    /// <summary>
    /// The id is stored so the callback can update the matching lock record.
    /// </summary>
    public void RequestDobk_Lock(int id)
    {
        mLockId = id;//存储当前锁定id
        #region 请求锁碎片通知
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pvp.protect", typeof(Pack_DobkNP.Lock.Response), RequestDobk_LockCallback, this);
        Pack_DobkNP.Lock.Request req = new Pack_DobkNP.Lock.Request(id);
        Network.msInst.SendMsg(req);
        #endregion
    }

    /// <summary>
    /// On success, when three other locks are active, the active lock with the smallest lastTime is
    /// evicted first. Then the record for mLockId is found (the last match wins) or created, and
    /// its lastTime is set to now. GE_DOBK_GET is dispatched so views refresh.
    /// </summary>
    void RequestDobk_LockCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.protect");
        Pack_DobkNP.Lock.Response res = (Pack_DobkNP.Lock.Response)msg;
        if (res != null)
        {
            if (res.errno == 0)//成功
            {
                if (LockJudge(mLockId))
                {
                    // index counts every record, including skipped ones, so it is the position in
                    // the full list. Example: A last=100, B 200, C 300, all active; locking D
                    // removes A.
                    int index = -1;
                    int count = 0;
                    uint minLastTime = uint.MaxValue;
                    foreach (var child in FragmentLockItemLibrary)
                    {
                        if (child.id != mLockId && child.endTime > RoleManager.msInst.current_time)
                        {
                            if (minLastTime > child.lastTime)
                            {
                                minLastTime = child.lastTime;
                                index = count;
                            }
                        }
                        ++count;
                    }
                    if (index >= 0)
                    {
                        FragmentLockItemLibrary.RemoveAt(index);
                    }
                }

                FragmentLockItem lockItem = null;
                foreach (FragmentLockItem child in FragmentLockItemLibrary)
                {
                    if (child.id == mLockId)
                    {
                        lockItem = child;
                    }
                }
                if (lockItem == null)
                {
                    lockItem = new FragmentLockItem();
                    lockItem.id = mLockId;
                    FragmentLockItemLibrary.Add(lockItem);

                }
                lockItem.lastTime = RoleManager.msInst.current_time;
                // A new, expired or never-set lock starts 7200 from now, while an active one is
                // extended. Example: now=1000, end=5000 gives 12200; end=500 gives 8200.
                if (lockItem.endTime == 0 || lockItem.endTime < RoleManager.msInst.current_time)
                {
                    lockItem.endTime = RoleManager.msInst.current_time + 7200;
                }
                else
                {
                    lockItem.endTime = lockItem.endTime + 7200;
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100071);
                Events.msInst.DispatchEvent(enumGameEvent.GE_DOBK_GET, null);
            }
            else //其他错误
            {
                ManagerError ev = new ManagerError();
                ev.ErrorCode = res.errno;
                ev.ProtocolApi = "pvp.protect";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, ev);
                Utility.Log("Dobk_Lock失败");
            }
        }
    }
    #endregion

    #region 夺宝清单相关
    /// <summary>
    /// Looks up the target's display name in ItemItem config each time it is read.
    /// </summary>
    public string GrabName
    {
        get
        {
            if (mId == 0)
            {
                return string.Empty;
            }
            return ConfigMgr.Instance.ItemItem.configs[mId].name;
        }
    }
    /// <summary>
    /// isClear is cleared right after sending, so GetDobkGrabData will not issue a duplicate
    /// request while this one is pending.
    /// </summary>
    public void ShowDobk_Grab(int id)//显示Dobk_Grab界面
    {
        mId = id;
        RequestDobk_GrabGet();
        isClear = false;
    }
    /// <summary>
    /// Requests again only when the list is empty, ClearAll has run since the last show, and a
    /// target id is set.
    /// </summary>
    public void GetDobkGrabData()
    {
        if(DobkGrab_ItemLibray.mDobkGrabList.Count==0 && isClear && mId != 0)
        {
            ShowDobk_Grab(mId);
        }
    }
    public void RequestDobk_GrabGet()//请求夺宝清单数据
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pvp.findprey", typeof(Pack_DobkNP.GrabGet.Response), RequestDobk_GrabGetCallback, this);
        Pack_DobkNP.GrabGet.Request req = new Pack_DobkNP.GrabGet.Request(mId);
        Network.msInst.SendMsg(req);
    }
    /// <summary>
    /// The list is trimmed to the reply's length, then slots are overwritten in order, reusing
    /// existing DobkGrabItem objects. A null list empties it, and npc is true only when the field
    /// equals 1.
    /// </summary>
    void RequestDobk_GrabGetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.findprey");
        Pack_DobkNP.GrabGet.Response res = (Pack_DobkNP.GrabGet.Response)msg;
        if (res != null)
        {
            if (res.errno == 0)//成功
            {
                if (res.data.list != null)
                {
                    DobkGrab_ItemLibray.removeAfterIndex(res.data.list.Length);
                    int i = 0;
                    foreach (var child in res.data.list)
                    {
                        DobkGrabItem item = DobkGrab_ItemLibray.getItemAtIndexWillSetData(i);
                        item.name = child.name;
                        item.cards = child.team;
                        item.level = child.level;
                        item.uid = child.u_id;
                        item.npc = (child.npc == 1);
                        ++i;
                    }
                }
                else
                {
                    DobkGrab_ItemLibray.removeAfterIndex(0);
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_DOBK_GRAB_GET, null);
            }
            else//其他错误
            {
                ManagerError ev = new ManagerError();
                ev.ErrorCode = res.errno;
                ev.ProtocolApi = "pvp.findprey";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, ev);
                Utility.Log("Dobk_GrabGet失败");
            }
        }

    }
    #endregion
    /// <summary>
    /// True only when the StopBattle special item is in the bag with a count above zero.
    /// </summary>
    public bool StopBattleEngough
     {
         get
         {
             BagItem item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.StopBattle);
             if (item != null)
             {
                 return item.num > 0;
             }
             else
             {
                 return false;
             }
         }
     }
}

/// <summary>
/// One fragment slot of a composable item; id is an ItemItem id, and icon and name are looked up
/// from config on every read.
/// </summary>
public class FragmentOneItem
{
    public uint itemTime = 0;
    public int id = 0;
    public int num = 0;
    public bool isActivityItem = false;
    /// <summary>
    /// 碎片所在的fragmentItem对象
    /// </summary>
    public FragmentItem fragmentItem = null;
    /// <summary>
    /// Throws if id is not yet set to a key that exists in the ItemItem table.
    /// </summary>
    public string icon
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[id].head;
        }
    }

    public string name
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[id].name;
        }
    }
}
/// <summary>
/// One composable item in a library. Setting itemId loads its SnatchSnatch config and builds its
/// fragment slots, whose counts are then filled by AddItem. Lock state is read from the manager's
/// shared lock list.
/// </summary>
public class FragmentItem
{
    /// <summary>
    /// Null until itemId is set; slotCount, AddItem and cantLock all read it.
    /// </summary>
    private SnatchSnatchConfig fragmentConfig;
    public List<FragmentOneItem> fragmentOneList = new List<FragmentOneItem>();

    #region 属性
    /// <summary>
    /// Returns the first matching lock record's end, or 0 when the item has no lock record.
    /// </summary>
    public uint endTime
    {
        get
        {
            foreach (FragmentLockItem child in DobkManager.msInst.FragmentLockItemLibrary)
            {
                if (itemId == child.id)
                {
                    return child.endTime;
                }
            }
            return 0;
        }
    }

    public uint lastTime
    {
        get
        {
            foreach (FragmentLockItem child in DobkManager.msInst.FragmentLockItemLibrary)
            {
                if (itemId == child.id)
                {
                    return child.lastTime;
                }
            }
            return 0;
        }
    }
    private int mItemId = 0;
    /// <summary>
    /// Setting the id rebuilds the slots from scratch, which resets every count to 0.
    /// getItemAtFragmentAdd relies on this when it reuses an object. Slots stop at the first zero
    /// id. Example: fragment=[11,12,13,0,0] gives three slots.
    /// </summary>
    public int itemId
    {
        get
        {
            return mItemId;
        }
        set
        {
            mItemId = value;
            fragmentOneList.Clear();
            fragmentConfig = ConfigMgr.Instance.SnatchSnatch.configs[mItemId];
            foreach (int child in fragmentConfig.fragment)
            {
                if (child != 0)
                {
                    FragmentOneItem fitem = new FragmentOneItem();
                    fitem.id = child;
                    fitem.isActivityItem = (fragmentConfig.type == 1);
                    fitem.fragmentItem = this;
                    fragmentOneList.Add(fitem);
                }
                else
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Formats endTime through Utility.LeftTime.
    /// </summary>
    public string getLockTime
    {
        get
        {
            return Utility.LeftTime(endTime);
        }
    }

    /// <summary>
    /// 碎片数，遇到为0的碎片即停止计数
    /// </summary>
    public int slotCount
    {
        get
        {
            int i = 0;
            while (i < fragmentConfig.fragment.Length)
            {
                if (fragmentConfig.fragment[i] == 0)
                {
                    break;
                }
                ++i;
            }
            return i;
        }
    }
    /// <summary>
    /// The id is matched against the config array, and the count is written into the slot at the
    /// same position. The count replaces any earlier value rather than adding to it.
    /// </summary>
    public void AddItem(int id, int num)
    {
        if (fragmentConfig == null)
        {
            Utility.LogError("FragmentItem cardId not Set");
        }
        for (int i = 0; i < fragmentConfig.fragment.Length; ++i)
        {
            if (fragmentConfig.fragment[i] == id)
            {
                if (fragmentOneList[i] == null)
                {
                    fragmentOneList[i] = new FragmentOneItem();
                }
                fragmentOneList[i].id = id;
                fragmentOneList[i].num = num;
                fragmentOneList[i].fragmentItem = this;
            }
        }
    }
    public string icon
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[itemId].head;
        }
    }

    public EItemPrimaryType PrimaryType
    {
        get 
        {
            return Utility.getDetailType(itemId); 
        }
    }

    public string name
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[itemId].name;
        }
    }
    /// <summary>
    /// Returns true when item1 is equipment and item2 is not, or when both are equipment and
    /// item1's quality is at least item2's. It returns false whenever item1 is not equipment.
    /// </summary>
    public static bool Compare(FragmentItem item1, FragmentItem item2)
    {
        if (ConfigMgr.Instance.ItemItem.configs[item1.itemId].type == (int)EItemType.Equipment)
        {
            if (ConfigMgr.Instance.ItemItem.configs[item2.itemId].type != (int)EItemType.Equipment)
            {
                return true;
            }
            if (ConfigMgr.Instance.EquipEquip.configs[item1.itemId].quality
                >= ConfigMgr.Instance.EquipEquip.configs[item2.itemId].quality)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// True only if no slot's count is 0, so an item with no slots counts as composable.
    /// </summary>
    public bool canCompose
    {
        get
        {
            foreach (FragmentOneItem child in fragmentOneList)
            {
                if (child.num == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// All counts are checked before any is decremented, so a failed compose changes nothing; a
    /// successful one takes one from every slot.
    /// </summary>
    public bool Compose()
    {
        foreach (FragmentOneItem child in fragmentOneList)
        {
            if (child.num == 0)
            {
                return false;
            }
        }
        foreach (FragmentOneItem child in fragmentOneList)
        {
            --child.num;
        }
        return true;
    }

    /// <summary>
    /// True when any slot still holds at least one fragment.
    /// </summary>
    public bool hasOneItem()
    {
        foreach (FragmentOneItem child in fragmentOneList)
        {
            if (child.num > 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 锁住判定
    /// <summary>
    /// 物品是否已锁住
    /// </summary>
    public bool isLock
    {
        get
        {
            return endTime > RoleManager.msInst.current_time;
        }
    }

    /// <summary>
    /// Same test as hasOneItem; cantLock uses it.
    /// </summary>
    public bool hasFragment
    {
        get
        {
            foreach (FragmentOneItem child in fragmentOneList)
            {
                if (child.num > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// 是否不允许锁
    /// </summary>
    public bool cantLock
    {
        get
        {
            return (fragmentConfig.forbid_protect == 1 || !hasFragment);
        }
    }
    /// <summary>
    /// 是否开起
    /// </summary>
    public bool isOpen
    {
        get
        {
            return (RoleManager.msInst.RoleInfo.level >= ConfigMgr.Instance.SnatchSnatch.configs[mItemId].level);
        }
    }

    public int level
    {
        get
        {
            return ConfigMgr.Instance.SnatchSnatch.configs[mItemId].level;
        }
    }
    #endregion
}

/// <summary>
/// Ordered list of FragmentItem plus a daily event window. The window starts at 21:30 and lasts
/// holdMinute minutes. Within it, the NPC phase lasts attackNpcMinute and the attack phase lasts
/// attackMinute, all measured from the start.
/// </summary>
public class FragmentLibrary
{
    public List<FragmentItem> mFragmentList = new List<FragmentItem>();
    #region 开启时间
    /// <summary>
    /// holdMinute doubles as minutes per hour in the minute-of-day sums, where 21*60+30 = 1290.
    /// </summary>
    private const int mHour = 21;
    private const int mMintue = 30;
    private const int holdMinute = 60;
    private const int attackMinute = 30;
    private const int attackNpcMinute = 15;
    #endregion

    /// <summary>
    /// Returns null instead of throwing when index is out of range.
    /// </summary>
    public FragmentItem GetItemAtIndex(int index)
    {
        if (index >= mFragmentList.Count || index < 0)//判断关键数据是否越位
        {
            return null;
        }
        return mFragmentList[index];
    }

    public void AddItem(FragmentItem item)
    {
        mFragmentList.Add(item);
    }

    /// <summary>
    /// Returns the existing item, or appends a fresh one when there is none at that position.
    /// </summary>
    public FragmentItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            UnityEngine.Debug.LogError("Fragment getItemAtIndexWillSetData index<0");
            return null;
        }
        FragmentItem retn = GetItemAtIndex(index);
        if (retn == null)
        {
            retn = new FragmentItem();
            mFragmentList.Add(retn);
        }
        return retn;


    }

    /// <summary>
    /// Keeps the first index items. Example: Count 5, index 2 removes positions 4, 3 and 2.
    /// </summary>
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            UnityEngine.Debug.LogError("Fragment removeAfterIndex index<0");
            return;
        }
        for (int i = mFragmentList.Count; i > index; --i)
        {
            mFragmentList.RemoveAt(i - 1);
        }
    }

    public void ClearAll()
    {
        mFragmentList.Clear();
    }

    public int GetItemCount()
    {
        return mFragmentList.Count;
    }
    /// <summary>
    /// Write cursor for the rebuild pass; entries before it were placed in the current pass.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Only entries from the current pass are searched; otherwise the slot at the cursor is reused
    /// or a new one is appended. Example: the old list is [X,Y,Z] and the pass adds 7, 9, 7. X
    /// becomes 7 and Y becomes 9, the second 7 finds X, and EndAddItem drops Z.
    /// </summary>
    public FragmentItem getItemAtFragmentAdd(int id)
    {
        for (int i = 0; i < index; ++i)
        {
            if (mFragmentList[i].itemId == id)
            {
                return mFragmentList[i];
            }
        }
        FragmentItem retn = null;
        if (mFragmentList.Count <= index)
        {
            retn = new FragmentItem(); mFragmentList.Add(retn);
        }
        else
        {
            retn = mFragmentList[index];
        }
        retn.itemId = id;
        ++index;
        return retn;
    }
    public void AddLockItem(int id, uint startTime, int times, uint lastTime)
    {
        foreach (FragmentItem child in mFragmentList)
        {
            if (child.itemId == id)
            {
            }
        }
    }
    /// <summary>
    /// Must be called before a series of getItemAtFragmentAdd calls, or old entries are matched and
    /// kept.
    /// </summary>
    public void BeginAddItem()
    {
        index = 0;
    }
    /// <summary>
    /// Drops entries not placed in this pass, then sorts with Compare. Each item is carried forward
    /// through the earlier positions, and it swaps in wherever Compare returns false. Equipment
    /// ends up ahead of other items, ordered by descending quality. Other items can change order
    /// among themselves. Example: [N1,N2] becomes [N2,N1].
    /// </summary>
    public void EndAddItem()
    {
        removeAfterIndex(index);
        FragmentItem tmpItem = null;
        FragmentItem compareItem = null;
        for (int i = 0; i < mFragmentList.Count; ++i)
        {
            tmpItem = mFragmentList[i];
            for (int j = 0; j < i; ++j)
            {
                if (false == FragmentItem.Compare(mFragmentList[j], tmpItem))
                {
                    compareItem = mFragmentList[j];
                    mFragmentList[j] = tmpItem;
                    tmpItem = compareItem;
                }
            }
            if (tmpItem != mFragmentList[i])
            {
                mFragmentList[i] = tmpItem;
            }
        }
    }

    /// <summary>
    /// Returns the first entry with that id, or null.
    /// </summary>
    public FragmentItem getFragmentItemById(int itemId)
    {
        foreach (FragmentItem child in mFragmentList)
        {
            if (child.itemId == itemId)
            {
                return child;
            }
        }
        return null;
    }
    /// <summary>
    /// Matches by itemId, not by reference.
    /// </summary>
    public bool hasItem(FragmentItem item)
    {
        if (item == null)
        {
            return false;
        }
        foreach (FragmentItem child in mFragmentList)
        {
            if (item.itemId == child.itemId)
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// Composes the first entry with that id and removes it when no fragment is left. The break
    /// right after RemoveAt stops the foreach from continuing over the changed list.
    /// </summary>
    public void ComposeFragment(int itemId)
    {
        int i = 0;
        foreach (FragmentItem child in mFragmentList)
        {
            if (itemId == child.itemId)
            {
                if (child.Compose())
                {
                    if (!child.hasOneItem())
                    {
                        mFragmentList.RemoveAt(i);
                    }
                }
                break;
            }
            ++i;
        }
    }

    /// <summary>
    /// 可开启剩余时间
    /// </summary>
    public string leftOpenTime
    {
        get
        {
            DateTime thenDate = RoleManager.msInst.NowRealDateTime;
            DateTime setDate = new DateTime(thenDate.Year, thenDate.Month, thenDate.Day, mHour, mMintue, 0);
            DateTime nextDate;
            //21:30以后，都判断为次日
            if (thenDate.Hour * holdMinute + thenDate.Minute >= mHour * holdMinute + mMintue)
            {
                nextDate = setDate + new TimeSpan(24, 0, 0);
            }
            else
            {
                nextDate = setDate;
            }
            TimeSpan leftSpan = nextDate - thenDate;
            return string.Format("{0:D2}:{1:D2}:{2:D2}", leftSpan.Hours, leftSpan.Minutes, leftSpan.Seconds);
        }
    }

    /// <summary>
    /// Remaining time until 22:30 while the window is open, otherwise empty. Example: 22:10:20
    /// gives 00:19:40.
    /// </summary>
    public string leftTime
    {
        get
        {
            DateTime now = RoleManager.msInst.NowRealDateTime;
            if (now.Hour * holdMinute + now.Minute >= mHour * holdMinute + mMintue
                && now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + holdMinute)
            {
                DateTime setDate = new DateTime(now.Year, now.Month, now.Day, mHour, mMintue, 0) + new TimeSpan(0, holdMinute, 0);
                TimeSpan leftSpan = setDate - now;
                return string.Format("{0:D2}:{1:D2}:{2:D2}", leftSpan.Hours, leftSpan.Minutes, leftSpan.Seconds);
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Minute-of-day thresholds are 1290, 1305, 1320 and 1350. The result is 0 from 21:30 to 21:44,
    /// 1 from 21:45 to 21:59, 2 from 22:00 to 22:29, and -1 at any other time.
    /// </summary>
    public int state
    {
        get
        {
            DateTime now = RoleManager.msInst.NowRealDateTime;
            if (now.Hour * holdMinute + now.Minute >= mHour * holdMinute + mMintue)
            {
                if (now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + attackNpcMinute)
                {
                    return 0;
                }
                else if (now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + attackMinute)
                {
                    return 1;
                }
                else if (now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + holdMinute)
                {
                    return 2;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Remaining time until 21:45 during the NPC phase, otherwise empty.
    /// </summary>
    public string leftNpcTime
    {
        get
        {
            DateTime now = RoleManager.msInst.NowRealDateTime;
            if (now.Hour * holdMinute + now.Minute >= mHour * holdMinute + mMintue
                && now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + attackNpcMinute)
            {
                DateTime setDate = new DateTime(now.Year, now.Month, now.Day, mHour, mMintue, 0) + new TimeSpan(0, attackNpcMinute, 0);
                TimeSpan leftSpan = setDate - now;
                return string.Format("{0:D2}:{1:D2}:{2:D2}", leftSpan.Hours, leftSpan.Minutes, leftSpan.Seconds);
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Remaining time until 22:00, otherwise empty; this span includes the NPC phase.
    /// </summary>
    public string leftAttackTime
    {
        get
        {
            DateTime now = RoleManager.msInst.NowRealDateTime;
            if (now.Hour * holdMinute + now.Minute >= mHour * holdMinute + mMintue
                && now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + attackMinute)
            {
                DateTime setDate = new DateTime(now.Year, now.Month, now.Day, mHour, mMintue, 0) + new TimeSpan(0, attackMinute, 0);
                TimeSpan leftSpan = setDate - now;
                return string.Format("{0:D2}:{1:D2}:{2:D2}", leftSpan.Hours, leftSpan.Minutes, leftSpan.Seconds);
            }
            else
            {
                return string.Empty;
            }
        }
    }
    /// <summary>
    /// True from 21:30 up to, but not including, 22:30.
    /// </summary>
    public bool isOpen
    {
        get
        {
            DateTime now = RoleManager.msInst.NowRealDateTime;
            if (now.Hour * holdMinute + now.Minute >= mHour * holdMinute + mMintue
                && now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + holdMinute)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True from 21:30 up to, but not including, 22:00, so it covers both state 0 and state 1.
    /// </summary>
    public bool canAttack
    {
        get
        {
            DateTime now = RoleManager.msInst.NowRealDateTime;
            if (now.Hour * holdMinute + now.Minute >= mHour * holdMinute + mMintue
                && now.Hour * holdMinute + now.Minute < mHour * holdMinute + mMintue + attackMinute)
            {
                return true;
            }
            return false;
        }
    }
}
