/*
 * Holds the client's arena data and exchanges it with the server: the rival list, battle history,
 * top ranking, lucky-rank draw and arena shop. Each public Request method shows the loading
 * indicator, registers a listener for its API name and sends a request. The matching callback
 * hides the indicator, removes that listener and, when errno is 0, refills one of the six
 * libraries and dispatches a game event so the UI can redraw from the library getters. A non-zero
 * errno dispatches GE_MANAGER_ERROR with the code and API name instead. Other classes reach the
 * single instance through msInst, which Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ArenaManager:MonoBehaviour
{
    private ulong mDardUID = 0;
    /// <summary>
    /// Copied from the latest successful pvp.getrival reply; it stays 0 until one arrives.
    /// </summary>
    public int rankmax;
    public ulong DardUID
    {
        get { return mDardUID;}
        set { mDardUID = value; }
    }
    /// <summary>
    /// Assigned in Awake, so it is null until this component has awoken.
    /// </summary>
    public static ArenaManager msInst = null;
    /// <summary>
    /// Remembers the item from the latest RequestArena_ShopBuy so the reply can mark it bought. A
    /// second buy sent before the first reply moves this reference to the newer item.
    /// </summary>
    private ArenaShopItem mShopItem;
    private ArenaRandomLibrary mArenaRandom_ItemLibrary = new ArenaRandomLibrary();
    private ArenaShopLibrary mArenaShop_ItemLibrary = new ArenaShopLibrary();
    private ArenaRankLibrary mArenaRank_ItemLibrary = new ArenaRankLibrary();
    private ArenaLuckLibrary mArenaLuck_ItemLibrary = new ArenaLuckLibrary();
    /// <summary>
    /// Same type as the luck library, but filled from the users array of the same pvp.lucky reply,
    /// so its entries also carry names.
    /// </summary>
    private ArenaLuckLibrary mArenaLastLuck_ItemLibrary = new ArenaLuckLibrary();
    private ArenaLogLibrary mArenaLog_ItemLibrary = new ArenaLogLibrary();
    /// <summary>
    /// Network.msInst must already be set when this runs, because RegisterResendRule dereferences
    /// it.
    /// </summary>
    private void Awake()
    {
        msInst = this;
        RegisterResendRule();
    }

    /// <summary>
    /// Registers the five read requests with AddResendApi. The shop exchange is registered through
    /// AddIngoreAndGetBagApi instead and is not on the resend list.
    /// </summary>
    private void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("pvp.getrival");
        Network.msInst.ReqQueue.AddResendApi("pvp.gethistory");
        Network.msInst.ReqQueue.AddResendApi("pvp.top10");
        Network.msInst.ReqQueue.AddResendApi("pvp.lucky");
        Network.msInst.ReqQueue.AddResendApi("storage.getpvpshop");
        Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.pvpexchange");
    }
    /// <summary>
    /// Empties every library; rankmax, DardUID and mShopItem keep their values.
    /// </summary>
    public void ClearAll()
    {
        mArenaRandom_ItemLibrary.ClearAll();
        mArenaShop_ItemLibrary.ClearAll();
        mArenaRank_ItemLibrary.ClearAll();
        mArenaLuck_ItemLibrary.ClearAll();
        mArenaLastLuck_ItemLibrary.ClearAll();
        mArenaLog_ItemLibrary.ClearAll();
    }
    public ArenaRandomLibrary ArenaRandom_ItemLibray
    {
        get
        {
            return this.mArenaRandom_ItemLibrary;
        }
    }
    public ArenaShopLibrary ArenaShop_ItemLibray
    {
        get
        {
            return this.mArenaShop_ItemLibrary;
        }
    }
    public ArenaRankLibrary ArenaRank_ItemLibray
    {
        get
        {
            return this.mArenaRank_ItemLibrary;
        }
    }
    public ArenaLuckLibrary ArenaLuck_ItemLibray
    {
        get
        {
            return this.mArenaLuck_ItemLibrary;
        }
    }
    public ArenaLuckLibrary ArenaLastLuck_ItemLibray
    {
        get
        {
            return this.mArenaLastLuck_ItemLibrary;
        }
    }
    public ArenaLogLibrary ArenaLog_ItemLibray
    {
        get
        {
            return this.mArenaLog_ItemLibrary;
        }
    }
    public void RequestArena_Get()
    {
        Debug.LogWarning(">>>>>>>>>>>>>>RequestArena_Get" + System.DateTime.Now);

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        // The listener is keyed by API name and response type, and the callback removes it, so it
        // handles a single reply per request.
        Network.msInst.AddMsgListener("pvp.getrival", typeof(ArenaNP.Get.Response), RequestArena_GetCallback, this);
        ArenaNP.Get.Request getRequestCache = new ArenaNP.Get.Request();
        Network.msInst.SendMsg(getRequestCache);
    }

    private void RequestArena_GetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.getrival");
        ArenaNP.Get.Response ManagerNotice = (ArenaNP.Get.Response)msg;
        // A null reply stops here with the loading indicator already hidden and no event
        // dispatched.
        if (ManagerNotice != null)
        {
            if (ManagerNotice.errno == 0)
            {

                int getCount = 0;
                if (ManagerNotice.data.rivals != null)
                {
                    // Trims the library to as many entries as there are rivals, so that rows kept
                    // from an earlier reply are reused by index and then overwritten.
                    mArenaRandom_ItemLibrary.removeAfterIndex(ManagerNotice.data.rivals.Length);
                    getCount = ManagerNotice.data.rivals.Length;
                    for (int i = 0; i < ManagerNotice.data.rivals.Length; i++)
                    {
                        ArenaNP.Get.ResponseItemData temp = ManagerNotice.data.rivals[i];
                        ArenaRandomItem item = mArenaRandom_ItemLibrary.getItemAtIndexWillSetData(i);
                        item.id = temp.pic;
                        item.rank = temp.rank;
                        item.level = temp.level;
                        item.uid = temp.u_id;
                        item.name = temp.name;
                        item.comat = temp.force;
                        item.isSelf = false;
                    }
                }
                else
                {
                    // With no rivals the list is emptied, and getCount stays 0, so the player's
                    // own row lands at index 0.
                    mArenaRandom_ItemLibrary.removeAfterIndex(0);
                }
                rankmax = ManagerNotice.data.rankmax;
                // The player's own row is requested at index getCount, just after the rivals; with
                // 4 rivals it is index 4. This leaves rivals plus self before sorting.
                ArenaRandomItem item2 = mArenaRandom_ItemLibrary.getItemAtIndexWillSetData(getCount);
                if (item2 != null)
                {
                    item2.level = RoleManager.msInst.RoleInfo.level;
                    item2.uid = LoginManager.msInst.mUserId;
                    item2.name = RoleManager.msInst.RoleInfo.name;
                    item2.rank = ManagerNotice.data.myrank;

                    item2.id = RoleManager.msInst.RoleInfo.pic;
                    // The player's shown power is the sum of the Pvp_Defense team's card powers,
                    // each cast to int; cards of 1200 and 800 give 2000. An absent team gives 0.
                    List<BagCardItem> list = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Pvp_Defense);
                    item2.comat = 0;
                    if (list != null)
                    {
                        foreach (var card in list)
                        {
                            item2.comat += (int)card.power;
                        }
                    }
                    item2.isSelf = true;
                }

                // selfRank is stored before Sort runs.
                mArenaRandom_ItemLibrary.selfRank = ManagerNotice.data.myrank;
                mArenaRandom_ItemLibrary.Sort();
                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_GET, null);

            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = ManagerNotice.errno;
                error.ProtocolApi = "pvp.getrival";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Arena_Get失败");
            }
        }
    }


    public void RequestArena_LogGet()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pvp.gethistory", typeof(ArenaNP.LogGet.Response), RequestArena_LogGetCallback, this);
        ArenaNP.LogGet.Request getRequestCache = new ArenaNP.LogGet.Request();
        Network.msInst.SendMsg(getRequestCache);
    }

    private void RequestArena_LogGetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.gethistory");
        ArenaNP.LogGet.Response ManagerNotice = (ArenaNP.LogGet.Response)msg;
        if (ManagerNotice != null)
        {
            if (ManagerNotice.errno == 0)
            {
                if (ManagerNotice.data.history != null)
                {
                    // Trims the log to the history length. getItemAtIndexWillSetData then reuses
                    // entries 0..n-1 and appends any that are missing.
                    mArenaLog_ItemLibrary.removeAfterIndex(ManagerNotice.data.history.Length);
                    int ind = 0;
                    foreach (var temp in ManagerNotice.data.history)
                    {
                        ArenaLogItem item = mArenaLog_ItemLibrary.getItemAtIndexWillSetData(ind);
                        // win is true when the current user is the winner.
                        item.win = temp.winner == LoginManager.msInst.mUserId;
                        // attacked is true when someone else started the fight; ArenaLogItem
                        // combines it with win to derive isUp and isDown.
                        item.attacked = !(temp.attacker == LoginManager.msInst.mUserId);
                        item.cid = temp.rival.pic;
                        item.id = temp.battle_id;
                        item.name = temp.rival.name;
                        item.otherLevel = temp.rival.level;
                        // The rank after the battle is stored in myLevel.
                        item.myLevel = temp.new_rank;
                        item.logTime = temp.time;
                        ind++;
                    }
                }
                else
                {
                    mArenaLog_ItemLibrary.removeAfterIndex(0);
                }
                // Orders the history newest first by logTime.
                mArenaLog_ItemLibrary.Sort();
                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_LOG_GET, null);

            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = ManagerNotice.errno;
                error.ProtocolApi = "pvp.gethistory";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Arena_LogGet失败");
            }
        }
    }

    public void RequestArena_RankGet()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pvp.top10", typeof(ArenaNP.RankGet.Response), RequestArena_RankGetCallback, this);
        ArenaNP.RankGet.Request getRequestCache = new ArenaNP.RankGet.Request();
        Network.msInst.SendMsg(getRequestCache);
    }

    private void RequestArena_RankGetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.top10");
        ArenaNP.RankGet.Response ManagerNotice = (ArenaNP.RankGet.Response)msg;
        if (ManagerNotice != null)
        {
            if (ManagerNotice.errno == 0)
            {
                // Rank rows are refilled in the server's order and, unlike rivals and history, are
                // not sorted here.
                if (ManagerNotice.data.rank != null)
                {
                    mArenaRank_ItemLibrary.removeAfterIndex(ManagerNotice.data.rank.Length + 1);
                    int ind = 0;
                    foreach (var temp in ManagerNotice.data.rank)
                    {
                        ArenaRankItem item = mArenaRank_ItemLibrary.getItemAtIndexWillSetData(ind);
                        item.pic = temp.pic;
                        item.level = temp.level;
                        item.name = temp.name;
                        item.rank = temp.rank;
                        item.sociatyName = temp.sname;
                        item.comat = temp.force;
                        ind++;
                    }
                }
                else
                {
                    mArenaRank_ItemLibrary.removeAfterIndex(0);
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_RANK_GET, null);

            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = ManagerNotice.errno;
                error.ProtocolApi = "pvp.top10";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Arena_RankGet失败");
            }
        }
    }

    public void RequestArena_LuckGet()
    {
        // Sends nothing, and dispatches no event, until canGet allows it: on the first call, or
        // once the 22:00-based day has changed since the last reply.
        if (mArenaLuck_ItemLibrary.canGet)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
            Network.msInst.AddMsgListener("pvp.lucky", typeof(ArenaNP.LuckGet.Response), RequestArena_LuckGetCallback, this);
            ArenaNP.LuckGet.Request getRequestCache = new ArenaNP.LuckGet.Request();
            Network.msInst.SendMsg(getRequestCache);
        }
    }

    private void RequestArena_LuckGetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.lucky");
        ArenaNP.LuckGet.Response ManagerNotice = (ArenaNP.LuckGet.Response)msg;
        if (ManagerNotice != null)
        {
            if (ManagerNotice.errno == 0)
            {
                // Stamps the reply time before the data is checked, so even a reply with no num
                // array starts the wait again.
                mArenaLuck_ItemLibrary.dataReceived();
                if (ManagerNotice.data.num != null)
                {
                    mArenaLuck_ItemLibrary.removeAfterIndex(ManagerNotice.data.num.Length);
                    int ind = 0;
                    foreach (var temp in ManagerNotice.data.num)
                    {
                        ArenaLuckItem item = mArenaLuck_ItemLibrary.getItemAtIndexWillSetData(ind);
                        // Each num entry is a plain rank value. index is 1-based and selects the
                        // PvpLuck config row that ArenaLuckItem.item reads, so the third entry
                        // reads config 3.
                        item.rank = temp;
                        item.index = ind + 1;
                        ind++;
                    }
                }
                else
                {
                    mArenaLuck_ItemLibrary.removeAfterIndex(0);
                }

                // Only the main luck library's canGet gates the request, but both libraries are
                // stamped with the same reply time.
                mArenaLastLuck_ItemLibrary.dataReceived();
                if (ManagerNotice.data.users != null)
                {
                    mArenaLastLuck_ItemLibrary.removeAfterIndex(ManagerNotice.data.users.Length);
                    int ind = 0;
                    foreach (var temp in ManagerNotice.data.users)
                    {
                        ArenaLuckItem item = mArenaLastLuck_ItemLibrary.getItemAtIndexWillSetData(ind);
                        item.rank = temp.rank;
                        item.index = ind + 1;
                        item.name = temp.name;
                        ind++;
                    }
                }
                else
                {
                    mArenaLastLuck_ItemLibrary.removeAfterIndex(0);
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_LUCK_GET, null);

            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = ManagerNotice.errno;
                error.ProtocolApi = "pvp.lucky";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Arena_LuckGet失败");
            }
        }
    }

   

    public void RequestArena_ShopBuy(ArenaShopItem item)
    {
        mShopItem = item;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.pvpexchange", typeof(ArenaNP.ShopBuy.Response), RequestArena_ShopBuyCallback, this);
        // Only the shop entry id goes to the server; the item itself stays in mShopItem for the
        // reply.
        ArenaNP.ShopBuy.Request getRequestCache = new ArenaNP.ShopBuy.Request(item.id);
        Network.msInst.SendMsg(getRequestCache);
    }

    private void RequestArena_ShopBuyCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.pvpexchange");
        ArenaNP.ShopBuy.Response ManagerNotice = (ArenaNP.ShopBuy.Response)msg;
        if (ManagerNotice != null)
        {
            if (ManagerNotice.errno == 0)
            {
                // Marks the entry bought locally, without refetching the list.
                mShopItem.getted = 1;
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300138,
                    new object[] { ConfigMgr.Instance.ItemItem.configs[mShopItem.itemId].name + "x" + mShopItem.num }));
                // Passing true makes ArenaShopUi.getShopData play the purchase sound, since true
                // hashes to 1. The list reply passes null and the cached path passes false, and
                // neither plays it.
                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_SHOP_GET, true);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = ManagerNotice.errno;
                error.ProtocolApi = "storage.pvpexchange";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Arena_ShopBuy失败");
            }
        }
    }

    /// <summary>
    /// isSet false does nothing. With true, it fetches only when the shop library is empty;
    /// otherwise it dispatches GE_ARENA_SHOP_GET with false so the UI redraws from cached data
    /// silently.
    /// </summary>
    public void RequestArenaShop(bool isSet)
    {
        if (isSet)
        {
            if (mArenaShop_ItemLibrary.GetItemCount() == 0)
            {
                RequestArena_ShopList();
            }
            else
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_SHOP_GET, false);
            }
        }
    }

    public void RequestArena_ShopList()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("storage.getpvpshop", typeof(ArenaNP.ShopList.Response), RequestArena_ShopListCallback, this);
        ArenaNP.ShopList.Request getRequestCache = new ArenaNP.ShopList.Request();
        Network.msInst.SendMsg(getRequestCache);
    }

    private void RequestArena_ShopListCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "storage.getpvpshop");
        ArenaNP.ShopList.Response ManagerNotice = (ArenaNP.ShopList.Response)msg;
        if (ManagerNotice != null)
        {
            if (ManagerNotice.errno == 0)
            {
                // The library is rebuilt with new ArenaShopItem objects, so entries held from an
                // earlier list, such as mShopItem, are no longer in it.
                mArenaShop_ItemLibrary.ClearAll();
                if (ManagerNotice.data.list != null)
                {
                    foreach (var item in ManagerNotice.data.list)
                    {
                        ArenaShopItem shopItem = new ArenaShopItem();
                        shopItem.id = item.id;
                        shopItem.itemId = item.item;
                        shopItem.price = item.price;
                        shopItem.num = item.num;
                        shopItem.getted = item.getted;
                        mArenaShop_ItemLibrary.AddItem(shopItem);
                    }
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_ARENA_SHOP_GET, null);

            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = ManagerNotice.errno;
                error.ProtocolApi = "storage.getpvpshop";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Arena_ShopList失败,errno=" + ManagerNotice.errno.ToString());
            }
        }
    }

    public string[] GetHeadNames()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < mArenaShop_ItemLibrary.GetItemCount(); i++)
        {
            ArenaShopItem item = mArenaShop_ItemLibrary.GetItemAtIndex(i);
        }
        return names.ToArray();
    }
}
