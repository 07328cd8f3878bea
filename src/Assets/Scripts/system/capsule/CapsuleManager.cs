/*
 * Tracks the capsule pools with their free-open timers and daily counts, and sends open requests
 * to the server. Init merges the pool data from the server with the capsule price config, so every
 * configured id ends up with a CapsuleItem. RequestOpen snapshots the owned card ids, records
 * which pool is opened, decides whether this open is free and sends the request. ReqOpenCallback
 * then updates the pool's timestamp and free count on a free open, bumps mission counters by pool
 * id, and dispatches either GE_CAPSULE_OPEN with the received items or GE_MANAGER_ERROR. The two
 * hero lists let callers mark each received card as already owned or newly seen.
 */
using UnityEngine;
using System.Collections.Generic;
using CapsuleNP.Open;

public enum CapsulePrimaryType
{
    card=0x1,
    item=0x2,
    mix=0x3,
    large=0x4,
    single=0x5,
}
public class CapsuleItem
{
    /// <summary>
    /// Timestamp of the last free open, set from the server's current time in ReqOpenCallback; both
    /// timers below measure from it.
    /// </summary>
    public uint ts;
    public int free_times;
    public int id;

    public CapsulePriceConfig config
    {
        // Looked up through the Dictionary indexer, so an id absent from the config throws
        // KeyNotFoundException.
        get { return ConfigMgr.Instance.CapsulePrice.configs[this.id]; }
    }
    //stand for the left refresh times per day
    public int leftTimes
    {
        get
        {
            System.DateTime xNow = RoleManager.msInst.NowRealDateTime;
            System.DateTime xLast = RoleManager.msInst.getTimeFromUint(ts);
            // Only the day number is compared. When it differs, this getter writes free_times back
            // to 0 and returns the full refresh_times; otherwise refresh_times 5 with free_times 2
            // gives 3.
            if (xNow.Day != xLast.Day) 
            {
                free_times = 0;
                return config.refresh_times;
            }
            return config.refresh_times - free_times;
        }
    }
    public int Id
    {
        get { return config.id; }
    }
    public CapsulePrimaryType PrimaryType
    {
        get { return (CapsulePrimaryType)config.type; }
    }
    public int Times
    {
        get { return config.times; }
    }
    public int Price
    {
        get { return config.price; }
    }
    public string PriceDesc
    {
        get { return Price + Utility.getDescFromDef(200027); }
    }
    /// <summary>
    /// Seconds until the next free open: refresh_dis minus the seconds since ts. For refresh_dis
    /// 600 and 650 seconds elapsed this gives -50, and RequestOpen treats any negative value as
    /// ready.
    /// </summary>
    public int leftTime
    {
        get
        {
            System.DateTime xNow = RoleManager.msInst.NowRealDateTime;
            System.DateTime xLast = RoleManager.msInst.getTimeFromUint(ts);
            System.TimeSpan xTs = xNow - xLast;
            return config.refresh_dis - (int)xTs.TotalSeconds;
        }
    }
}
public class CapsuleLibrary
{
    private List<CapsuleItem> mCapsuleItems = new List<CapsuleItem>();
    public CapsuleLibrary()
    {

    }
    public void AddItem(CapsuleItem item)
    {
        mCapsuleItems.Add(item);
    }
    public void ClearAll()
    {
        mCapsuleItems.Clear();
    }
    /// <summary>
    /// Linear search that returns the first item whose Id matches, or null when none does.
    /// </summary>
    public CapsuleItem QueryCapsule(int id)
    {
        System.Predicate<CapsuleItem> pred = delegate(CapsuleItem obj) {
            return obj.Id == id;
        };
        return mCapsuleItems.Find(pred);
    }
}
public class CapsuleManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it stays null until this component has woken.
    /// </summary>
    public static CapsuleManager msInst=null;
    private uint mId;
    private bool isFree = false;

    private CapsulePrimaryType mPrimaryType = CapsulePrimaryType.mix;//default mix
    private int mCapsuleTimes = 10;
    private CapsuleLibrary mCapsuleLibray = new CapsuleLibrary();

    private CapsuleLibrary mCapsuleLib = new CapsuleLibrary();

    /// <summary>
    /// Both lists start from the card ids owned when RequestOpen runs; each hasHeroAndSetHero
    /// variant adds the ids it has not seen to its own list, so the two checks run independently on
    /// the same draw.
    /// </summary>
    private List<uint> heroList = new List<uint>();
    private List<uint> heroList1 = new List<uint>();
    void Awake()
    {
        msInst = this;
        RegisterResendRule();
    }
    void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("storage.opencapsule");
    }
    public CapsulePrimaryType PrimaryType 
    {
        get { return mPrimaryType; }
        set { mPrimaryType = value; }
    }
    public int CapsuleTimes
    {
        get { return mCapsuleTimes; }
        set { mCapsuleTimes = value; }
    }
    public CapsuleLibrary CapsuleLib
    {
        get { return mCapsuleLib; }
    }

    public CapsuleItem GetCapsuleItem()
    {
        return mCapsuleLib.QueryCapsule((int)mId);
    }
    public CapsuleItem GetCapsuleItem(int capsuleId)
    {
        return mCapsuleLib.QueryCapsule(capsuleId);
    }
    public void Init(StorageNP.Get.CapsuleItemData[] items)
    {
        // Server entries are added first, then each configured id without a server entry gets a
        // new item with ts and free_times both 0; for config ids 1 to 4 and server data for 2, the
        // order is 2, 1, 3, 4.
        mCapsuleLib.ClearAll();
        if (items != null && items.Length > 0)
        {
            foreach (StorageNP.Get.CapsuleItemData temp in items)
            {
                CapsuleItem item = new CapsuleItem();
                item.free_times = temp.free_times;
                item.id = temp.id;
                item.ts = temp.ts;
                mCapsuleLib.AddItem(item);
            }
        }
        Dictionary<int, CapsulePriceConfig>.ValueCollection values = ConfigMgr.Instance.CapsulePrice.configs.Values;
        foreach (CapsulePriceConfig temp in values)
        {
            CapsuleItem item = mCapsuleLib.QueryCapsule(temp.id);
            if (item == null) 
            {
                item = new CapsuleItem();
                item.id = temp.id;
                if (item.id == 1 || item.id == 3) 
                {
                    item.free_times = 0;
                }
                mCapsuleLib.AddItem(item);
            }
        }
    }
    /// <summary>
    /// Pool 1 is free whenever its timer has run out, while other pools also need a daily count
    /// left. mId and isFree are kept for the callback, so they must still describe this request
    /// when the response arrives.
    /// </summary>
    public void RequestOpen(uint id)
    {
        ClearHeroList();
        mId = id;
        CapsuleItem item = GetCapsuleItem();
        isFree = false;
        if(item.id == 1)//first free draw card
        {
            if (item.leftTime < 0)
            {
                isFree = true;
            }
        }else
        {
            // leftTimes is evaluated first and may reset free_times when the day has changed.
            if (item.leftTimes > 0 && item.leftTime < 0)
            {
                isFree = true;
            }
        }
        // ReqOpenCallback removes this listener as its first step, so each request registers it
        // again.
        Network.msInst.AddMsgListener("storage.opencapsule", typeof(Response), ReqOpenCallback, this);
        Request request = new Request(id);
        Network.msInst.SendMsg(request);
    }
    public void ClearHeroList()
    {
        heroList.Clear();
        heroList1.Clear();
        foreach (BagItem bagItem in BagManager.msInst.CardLibrary.BagItems)
        {
            if (bagItem.num > 0)
            {
                heroList.Add(bagItem.id);
                heroList1.Add(bagItem.id);
            }
        }
    }
    /// <summary>
    /// Returns true if heroId is already listed; otherwise it records the id and returns false, so
    /// the first copy of a new card reads as new and any later copy in the same draw reads as
    /// owned.
    /// </summary>
    public bool hasHeroAndSetHero(uint heroId)
    {
        foreach (uint id in heroList)
        {
            if (id == heroId)
            {
                return true;
            }
        }
        heroList.Add(heroId);
        return false;
    }
    public bool hasHeroAndSetHero1(uint heroId)
    {
        foreach (uint id in heroList1)
        {
            if (id == heroId)
            {
                return true;
            }
        }
        heroList1.Add(heroId);
        return false;
    }
    void ReqOpenCallback(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "storage.opencapsule");
        Response response = (Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                List<BagItem> items = new List<BagItem>();
                foreach (Item i in response.data.items)
                {
                    // Each received item becomes a BagItem built from its id and count, with the
                    // other constructor arguments fixed.
                    BagItem item = new BagItem(i.id, 0, 1, i.num, 0);
                    items.Add(item);
                }
                CapsuleItem poolItem = GetCapsuleItem();
                // A free open restarts the pool's timer from the current server time and
                // increments free_times. For missions, free opens count only for pools 2 and 4,
                // and paid opens count for pools 1 to 4, grouped as ingot capsules (1, 2) or money
                // capsules (3, 4).
                if (isFree == true) 
                {
                    poolItem.ts = RoleManager.msInst.current_time;
                    poolItem.free_times++;

                    //mission
                    if (poolItem.Id == 2)
                    {
                        MissionManager.msInst.UpdateMissionNum(EMissionCondition.IngotCapsule, 1, 6000002);
                    }
                    if (poolItem.Id == 4)
                    {
                        MissionManager.msInst.UpdateMissionNum(EMissionCondition.MoneyCapsule, 1, 6000001);
                    }
                }
                else
                {
                    //mission
                    if (poolItem.Id == 1 || poolItem.Id == 2)
                    {
                        MissionManager.msInst.UpdateMissionNum(EMissionCondition.IngotCapsule, 1, 6000002);
                    }
                    if (poolItem.Id == 3 || poolItem.Id == 4)
                    {
                        MissionManager.msInst.UpdateMissionNum(EMissionCondition.MoneyCapsule, 1, 6000001);
                    }
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_CAPSULE_OPEN, items);
            }
            else
            {
                // A nonzero errno is forwarded as a ManagerError event instead of dispatching any
                // items.
                ManagerError errObj = new ManagerError();
                errObj.ErrorCode = response.errno;
                errObj.ProtocolApi = "storage.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errObj);
            }
        }
    }
}
