/*
 * Singleton that owns the chat message library and exchanges chat.post and chat.get messages with
 * the server. A post stores the request sequence, which blocks further sends until the reply
 * clears it; on success it adds a message with the server's index and dispatches GE_CHAT_POST. A
 * get passes the last stored id to the request, appends the returned logs up to
 * MAX_COUNT_CHAT_MESSAGE, sorts them by time and dispatches GE_CHAT_GET. Server errors become
 * GE_MANAGER_ERROR events.
 */
using UnityEngine;
using ChatNP;
using Get = ChatNP.Get;
using Post = ChatNP.Post;

public class ChatManager : MonoBehaviour
{
    public const int MAX_COUNT_CHAT_MESSAGE = 200;

    public static ChatManager msInst = null;

    private ChatMessageLibrary mChatMessageLibrary = new ChatMessageLibrary();

    private string optMsg;
    private int optSendSeq = 0;

    #region MonoBehaviour Function

    void Awake()
    {
        // Other components reach the manager through msInst, which is set only once this object's
        // Awake has run.
        msInst = this;

        RegisterResendRule();
    }

    void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("chat.get");
    }
    #endregion

    public ChatMessageLibrary ChatMessageLibrary
    {
        get { return mChatMessageLibrary; }
    }

    /// <summary>
    /// CanSend and CanReceive test the same state: no post is waiting for its reply.
    /// </summary>
    public bool CanSend()
    {
        return 0 == optSendSeq;
    }

    public bool CanReceive()
    {
        return 0 == optSendSeq;
    }

    public void ClearAll()
    {
        // Also clears the pending-post marker, so sending is allowed again.
        this.optSendSeq = 0;
        this.ChatMessageLibrary.ClearAll();
    }

    public int RequestPost(string msg)
    {
        // Removes any earlier chat.post listener first, so only one callback is registered.
        Network.msInst.RemoveMsgListener(this, "chat.post");
        Network.msInst.AddMsgListener("chat.post", typeof(Post.Response), ReqPostCallback, this);

        optMsg = msg;
        Post.Request postReq = new Post.Request(msg);
        // A non-zero seq marks the post as pending until ReqPostCallback resets it, and the same
        // value goes back to ChatUi for its placeholder id.
        optSendSeq = postReq.seq;
        Network.msInst.SendMsg(postReq);

        return optSendSeq;
    }

    private void ReqPostCallback(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "chat.post");
        // Clears the pending state before checking the response, so a failed or null response
        // still allows the next send.
        optSendSeq = 0;
        Post.Response response = (Post.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                ChatMessage chatMessage = new ChatMessage();
                chatMessage.msgId = response.data.msg_idx;
                // The text comes from optMsg, saved at request time; only msg_idx is read from the
                // response.
                chatMessage.msg = optMsg;
                chatMessage.sender = RoleManager.msInst.UserId;
                chatMessage.senderName = RoleManager.msInst.Name;
                chatMessage.postTime = Utility.CurrentTimestamp();

                mChatMessageLibrary.AddChatMessage(chatMessage);

                Events.msInst.DispatchEvent(enumGameEvent.GE_CHAT_POST, chatMessage);
            }
            else
            {
                // The error is passed on as a ManagerError tagged with the API name.
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "chat.post";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
            }
        }
    }

    public void RequestGet()
    {
        uint lastMsgIndex = mChatMessageLibrary.GetLastMessageId();
        RequestGet(lastMsgIndex);
    }

    public void RequestGet(uint index)
    {
        // A listener is added on every request and removed again in ReqGetCallback.
        Network.msInst.AddMsgListener("chat.get", typeof(Get.Response), ReqGetCallback, this);

        Get.Request getReq = new Get.Request(index);

        Network.msInst.SendMsg(getReq);
    }

    private void ReqGetCallback(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "chat.get");

        Get.Response response = (Get.Response)msg;

        if (response != null)
        {
            if (response.errno == 0)
            {
                if (response.data.logs != null)
                {
                    for (int i = 0; i < response.data.logs.Length; i++)
                    {
                        ChatMessage chatMessage = new ChatMessage();

                        chatMessage.InitWithNetData(response.data.logs[i]);

                        mChatMessageLibrary.AddChatMessage(chatMessage);

                        // Trims the oldest entry after each append, so the library stays at 200 at
                        // most; e.g. 199 stored plus 3 received drops the first two.
                        if (mChatMessageLibrary.GetMessageCount() > MAX_COUNT_CHAT_MESSAGE)
                        {
                            mChatMessageLibrary.RemoveFirstObject();
                        }
                    }

                    // Sorting comes after trimming, so the trim removes by list order, not by
                    // postTime.
                    mChatMessageLibrary.SortMessage();

                }

                // Dispatched even when logs is null, so listeners also refresh on an empty reply.
                Events.msInst.DispatchEvent(enumGameEvent.GE_CHAT_GET, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "chat.get";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
            }
        }
    }
}
