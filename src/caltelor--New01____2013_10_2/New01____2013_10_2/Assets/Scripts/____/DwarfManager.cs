/*
 * Holds the client-side state of the dwarf floor mode and handles its server requests. Each
 * Request method shows the loading state, registers a callback for its API and sends the request.
 * Each callback hides loading and unregisters itself. It then either applies the reply to the
 * cached floor data and the buff, box and shop lists, or raises GE_MANAGER_ERROR with the errno.
 * The flags updateGetInfo and updateShopInfo mark cached data as stale, so UpdateGetInfo and
 * UpdateShopTime either replay the cache as an event or fetch it again. Battle statistics arrive
 * through OnBattleOver and are kept until the finbattle reply turns them into a battle result
 * event.
 */
using System.Collections.Generic;
using UnityEngine;

public class DwarfManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other classes reach the manager through it, so it can be used only after
    /// this component has awoken.
    /// </summary>
    public static DwarfManager msInst;
    /// <summary>
    /// Upper bound for the key count; RequestOpen_Callback clamps to it.
    /// </summary>
    public const int MaxKey = 3;
    /// <summary>
    /// Floor is 1-based and IsLastFloor compares against this value.
    /// </summary>
    public const int MaxFloor = 20;
    /// <summary>
    /// Starts true so the first UpdateGetInfo call fetches from the server. It is set again when
    /// the floor changes locally, by ClearAll and by the timer set up in Start.
    /// </summary>
    private bool updateGetInfo = true;
    /// <summary>
    /// Starts true so the first UpdateShopTime call fetches; ClearAll and the shop timer set it
    /// again.
    /// </summary>
    private bool updateShopInfo = true;
    /// <summary>
    /// Latest dwarf.get data. Key, Time, Floor and the floor states read it, and the jump and open
    /// replies change its key count in place.
    /// </summary>
    private DwarfNP.Get.ResponseData resp;
    /// <summary>
    /// Buffs collected on this run. dwarf.get rebuilds the list and opened buff cells add to it;
    /// its contents are then pushed to BuffAddAttriManager.
    /// </summary>
    private List<DwarfNP.Get.Buffs> buffList = new List<DwarfNP.Get.Buffs>();
    /// <summary>
    /// Cards of the current floor in random order; they are refilled only when that floor is not a
    /// box floor.
    /// </summary>
    private List<DwarfNP.Get.Cards> randomCardList = new List<DwarfNP.Get.Cards>();
    /// <summary>
    /// Rewards from the last floor box. While this list is non-empty, UpdateGetInfo replays cached
    /// data instead of sending a request.
    /// </summary>
    private List<DwarfNP.GetFloorBox.Items> boxItemList = new List<DwarfNP.GetFloorBox.Items>();
    /// <summary>
    /// Id of the entry being exchanged, kept so the exchange callback can find and mark it.
    /// </summary>
    private int shopID;
    private DwarfNP.Getshop.List[] shopList;
    /// <summary>
    /// 0-based index of the cell in the last open request; the server receives this index plus one.
    /// </summary>
    private int openIndex;
    /// <summary>
    /// Set after a won battle, so the next UpdateGetInfo raises GE_Dwarf_FinBattle once instead of
    /// fetching.
    /// </summary>
    private bool finBattle;
    /// <summary>
    /// Set by the timer refresh and cleared by a successful dwarf.get. While it is set, a won
    /// battle does not mark the floor as ended.
    /// </summary>
    private bool resetGetInfo;
    /// <summary>
    /// Statistics stored by OnBattleOver; RequestFinbattle_Callback reads them and then sets this
    /// to null.
    /// </summary>
    private PvpBattleStatisticsData pvpBattleStatisticsData;
    private DwarfHeroLibrary dwarfHeroLibrary = new DwarfHeroLibrary();

    #region Property
    public int OpenIndex { get { return openIndex; } }
    /// <summary>
    /// Key, Time and Floor report 0 until dwarf.get data has arrived.
    /// </summary>
    public int Key { get { return resp == null ? 0 : resp.key; } }
    public int Time { get { return resp == null ? 0 : resp.times; } }
    public int Floor { get { return resp == null ? 0 : resp.floor; } }
    public bool IsLastFloor { get { return Floor == MaxFloor; } }
    public DwarfNP.Get.Rivals Rivals { get { return dwarfHeroLibrary == null ? null : dwarfHeroLibrary.CurUseRivals; } }
    public DwarfNP.Getshop.List[] GetShopList()
    {
        return shopList;
    }
    public List<DwarfNP.Get.Cards> RandomCardList { get { return randomCardList; } }
    public List<DwarfNP.GetFloorBox.Items> BoxItemList { get { return boxItemList; } }
    public bool IsExistBoxItem { get { return boxItemList != null && boxItemList.Count > 0; } }
    public bool IsCanReset
    {
        get
        {
            // True when the player is past floor 1, or is on floor 1 and its state is no longer 0;
            // false without floor data. For example, floor 1 with floors[0].state 0 gives false.
            return resp != null && resp.floors != null ? resp.floor > 1 || resp.floors[0].state != 0 : false;
        }
    }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        // The singleton is set before the battle-over listener is added, so the callbacks run
        // against this instance.
        msInst = this;
        Events.msInst.AddEventListener(enumGameEvent.GE_BattleOver, OnBattleOver);
        // Registers nine dwarf API names with the request queue through AddResendApi.
        Network.msInst.ReqQueue.AddResendApi("dwarf.open");
        Network.msInst.ReqQueue.AddResendApi("dwarf.getfloorbox");
        Network.msInst.ReqQueue.AddResendApi("dwarf.jump");
        Network.msInst.ReqQueue.AddResendApi("dwarf.start");
        Network.msInst.ReqQueue.AddResendApi("dwarf.reset");
        Network.msInst.ReqQueue.AddResendApi("dwarf.get");
        Network.msInst.ReqQueue.AddResendApi("dwarf.getshop");
        Network.msInst.ReqQueue.AddResendApi("dwarf.exchange");
        Network.msInst.ReqQueue.AddResendApi("dwarf.finbattle");
    }

    void Start()
    {
        // Both timer callbacks mark cached data as stale. UpdateGet only sets flags and notifies
        // listeners, while UpdateShop also fetches the shop at once.
        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 1, UpdateGet);
        TimerUtility.msInst.AddTimer(-1, -1, 22, 0, 1, UpdateShop);
    }

    /// <summary>
    /// Drops pending box rewards and marks the get data as stale. The event still carries the old
    /// resp, so listeners see cached values until they ask for fresh data.
    /// </summary>
    void UpdateGet()
    {
        finBattle = false;
        resetGetInfo = true;
        updateGetInfo = true;
        ClearBoxItemList();
        Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_UpdateGet, resp);
    }

    void UpdateShop()
    {
        updateShopInfo = true;
        RequestGetshop();
    }

    /// <summary>
    /// Marks both caches as stale and drops box rewards without sending any request; the next
    /// UpdateGetInfo or UpdateShopTime call fetches.
    /// </summary>
    public void ClearAll()
    {
        updateGetInfo = true;
        updateShopInfo = true;
        ClearBoxItemList();
    }

    public void ClearBoxItemList()
    {
        if (boxItemList == null)
        {
            Debug.LogError("boxItemList value null");
            return;
        }
        boxItemList.Clear();
    }

    /// <summary>
    /// When the cache is fresh, the cached data is replayed as GE_Dwarf_Get. When it is stale but
    /// box rewards are pending, they are replayed the same way so they can be shown. When it is
    /// stale after a won battle, GE_Dwarf_FinBattle is raised once. In every other case a new
    /// dwarf.get is sent.
    /// </summary>
    public void UpdateGetInfo()
    {
        if (updateGetInfo)
        {
            if (IsExistBoxItem)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Get, resp);
            }
            else
            {
                if (finBattle)
                {
                    // The flag is cleared first, so the next call, with updateGetInfo still true,
                    // goes on to RequestGet.
                    finBattle = false;
                    Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_FinBattle, resp);
                }
                else
                    RequestGet();
            }
        }
        else
            Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Get, resp);
    }

    /// <summary>
    /// Replays GE_Dwarf_Getshop from the cached list unless the list is stale, in which case it
    /// fetches; DwarfShopUI waits for the event from either path.
    /// </summary>
    public void UpdateShopTime()
    {
        if (updateShopInfo)
            RequestGetshop();
        else
            Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Getshop);
    }

    /// <summary>
    /// _floor indexes floors directly, with 0 as the first floor, whereas SetFloorState uses Floor
    /// - 1. Missing data or an index past the end gives NotStart.
    /// </summary>
    public EDwarfFloorState GetFloorState(int _floor)
    {
        if (resp == null || resp.floors == null || _floor >= resp.floors.Length)
            return EDwarfFloorState.NotStart;
        return (EDwarfFloorState)resp.floors[_floor].state;
    }

    public DwarfNP.Get.Heros GetHero(int _heroID)
    {
        if (dwarfHeroLibrary == null)
        {
            Debug.LogError("dwarfCardLibrary value null");
            return null;
        }
        return dwarfHeroLibrary.GetHero(_heroID);
    }
    #endregion

    #region Private Method
    /// <summary>
    /// Always writes the current floor at index Floor - 1; for example, Floor 3 updates floors[2].
    /// </summary>
    public void SetFloorState(EDwarfFloorState _state)
    {
        if (resp == null || resp.floors == null)
        {
            Debug.LogError("resp or resp.floors value null");
            return;
        }
        resp.floors[Floor - 1].state = (int)_state;
    }

    /// <summary>
    /// Clears all buff attributes first and then adds back each buff with its stack count, so
    /// repeated calls rebuild the attributes rather than adding to them.
    /// </summary>
    public void UpdateBuffAttri()
    {
        if (buffList == null)
        {
            Debug.LogError("buffList value null");
            return;
        }
        BuffAddAttriManager.msInst.RemoveAll();
        for (int i = 0; i < buffList.Count; i++)
            BuffAddAttriManager.msInst.SetDwarfBuffAttri(buffList[i].id, buffList[i].num);
    }
    #endregion

    #region Request
    /// <summary>
    /// Starts the current floor; on success that floor is marked Accepted.
    /// </summary>
    public void RequestStart()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.start", typeof(DwarfNP.Start.Response), RequestStart_Callback, this);
        DwarfNP.Start.Request req = new DwarfNP.Start.Request(Floor);
        Network.msInst.SendMsg(req);
    }

    /// <summary>
    /// Every callback follows this order. It hides loading and unregisters first, so a null reply
    /// still releases both. It applies the data only when errno is 0, and otherwise forwards the
    /// errno and API name as GE_MANAGER_ERROR.
    /// </summary>
    void RequestStart_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.start");
        var resp = (DwarfNP.Start.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                SetFloorState(EDwarfFloorState.Accepted);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Start, null);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.start";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestGet()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.get", typeof(DwarfNP.Get.Response), RequestGet_Callback, this);
        DwarfNP.Get.Request req = new DwarfNP.Get.Request();
        Network.msInst.SendMsg(req);
    }

    void RequestGet_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.get");
        // The local resp holds the whole reply and hides the field of the same name, which is
        // reached through this.resp.
        var resp = (DwarfNP.Get.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                // The cached data is replaced before the rest of this method reads it through
                // Floor.
                this.resp = resp.data;
                if (updateGetInfo)
                    updateGetInfo = false;
                if (resetGetInfo)
                    resetGetInfo = false;

                if (dwarfHeroLibrary == null)
                {
                    Debug.LogError("dwarfCardLibrary value null");
                    return;
                }
                dwarfHeroLibrary.SetHeroList(this.resp.heros);
                dwarfHeroLibrary.SetRivalsList(this.resp.rivals);
                // Map entries hold 1-based card indices, and an idx of 0 or less is skipped. The
                // first mapped card with a battle id chooses the rivals. For example, map[i].idx 3
                // with cards[2].battle 7 calls SetUseRivals(7).
                if (this.resp.floors != null && this.resp.floors[Floor - 1].map != null)
                {
                    for (int i = 0; i < this.resp.floors[Floor - 1].map.Length; i++)
                    {
                        int cardIndex = this.resp.floors[Floor - 1].map[i].idx - 1;
                        if (cardIndex >= 0 && this.resp.floors[Floor - 1].cards[cardIndex].battle > 0)
                        {
                            dwarfHeroLibrary.SetUseRivals(this.resp.floors[Floor - 1].cards[cardIndex].battle);
                            break;
                        }
                    }
                }

                // Advances the dwarf mission by one step only when the count of cleared floors,
                // Floor - 1, is above the stored count. For example, Floor 5 with a count of 3
                // raises it to 4, and a later get on the same floor leaves it at 4.
                if (Floor - 1 > MissionManager.msInst.GetMissionNum(EMissionCondition.Dwarf))
                    MissionManager.msInst.UpdateMissionNum(EMissionCondition.Dwarf, 1);

                if (buffList == null)
                {
                    Debug.LogError("buffList value null");
                    return;
                }
                // The buff list is rebuilt from the server copy rather than merged with it.
                buffList.Clear();
                if (this.resp != null && this.resp.buffs != null)
                {
                    for (int i = 0; i < this.resp.buffs.Length; i++)
                    {
                        buffList.Add(this.resp.buffs[i]);
                    }
                }

                // A non-box floor gets a random order of its cards. Indices are drawn from 0 up to
                // cardsLen - 1 and kept only when new, until each index appears once. For example,
                // with 3 cards the draws 2, 2, 0, 1 give the order 2, 0, 1. On a box floor,
                // randomCardList keeps its previous contents.
                if (this.resp.floors[this.resp.floor - 1].isbox == 0)
                {
                    randomCardList.Clear();
                    int cardsLen = this.resp.floors[this.resp.floor - 1].cards.Length;
                    List<int> numbers = new List<int>();
                    while (numbers.Count < cardsLen)
                    {
                        int randNumber = Random.Range(0, cardsLen);
                        if (!numbers.Contains(randNumber))
                            numbers.Add(randNumber);
                    }
                    for (int i = 0; i < numbers.Count; i++)
                    {
                        randomCardList.Add(this.resp.floors[this.resp.floor - 1].cards[numbers[i]]);
                    }
                }

                // Fresh data clears pending box rewards, so UpdateGetInfo will fetch the next time
                // the data is stale.
                boxItemList.Clear();

                // Buff attributes are reapplied from the rebuilt list before listeners hear of the
                // new data.
                UpdateBuffAttri();

                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Get, resp.data);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestGetshop()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.getshop", typeof(DwarfNP.Getshop.Response), RequestGetshop_Callback, this);
        DwarfNP.Getshop.Request req = new DwarfNP.Getshop.Request();
        Network.msInst.SendMsg(req);
    }

    void RequestGetshop_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.getshop");
        var resp = (DwarfNP.Getshop.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                if (updateShopInfo)
                    updateShopInfo = false;
                // The server's array is kept as it is; shop cells and the exchange callback work
                // on these same entries.
                shopList = resp.data.list;
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Getshop);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.getshop";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestExchange(int _id)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.exchange", typeof(DwarfNP.Exchange.Response), RequestExchange_Callback, this);
        // shopID is set before sending because the callback finds the entry by this id.
        shopID = _id;
        DwarfNP.Exchange.Request req = new DwarfNP.Exchange.Request(_id);
        Network.msInst.SendMsg(req);
    }

    void RequestExchange_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.exchange");
        var resp = (DwarfNP.Exchange.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                // Marks the matching entry so shop cells refuse it. It then shows the item's
                // configured name followed by x and the count, for example a count of 5 appends
                // x5, formatted into message 300138.
                for (int i = 0; i < shopList.Length; i++)
                {
                    if (shopList[i].id == shopID)
                    {
                        shopList[i].exchanged = 1;
                        string itemName = ConfigMgr.Instance.ItemItem.configs[shopList[i].item].name;
                        Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300138, itemName + "x" + shopList[i].num));
                        break;
                    }
                }
                // DwarfShopUI listens for this event to refresh the list and the dwarf count.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Exchange, shopID);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.exchange";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestJump()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.jump", typeof(DwarfNP.Jump.Response), RequestJump_Callback, this);
        DwarfNP.Jump.Request req = new DwarfNP.Jump.Request(Floor);
        Network.msInst.SendMsg(req);
    }

    void RequestJump_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.jump");
        var resp = (DwarfNP.Jump.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                // A jump spends one key, and the count never drops below 0. The floor is then
                // marked End and the cache stale, so the next UpdateGetInfo fetches again.
                this.resp.key--;
                if (this.resp.key <= 0)
                    this.resp.key = 0;

                updateGetInfo = true;
                SetFloorState(EDwarfFloorState.End);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Jump, resp.data);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.jump";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestReset()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.reset", typeof(DwarfNP.Reset.Response), RequestReset_Callback, this);
        DwarfNP.Reset.Request req = new DwarfNP.Reset.Request();
        Network.msInst.SendMsg(req);
    }

    void RequestReset_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.reset");
        var resp = (DwarfNP.Reset.Response)msg;
        if (resp != null)
        {
            // Only notifies listeners; cached data and flags are left unchanged here.
            if (resp.errno == 0)
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_UpdateGet);
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.reset";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestGetFloorBox()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.getfloorbox", typeof(DwarfNP.GetFloorBox.Response), RequestGetFloorBox_Callback, this);
        DwarfNP.GetFloorBox.Request req = new DwarfNP.GetFloorBox.Request(Floor);
        Network.msInst.SendMsg(req);
    }

    void RequestGetFloorBox_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.getfloorbox");
        var resp = (DwarfNP.GetFloorBox.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                // The floor state is written into the cached data, so the reward is ignored if no
                // dwarf.get data exists yet.
                if (this.resp == null || this.resp.floors == null)
                {
                    Debug.LogError("resp or resp.floors value null");
                    return;
                }
                // Claiming the box ends the floor. When Floor has reached MaxFloor, this also
                // counts the DwarfEnd novice mission.
                updateGetInfo = true;
                SetFloorState(EDwarfFloorState.End);
                if (Floor >= MaxFloor)
                    MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.DwarfEnd, 1);
                // The box list is replaced by the reward items. While the list is non-empty,
                // UpdateGetInfo replays cached data instead of fetching.
                boxItemList.Clear();
                for (int i = 0; i < resp.data.items.Length; i++)
                    boxItemList.Add(resp.data.items[i]);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_GetFloorBox, resp.data);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.getfloorbox";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestOpen(int _index)
    {
        // openIndex keeps the 0-based index for the callback, while the server receives it
        // 1-based; for example, index 2 is sent as 3.
        openIndex = _index;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.open", typeof(DwarfNP.Open.Response), RequestOpen_Callback, this);
        DwarfNP.Open.Request req = new DwarfNP.Open.Request(Floor, _index + 1);
        Network.msInst.SendMsg(req);
    }

    void RequestOpen_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.open");
        var resp = (DwarfNP.Open.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                if (dwarfHeroLibrary == null)
                {
                    Debug.LogError("dwarfCardLibrary value null");
                    return;
                }
                // The reward type is checked in the order battle, buff (e), key, and only the
                // first positive one is applied. A battle marks the floor Battle and picks those
                // rivals.
                if (resp.data.battle > 0)
                {
                    SetFloorState(EDwarfFloorState.Battle);
                    dwarfHeroLibrary.SetUseRivals(resp.data.battle);
                }
                else if (resp.data.e > 0)
                {
                    if (buffList == null)
                    {
                        Debug.LogError("buffList value null");
                        return;
                    }

                    // A buff already held gains one stack, and a new id is added with num 1.
                    // UpdateBuffAttri then rebuilds all attributes from the list.
                    bool isAdd = true;
                    for (int i = 0; i < buffList.Count; i++)
                    {
                        if (buffList[i].id == resp.data.e)
                        {
                            isAdd = false;
                            buffList[i].num++;
                            break;
                        }
                    }

                    if (isAdd)
                    {
                        DwarfNP.Get.Buffs temp = new DwarfNP.Get.Buffs();
                        temp.id = resp.data.e;
                        temp.num = 1;
                        buffList.Add(temp);
                    }
                    UpdateBuffAttri();
                }
                else if (resp.data.key > 0)
                {
                    // Keys are capped at MaxKey; for example, 2 keys held plus 2 found gives 3.
                    this.resp.key += resp.data.key;
                    if (this.resp.key >= MaxKey)
                        this.resp.key = MaxKey;
                }

                // Finds which floor card was revealed by matching the reward. A box reward matches
                // on box id and num; otherwise the match is on the buff id or the key count. The
                // first match stores its 1-based index in chosenMap.idx and sets opened to 1, the
                // same idx form that RequestGet_Callback reads.
                if (this.resp != null && this.resp.floors != null)
                {
                    var chosenMap = this.resp.floors[Floor - 1].map[OpenIndex];
                    var cardsArr = this.resp.floors[Floor - 1].cards;
                    for (int i = 0; i < cardsArr.Length; i++)
                    {
                        if (resp.data.box != null)
                        {
                            if (cardsArr[i].box != null && cardsArr[i].box.id == resp.data.box.id && cardsArr[i].box.num == resp.data.box.num)
                            {
                                chosenMap.idx = i + 1;
                                chosenMap.opened = 1;
                                break;
                            }
                        }
                        else if ((resp.data.e > 0 && cardsArr[i].e == resp.data.e) || (resp.data.key > 0 && cardsArr[i].key == resp.data.key))
                        {
                            chosenMap.idx = i + 1;
                            chosenMap.opened = 1;
                            break;
                        }
                    }
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_Dwarf_Open, resp.data);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.open";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestStarbattle()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.startbattle", typeof(DwarfNP.Starbattle.Response), RequestStarbattle_Callback, this);
        DwarfNP.Starbattle.Request req = new DwarfNP.Starbattle.Request();
        Network.msInst.SendMsg(req);
    }

    void RequestStarbattle_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.startbattle");
        var resp = (DwarfNP.Starbattle.Response)msg;
        if (resp != null)
        {
            // On success the battle data is only passed to PvpManager, and no dwarf event is
            // raised.
            if (resp.errno == 0)
                PvpManager.msInst.SetCurrentPvpBattleData(resp.data);
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.startbattle";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }

    public void RequestFinbattle(int _id, DwarfNP.Finbattle.Result _result)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("dwarf.finbattle", typeof(DwarfNP.Finbattle.Response), RequestFinbattle_Callback, this);
        // The result carries the win flag and the hero and rival lists that OnBattleOver prepared
        // in the hero library.
        DwarfNP.Finbattle.Request req = new DwarfNP.Finbattle.Request(_id, _result);
        Network.msInst.SendMsg(req);
    }

    void RequestFinbattle_Callback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "dwarf.finbattle");
        var resp = (DwarfNP.Finbattle.Response)msg;
        if (resp != null)
        {
            if (resp.errno == 0)
            {
                if (dwarfHeroLibrary == null)
                {
                    Debug.LogError("dwarfCardLibrary value null");
                    return;
                }
                // A win counts only if no timer refresh has happened since the last dwarf.get. It
                // then ends the floor and sets finBattle, so the next UpdateGetInfo raises
                // GE_Dwarf_FinBattle.
                if (pvpBattleStatisticsData.win == 1 && !resetGetInfo)
                {
                    finBattle = true;
                    updateGetInfo = true;
                    SetFloorState(EDwarfFloorState.End);
                }
                // Builds one result row for each of the player's heroes in the battle. Hp, mana
                // and the dead flag come from the hero library, and level and star from the bag
                // card. maxHp is the battle's initial hp rounded to an integer, for example 1234.6
                // becomes 1235.
                HeroResultInfo[] heroResultInfos = new HeroResultInfo[pvpBattleStatisticsData.selfs.Length];
                for (int i = 0; i < pvpBattleStatisticsData.selfs.Length; i++)
                {
                    HeroResultInfo item = new HeroResultInfo();
                    var hero = GetHero(pvpBattleStatisticsData.selfs[i].id);
                    item.id = hero.id;
                    item.hp = hero.hp;
                    item.mana = hero.mana;
                    item.dead = hero.dead == 1;
                    var heroCard = (BagCardItem)BagManager.msInst.GetItemById((uint)hero.id);
                    item.maxHp = Mathf.RoundToInt(pvpBattleStatisticsData.selfs[i].inithp);
                    item.level = heroCard.level;
                    item.star = heroCard.star;
                    heroResultInfos[i] = item;
                }
                HeroBattleResponseData heroBattleResponseData = new HeroBattleResponseData();
                heroBattleResponseData.star = resp.data.star;
                heroBattleResponseData.iswin = pvpBattleStatisticsData.win;
                heroBattleResponseData.heroResultInfoList = heroResultInfos;

                BattleResultData battleResultData = new BattleResultData();
                battleResultData.resultType = EBattleResultType.Dwarf;
                battleResultData.battleResposeData = heroBattleResponseData;

                // The statistics are used up here; the next battle's OnBattleOver must store new
                // ones before another finbattle reply can be handled.
                pvpBattleStatisticsData = null;

                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, battleResultData);
            }
            else
            {
                ManagerError err = new ManagerError();
                err.ErrorCode = resp.errno;
                err.ProtocolApi = "dwarf.finbattle";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
            }
        }
    }
    #endregion

    #region Event Call Back
    void OnBattleOver(object msg)
    {
        // Only battles ending in the PVP game state with pvptype 1 are reported. The statistics
        // are stored first because RequestFinbattle_Callback reads them later.
        if (State.msInst.GetGameState() == enumGameState.GS_PVP)
        {
            pvpBattleStatisticsData = (PvpBattleStatisticsData)msg;
            if (pvpBattleStatisticsData == null || pvpBattleStatisticsData.selfs.Length == 0)
            {
                Debug.LogError("pvpBattleStatisticsData value null");
                return;
            }
            if (dwarfHeroLibrary == null)
            {
                Debug.LogError("dwarfCardLibrary value null");
                return;
            }
            if (pvpBattleStatisticsData.pvptype == 1)
            {
                DwarfNP.Finbattle.Result result = new DwarfNP.Finbattle.Result();
                // When otype is not 1, both the rival team and the player's heroes are recorded.
                // Otherwise only the indices of the player's heroes are recorded. The library's
                // current lists are then sent together with the win flag.
                bool isBattleRole = pvpBattleStatisticsData.otype != 1;
                if (isBattleRole)
                {
                    dwarfHeroLibrary.SetRivalsTeamList(pvpBattleStatisticsData.oppos);
                    dwarfHeroLibrary.SetBattleHeroList(pvpBattleStatisticsData.selfs);
                }
                else
                {
                    dwarfHeroLibrary.SetBattleHeroIndexList(pvpBattleStatisticsData.selfs);
                }
                result.win = pvpBattleStatisticsData.win;
                result.heros = dwarfHeroLibrary.BattleHeroList;
                result.rival = dwarfHeroLibrary.RivalsTeamList;
                RequestFinbattle(pvpBattleStatisticsData.battleId, result);
            }
        }
    }
    #endregion
}
