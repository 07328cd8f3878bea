/*
 * Keeps the client's friend data (friends, recommended players, search results and incoming
 * invites) in four libraries and rewrites them from server responses. Each public request method
 * stores any id it needs for the reply in a field, may show a loading indicator, registers a
 * listener for its API name and then sends the message. The matching callback hides the indicator
 * if it was shown and removes that listener. On errno 0 it updates a library and dispatches events
 * for the UI; on any other errno it dispatches a ManagerError. Invites pushed by the server come
 * through a listener registered once in Awake. FriendRecommendLibrary holds a player list that is
 * rewritten by position and picks random subsets for display and battle helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FriendManager : MonoBehaviour
{
    /// <summary>
    /// Static instance assigned in Awake; other code reaches the manager through it, so it is null
    /// until this component has awoken.
    /// </summary>
    public static FriendManager msInst = null;

    /// <summary>
    /// Records whether the pending friends.get showed a loading indicator, so that the callback
    /// hides it only in that case.
    /// </summary>
    private bool mFriendShowLoading = false;
    /// <summary>
    /// Uid from the latest invite request, read by the invite callback to mark entries; a second
    /// invite sent before the reply arrives overwrites it.
    /// </summary>
    private ulong mAddUid = 0;
    /// <summary>
    /// Uids from the latest delete request, used by the callback both for the count in the success
    /// message and for removing local entries.
    /// </summary>
    private ulong[] mDelList;
    /// <summary>
    /// Passed as the parameter of GE_Friend_RecommendGet after a successful invite; the search
    /// callback sends the literal 2 instead.
    /// </summary>
    public int mType = 1;
    /// <summary>
    /// Uid from the latest stamina send, used by the callback to stamp that friend's send_time.
    /// </summary>
    private ulong mSendId = 0;
    /// <summary>
    /// Uid from the latest stamina pickup, used by the callback to stamp that friend's pick_time.
    /// </summary>
    private ulong mRecvId = 0;
    /// <summary>
    /// Player name shown in the alert after stamina is sent.
    /// </summary>
    private string msName = string.Empty;

    /// <summary>
    /// Friend list, filled by friends.get and pruned locally after a successful delete.
    /// </summary>
    private FriendLibrary mFriendItemLibrary = new FriendLibrary();
    /// <summary>
    /// Recommended players from friends.get; its refresh timer and battle flag decide whether
    /// RefreshData asks for new data.
    /// </summary>
    private FriendRecommendLibrary mFriendRecommend_ItemLibrary = new FriendRecommendLibrary();
    /// <summary>
    /// Results of friends.find, rewritten by position on every search.
    /// </summary>
    private FriendRecommendLibrary mFriendRecommend_SearchItemLibrary = new FriendRecommendLibrary();
    /// <summary>
    /// Pending invites, written by both friends.get and the pushed friends.newinvite, where entries
    /// are looked up by sender uid.
    /// </summary>
    private MailFriendLibrary mFriendApply_Library = new MailFriendLibrary();

    void Awake()
    {
        // Assigned before the listener is added, so the invite handler and other callers can reach
        // this instance through msInst.
        msInst = this;

        // Registers the friend APIs with the request queue's resend list before any friend request
        // is sent.
        RegisterResendRule();

        //通知
        Network.msInst.AddMsgListener("friends.newinvite", typeof(FriendNP.New.Response), RequestFriend_NewCallback, this);
    }

    /// <summary>
    /// Empties all four libraries and clears the battle refresh flag; the recommend library's
    /// private refresh timestamp is not reset.
    /// </summary>
    public void ClearAll()
    {
        mFriendItemLibrary.ClearAll();
        mFriendRecommend_ItemLibrary.ClearAll();
        mFriendRecommend_SearchItemLibrary.ClearAll();
        mFriendApply_Library.ClearAll();
        mFriendRecommend_ItemLibrary.isTmpBattleListNeedRefresh = false;
    }

    /// <summary>
    /// 注册重发规则
    /// </summary>
    private void RegisterResendRule()
    {
        // Five APIs are registered here; friends.sendpresent and mail.send are not among them.
        Network.msInst.ReqQueue.AddResendApi("friends.get");
        Network.msInst.ReqQueue.AddResendApi("friends.pickpresent");
        Network.msInst.ReqQueue.AddResendApi("friends.invite");
        Network.msInst.ReqQueue.AddResendApi("friends.find");
        Network.msInst.ReqQueue.AddResendApi("friends.del");
    }

    #region 数据刷新

    /// <summary>
    /// The parameter is ignored. isNeedRefresh is evaluated first and has a side effect: its first
    /// read starts the ten-minute timer, and a true result restarts it. Because of
    /// short-circuiting, the battle flag is consulted only when the timer has not fired. The fetch
    /// runs without a loading indicator.
    /// </summary>
    void RefreshData(object param)
    {
        if (RoleManager.msInst.IsGameSystemOpened(EGameSystem.Friend))
        {
            if (mFriendRecommend_ItemLibrary.isNeedRefresh || mFriendRecommend_ItemLibrary.isTmpBattleListNeedRefresh)
            {
                RequestFriend_Get(false);
            }
        }
    }

    #endregion

    #region 数据查看接口
    public FriendLibrary FriendItemLibray
    {
        get { return mFriendItemLibrary; }
    }

    public FriendRecommendLibrary FriendRecommend_ItemLibray
    {
        get { return mFriendRecommend_ItemLibrary; }
    }

    public FriendRecommendLibrary FriendRecommend_SearchItemLibray
    {
        get { return mFriendRecommend_SearchItemLibrary; }
    }

    public MailFriendLibrary FriendApply_Library
    {
        get { return mFriendApply_Library; }
    }

    /// <summary>
    /// Returns sprite paths for the default head followed by the icon of each friend and then each
    /// recommended player, every path prefixed with the card head folder.
    /// </summary>
    public string[] GetHeadNames()
    {
        List<string> nameList = new List<string>();
        string head_count = string.Empty;
        head_count = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Card);
        nameList.Add(head_count + "head_default");
        for (int i = 0; i < mFriendItemLibrary.GetItemCount(); i++)
        {
            FriendItem fD = mFriendItemLibrary.GetItemAtIndex(i);
            if (nameList.IndexOf(fD.icon) == -1)
            {
                head_count = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Card);
                nameList.Add(head_count + fD.icon);
            }
        }
        for (int i = 0; i < mFriendRecommend_ItemLibrary.GetItemCount(); i++)
        {
            FriendItem fD = mFriendRecommend_ItemLibrary.GetItemAtIndex(i);
            if (nameList.IndexOf(fD.icon) == -1)
            {
                head_count = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Card);
                nameList.Add(head_count + fD.icon);
            }
        }
        return nameList.ToArray();
    }

    /// <summary>
    /// 是否有还有没读的邀请
    /// </summary>
    public bool hasNewInvite
    {
        // True as soon as any invite entry has isRead false; an empty invite list yields false.
        get
        {
            foreach (MailFriendItem item in mFriendApply_Library.mMailFriendList)
            {
                if (!item.isRead)
                    return true;
            }
            return false;
        }
    }

    #endregion

    #region Msg_new
    /// <summary>
    /// Handles invites pushed by the server. The sender's uid selects the invite entry, whose
    /// fields are overwritten and marked unread, so hasNewInvite becomes true. Both friend events
    /// are then dispatched so that views can redraw.
    /// </summary>
    private void RequestFriend_NewCallback(object msg)
    {
        FriendNP.New.Response r_msg = (FriendNP.New.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                FriendNP.UserApplyItemData data = r_msg.data;
                MailFriendItem mailData = mFriendApply_Library.getItemAtUidApplyWillSetData(data.u_id);
                mailData.level = data.level;
                mailData.uid = data.u_id;
                // When the card is missing, the error is only logged and cardId keeps whatever
                // value the entry already had.
                if (data.card != null)
                {
                    mailData.cardId = data.card.id;
                }
                else
                {
                    Utility.LogError("data.card is null");
                }
                mailData.time = data.time;
                mailData.name = data.name;
                mailData.isRead = false;
                mailData.sociatyName = string.Empty;
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get, null);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_State_Change, null);
            }
            else
            {
                // Unlike the request callbacks, which dispatch GE_MANAGER_ERROR, this path shows
                // the error text directly as an OK alert.
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.newinvite";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Friend_New失败,errno=" + r_msg.errno);
            }
        }
    }
    #endregion

    #region Msg_Get
    /// <summary>
    /// Pass true to show a loading indicator for this fetch. The listener is added before sending
    /// so that the handler is in place when the reply arrives.
    /// </summary>
    public void RequestFriend_Get(bool isShowLoading)
    {
        mFriendShowLoading = isShowLoading;
        if (mFriendShowLoading)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        }

        Network.msInst.AddMsgListener("friends.get", typeof(FriendNP.Get.Response), RequestFriend_GetCallback, this);
        FriendNP.Get.Request msg = new FriendNP.Get.Request();
        Network.msInst.SendMsg(msg);
    }
    private void RequestFriend_GetCallback(object msg)
    {
        if (mFriendShowLoading)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        }

        // Removing the listener makes this a one-shot handler; each RequestFriend_Get registers it
        // again.
        Network.msInst.RemoveMsgListener(this, "friends.get");
        FriendNP.Get.Response r_msg = (FriendNP.Get.Response)msg;

        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                if (r_msg.data.friends != null)
                {
                    FriendItemLibray.removeAfterIndex(r_msg.data.friends.Length);
                    int index = 0;
                    foreach (FriendNP.UserItemData data in r_msg.data.friends)
                    {
                        FriendItem friendData = FriendItemLibray.getItemAtIndexWillSetData(index);
                        friendData.level = data.level;
                        friendData.uid = data.u_id;
                        friendData.cardId = data.card.id;
                        friendData.cardLevel = data.card.level;
                        friendData.cardSkillCommonId = data.card.skill;
                        friendData.cardSkillMagicId = data.card.magicskill;
                        friendData.favor = data.lp;
                        friendData.rank = data.rank;
                        friendData.name = data.name;
                        friendData.sociatyName = data.sociatyName;
                        friendData.recv_time = data.present.recv_time;
                        friendData.pick_time = data.present.pick_time;
                        friendData.send_time = data.present.send_time;
                        friendData.online_time = data.online_time;
                        friendData.lastused = data.lastused;
                        friendData.pvplastused = data.pvplastused;
                        index++;
                    }
                }
                else
                {
                    // A null friend array empties the whole friend list.
                    FriendItemLibray.removeAfterIndex(0);
                }

                if (r_msg.data.present != null)
                {
                    // Stamina pickups made today come from the present block; if that block is
                    // absent, the previous count stays.
                    FriendItemLibray.recvStamina = r_msg.data.present.today_pick;
                }

                if (r_msg.data.recommends != null)
                {
                    // The list is trimmed to the response length and then entries are reused by
                    // position. For example, with 5 stored and 3 received, indexes 4 and 3 are
                    // removed and 0–2 are overwritten; with 5 stored and 7 received, 0–4 are
                    // overwritten and two new items are appended.
                    FriendRecommend_ItemLibray.removeAfterIndex(r_msg.data.recommends.Length);
                    int index = 0;
                    foreach (FriendNP.UserItemData data in r_msg.data.recommends)
                    {
                        FriendItem friendData = FriendRecommend_ItemLibray.getItemAtIndexWillSetData(index);
                        friendData.level = data.level;
                        friendData.uid = data.u_id;
                        friendData.cardId = data.card.id;
                        friendData.cardLevel = data.card.level;
                        friendData.cardSkillCommonId = data.card.skill;
                        friendData.cardSkillMagicId = data.card.magicskill;
                        friendData.favor = data.lp;
                        friendData.rank = data.rank;
                        friendData.name = data.name;
                        friendData.sociatyName = data.sociatyName;
                        friendData.lastused = data.lastused;
                        // Every refresh clears the invite marks set by the Add callback, so
                        // "invite sent" lasts only until the next friends.get.
                        friendData.isSendAdd = false;
                        index++;
                    }
                }
                else
                {
                    FriendRecommend_ItemLibray.removeAfterIndex(0);
                }
                // Invites are matched by uid, not by position. A null array leaves the invite
                // library untouched, whereas null friends or recommends empty their lists.
                if (r_msg.data.invited != null)
                {
                    mFriendApply_Library.removeAfterIndex(r_msg.data.invited.Length);
                    foreach (FriendNP.UserApplyItemData data in r_msg.data.invited)
                    {
                        MailFriendItem mailData = mFriendApply_Library.getItemAtUidApplyWillSetData(data.u_id);
                        mailData.level = data.level;
                        mailData.uid = data.u_id;
                        if (data.card != null)
                        {
                            mailData.cardId = data.card.id;
                        }
                        else
                        {
                            Utility.LogError("data.card is null");
                        }
                        mailData.time = data.time;
                        mailData.name = data.name;
                        mailData.isRead = false;
                        mailData.sociatyName = string.Empty;
                    }
                }
                // The mail library exposed by MailManager is sorted after the invites are written
                // and before the events fire.
                MailManager.msInst.MailFriend_ItemLibray.Sort();
                // Both events fire only after every library has been updated.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get, null);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_State_Change, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);

                Utility.Log("Friend_Get失败");
            }
        }
    }
    #endregion

    #region Msg_Add
    /// <summary>
    /// The loading indicator is always shown here, and the uid is kept for the callback.
    /// </summary>
    public void RequestFriend_Add(ulong uid)
    {
        mAddUid = uid;

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("friends.invite", typeof(FriendNP.Add.Response), RequestFriend_AddCallback, this);
        FriendNP.Add.Request msg = new FriendNP.Add.Request(uid);
        Network.msInst.SendMsg(msg);
    }
    private void RequestFriend_AddCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "friends.invite");
        FriendNP.Add.Response r_msg = (FriendNP.Add.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100045);
                // Sets isSendAdd on every entry with this uid in both the recommend and search
                // lists; when the uid is absent from a list, that list is unchanged.
                FriendRecommend_ItemLibray.AddFriend(mAddUid);
                FriendRecommend_SearchItemLibray.AddFriend(mAddUid);
                // mType tells the listeners which recommendation view to refresh.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_RecommendGet, mType);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.invite";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);

                Utility.Log("Friend_Add失败");
            }
        }
    }
    #endregion

    #region Msg_Del
    /// <summary>
    /// An empty array shows alert 100102 and sends nothing, so the callback never runs.
    /// </summary>
    public void RequestFriend_Del(ulong[] list)
    {
        mDelList = list;

        if (mDelList.Length == 0)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100102);
            return;
        }
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("friends.del", typeof(FriendNP.Del.Response), RequestFriend_DelCallback, this);
        FriendNP.Del.Request msg = new FriendNP.Del.Request(list);
        Network.msInst.SendMsg(msg);
    }

    private void RequestFriend_DelCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "friends.del");
        FriendNP.Del.Response r_msg = (FriendNP.Del.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                // The format arguments are null and the number of deleted uids; deleting 3 friends
                // passes { null, 3 }.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(100046, new object[] { null, mDelList.Length }));
                // Local entries are removed only after the server confirms the delete.
                FriendItemLibray.RemoveArray(mDelList);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.del";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Friend_Del失败");
            }
        }
    }
    #endregion

    #region Msg_StaminaSend
    /// <summary>
    /// The uid and name are stored so the callback can update that friend and name them in the
    /// alert.
    /// </summary>
    public void RequestFriend_StaminaSend(ulong uid, string sName)
    {
        mSendId = uid;
        msName = sName;

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("friends.sendpresent", typeof(FriendNP.StaminaSend.Response), RequestFriend_StaminaSendCallback, this);
        FriendNP.StaminaSend.Request msg = new FriendNP.StaminaSend.Request(uid);
        Network.msInst.SendMsg(msg);
    }

    private void RequestFriend_StaminaSendCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "friends.sendpresent");
        FriendNP.StaminaSend.Response r_msg = (FriendNP.StaminaSend.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                // When the friend is no longer in the list, the alert still shows but no timestamp
                // is written. Otherwise send_time is set to the current role time, so the UI shows
                // the gift as sent without another friends.get.
                FriendItem fi = FriendItemLibray.getItemByUid(mSendId);
                if (fi != null)
                {
                    fi.send_time = RoleManager.msInst.current_time;
                }

                // The message is formatted with the friend's name and an amount of 1.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300018, new object[] { msName, 1 }));
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.sendpresent";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);

                Utility.Log("Friend_StaminaSend失败");
            }
        }
    }

    #endregion

    #region Msg_StaminaRecv
    /// <summary>
    /// Sends the request only while today's pickups are below the maximum. At or above it, the
    /// method does nothing visible, although mRecvId is still overwritten.
    /// </summary>
    public void RequestFriend_StaminaRecv(ulong uid)
    {
        mRecvId = uid;
        if (FriendItemLibray.recvStamina < FriendItemLibray.maxRecvStamina)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

            Network.msInst.AddMsgListener("friends.pickpresent", typeof(FriendNP.StaminaRecv.Response), RequestFriend_StaminaRecvCallback, this);
            FriendNP.StaminaRecv.Request msg = new FriendNP.StaminaRecv.Request(uid);
            Network.msInst.SendMsg(msg);
        }
    }

    private void RequestFriend_StaminaRecvCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "friends.pickpresent");
        FriendNP.StaminaRecv.Response r_msg = (FriendNP.StaminaRecv.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                // The pickup count and the role's stamina are both raised by 1 locally instead of
                // being read back from the server.
                FriendItemLibray.recvStamina++;
                FriendItem fi = FriendItemLibray.getItemByUid(mRecvId);
                RoleManager.msInst.RoleStaminaChange(1);
                if (fi != null)
                {
                    fi.pick_time = RoleManager.msInst.current_time;
                }
                // Shows the updated pickup count against canRecvStaminaCount; for example, 2
                // earlier pickups become 3 here.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300017, new object[] { FriendItemLibray.recvStamina, FriendItemLibray.canRecvStaminaCount }));
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get, null);

            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.pickpresent";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);

                Utility.Log("Friend_StaminaRecv失败");
            }
        }
    }
    #endregion

    #region Msg_MailSend
    /// <summary>
    /// Stores no state, so the callback only alerts and dispatches GE_Friend_Get.
    /// </summary>
    public void RequestFriend_MailSend(ulong uid, string content)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("mail.send", typeof(FriendNP.MailSend.Response), RequestFriend_MailSendCallback, this);
        FriendNP.MailSend.Request msg = new FriendNP.MailSend.Request(uid, content);
        Network.msInst.SendMsg(msg);
    }
    private void RequestFriend_MailSendCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "mail.send");
        FriendNP.MailSend.Response r_msg = (FriendNP.MailSend.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100043);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "mail.send";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);

                Utility.Log("Friend_MailSend失败");
            }
        }
    }
    #endregion

    #region Msg_Search
    public void RequestFriend_Search(string name)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("friends.find", typeof(FriendNP.Search.Response), RequestFriend_SearchCallback, this);
        FriendNP.Search.Request msg = new FriendNP.Search.Request(name);
        Network.msInst.SendMsg(msg);
    }
    private void RequestFriend_SearchCallback(object msg)
    {

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "friends.find");
        FriendNP.Search.Response r_msg = (FriendNP.Search.Response)msg;
        if (r_msg != null)
        {
            if (r_msg.errno == 0)
            {
                if (r_msg.data.players != null)
                {
                    // Uses the same trim-and-reuse-by-position steps as the recommendation list.
                    FriendRecommend_SearchItemLibray.removeAfterIndex(r_msg.data.players.Length);
                    int index = 0;
                    foreach (FriendNP.UserItemData data in r_msg.data.players)
                    {
                        FriendItem friendData = FriendRecommend_SearchItemLibray.getItemAtIndexWillSetData(index);
                        friendData.level = data.level;
                        friendData.uid = data.u_id;
                        friendData.cardId = data.card.id;
                        friendData.cardLevel = data.card.level;
                        friendData.cardSkillCommonId = data.card.skill;
                        friendData.cardSkillMagicId = data.card.magicskill;
                        friendData.favor = data.lp;
                        friendData.rank = data.rank;
                        friendData.name = data.name;
                        friendData.sociatyName = data.sociatyName;
                        // When present is null, a reused entry keeps the gift times from the
                        // earlier search result at the same index.
                        if (data.present != null)
                        {
                            friendData.recv_time = data.present.recv_time;
                            friendData.pick_time = data.present.pick_time;
                            friendData.send_time = data.present.send_time;
                        }
                        index++;
                    }
                }
                else
                {
                    FriendRecommend_SearchItemLibray.removeAfterIndex(0);
                }
                // The literal 2 identifies the search list to the GE_Friend_RecommendGet
                // listeners.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_RecommendGet, 2);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = r_msg.errno;
                error.ProtocolApi = "friends.find";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);

                Utility.Log("Friend_Search失败");
            }
        }
    }
    #endregion

    #region RECOMMAND
    private List<FriendItem> battleRecommendList = new List<FriendItem>();
    /// <summary>
    /// Lists friends first with isFriend set to true, then recommended players with isFriend false.
    /// The friend count is passed on, so recommendations only fill up to 10 entries in total; for
    /// example, 4 friends allow up to 6 recommendations. The isFriend flag is written onto the
    /// shared FriendItem objects, and the backing list is reused across calls while a new array is
    /// returned each time.
    /// </summary>
    public FriendItem[] getBattleRecommendList()
    {
        battleRecommendList.Clear();
        foreach (FriendItem item in mFriendItemLibrary.getBattleRecommondItems())
        {
            item.isFriend = true;
            battleRecommendList.Add(item);
        }
        foreach (FriendItem item in mFriendRecommend_ItemLibrary.getBattleRecommondItems(battleRecommendList.Count))
        {
            item.isFriend = false;
            battleRecommendList.Add(item);
        }

        return battleRecommendList.ToArray();
    }

    private List<FriendItem> pvpBattleRecommendList = new List<FriendItem>();
    /// <summary>
    /// Contains only friends, each flagged isFriend = true; recommended players are never added.
    /// </summary>
    public FriendItem[] getPvpBattleRecommendList()
    {
        pvpBattleRecommendList.Clear();
        foreach (FriendItem item in mFriendItemLibrary.getPvpBattleRecommondItems())
        {
            item.isFriend = true;
            pvpBattleRecommendList.Add(item);
        }
        return pvpBattleRecommendList.ToArray();
    }
    #endregion
}

/// <summary>
/// 当前推荐库
/// </summary>
public class FriendRecommendLibrary
{
    /// <summary>
    /// Zero means the refresh timer has not started yet; it is set by the first read of
    /// isNeedRefresh.
    /// </summary>
    private uint lastRefreshTime = 0;//上次刷新时间

    /// <summary>
    /// Set by getBattleRecommondItems, read by FriendManager.RefreshData and cleared by
    /// FriendManager.ClearAll.
    /// </summary>
    public bool isTmpBattleListNeedRefresh = false;//战斗推荐列表缓存是否需要刷新

    public List<FriendItem> mFriendList = new List<FriendItem>();

    /// <summary>
    /// Returns null for an out-of-range index instead of throwing.
    /// </summary>
    public FriendItem GetItemAtIndex(int index)
    {
        if (index >= mFriendList.Count || index < 0)
        {
            return null;
        }
        return mFriendList[index];
    }

    public void AddItem(FriendItem item)
    {
        mFriendList.Add(item);
    }

    /// <summary>
    /// Returns the entry at index, or appends a new one when the index is past the end. Because the
    /// new item always goes at the end, callers must step the index from 0 upward for the positions
    /// to match.
    /// </summary>
    public FriendItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("Friend getItemAtIndexWillSetData index<0");
            return null;
        }
        FriendItem fD = GetItemAtIndex(index);
        if (fD == null)
        {
            fD = new FriendItem();
            mFriendList.Add(fD);
        }
        return fD;
    }

    /// <summary>
    /// 移除对应下标后的所有数据
    /// </summary>
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("Friend removeAfterIndex index<0");
            return;
        }
        for (int i = mFriendList.Count; i > index; i--)
        {
            mFriendList.RemoveAt(i - 1);
        }
    }

    public void ClearAll()
    {
        mFriendList.Clear();
    }

    public int GetItemCount()
    {
        return mFriendList.Count;
    }

    /// <summary>
    /// Marks every entry with this uid, including duplicates; an unknown uid changes nothing.
    /// </summary>
    public void AddFriend(ulong id)
    {
        foreach (FriendItem friendItem in mFriendList)
        {
            if (id == friendItem.uid)
            {
                friendItem.isSendAdd = true;
            }
        }
    }

    /// <summary>
    /// 是否需要刷新
    /// </summary>
    public bool isNeedRefresh
    {
        // Reading this property changes state. The first read stores the current time and returns
        // false. Later reads return true once more than 600 seconds have passed, and they restart
        // the timer then. For example, a timer started at 1000 gives false at 1500 and true at
        // 1601, and the next window is then measured from 1601.
        get
        {
            if (lastRefreshTime != 0)
            {
                uint timeDelta = RoleManager.msInst.current_time - lastRefreshTime;
                if (timeDelta > (600))//10分钟
                {
                    lastRefreshTime = RoleManager.msInst.current_time;
                    return true;
                }
            }
            else
            {
                lastRefreshTime = RoleManager.msInst.current_time;
            }
            return false;
        }
    }

    /// <summary>
    /// Draws an index in [0, count) and retries recursively until the index is not in mRandomList.
    /// This ends only while mRandomList holds fewer distinct values than count, which the callers'
    /// loop bounds guarantee.
    /// </summary>
    private int getIndex(int count)
    {
        int index = UnityEngine.Random.Range(0, count);
        if (mRandomList.Contains(index))
        {
            return getIndex(count);
        }
        return index;
    }
    /// <summary>
    /// 随机
    /// </summary>
    List<FriendItem> mList = new List<FriendItem>();
    /// <summary>
    /// Shared by both pickers; each one clears it before drawing, so indexes are distinct only
    /// within a single call.
    /// </summary>
    List<int> mRandomList = new List<int>();//推荐随机记录列表
    /// <summary>
    /// Picks up to 5 distinct random entries and caches them until isChange is true or the cache is
    /// empty; with 3 entries, all 3 come back in random order. The cache holds references, so a
    /// later friends.get that overwrites entries by position changes what the cached picks show.
    /// </summary>
    public FriendItem[] getRecommondItems(bool isChange)
    {
        if (isChange || mList.Count == 0)
        {
            mList.Clear();
            mRandomList.Clear();
            for (int i = 0; i < 5 && i < mFriendList.Count; i++)
            {
                int index = getIndex(mFriendList.Count);
                if (index >= mFriendList.Count)
                {
                    Debug.LogError("mFriendList getIndex error");
                    break;
                }
                mList.Add(mFriendList[index]);
                mRandomList.Add(index);
            }
        }
        if (isNeedRefresh)
        {
        }

        return mList.ToArray();
    }

    /// <summary>
    /// 战斗推荐用，取非当前使用的列表
    /// </summary>
    List<FriendItem> mBattleList = new List<FriendItem>();
    List<FriendItem> mTmpBattleList = new List<FriendItem>();
    /// <summary>
    /// Filters out entries with useInBattle set, then picks up to 10 − count distinct ones at
    /// random. For example, count 4 with 8 eligible entries yields 6. A count of 10 or more yields
    /// none.
    /// </summary>
    public FriendItem[] getBattleRecommondItems(int count)
    {
        mTmpBattleList.Clear();
        foreach (FriendItem item in mFriendList)
        {
            if (!item.useInBattle)
            {
                mTmpBattleList.Add(item);
            }
        }

        mRandomList.Clear();
        mBattleList.Clear();
        for (int i = 0; i < (10 - count) && i < mTmpBattleList.Count; i++)
        {
            int index = getIndex(mTmpBattleList.Count);
            if (index >= mTmpBattleList.Count)
            {
                Debug.LogError("mTmpBattleList getIndex error");
                break;
            }
            mBattleList.Add(mTmpBattleList[index]);
            mRandomList.Add(index);
        }

        // The flag asks for new data when the timer has fired or fewer than 10 entries are
        // eligible. Reading isNeedRefresh here also restarts the timer when it fires.
        if (isNeedRefresh || mTmpBattleList.Count < 10)
        {
            isTmpBattleListNeedRefresh = true;
        }
        else
        {
            isTmpBattleListNeedRefresh = false;
        }

        return mBattleList.ToArray();
    }
}
