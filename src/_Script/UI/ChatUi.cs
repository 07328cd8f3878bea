/*
 * Chat window that copies ChatManager's message library into its own list and shows it in a
 * one-column grid whose row heights come from the template cell. Enabling it adds listeners for
 * chat post, chat get and manager error events and loads the current messages at once; disabling
 * it removes them. Sending checks the length, asks ChatManager to post, and appends a local
 * placeholder at once. When the post event arrives, the last local entry is replaced by the
 * confirmed message. Touching another user's name offers a friend request.
 */
using UnityEngine;

public class ChatUi : MonoBehaviour {

    public tk2dUIGridView gridView;
    public ChatGridViewCell templateChatCell;
    public tk2dUITextInput txtInput;


    /// <summary>
    /// Local copy of the manager's list, which also holds the placeholder messages that OnSendClick
    /// adds before the server replies.
    /// </summary>
    private ChatMessageLibrary mMessageLibrary = new ChatMessageLibrary();

    private float moveHeight;

    void Awake()
    {
        gridView.cellSizeDelegate = new tk2dUIGridViewCellSizeDelegate(GridCellSizeForPos);
        gridView.cellDelegate = new tk2dUIGridViewCellDelegate(GridCellForPos);
        gridView.cellClickedDelegate = new tk2dUIGridViewCellClickdDelegate(GridCellTouched);

        vtmp = transform.localPosition;

    }

    void OnEnable()
    {
        // Each input update runs the typed text through Utility.InputStringRestrict.
        tk2dUIManager.Instance.OnInputUpdate += new System.Action(KeyboardStateUpdate);       

        RegisterEvents();
    }

    void OnDisable()
    {
        tk2dUIManager.Instance.OnInputUpdate -= new System.Action(KeyboardStateUpdate);

        Events.msInst.RemoveEventListener(this);
    }

    private void KeyboardStateUpdate()
    {
       
        txtInput.Text = Utility.InputStringRestrict(txtInput.Text);
    }

    void RegisterEvents()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_CHAT_POST, OnChatPostEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CHAT_GET, OnChatGetEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);

        // Calls the get handler once, so the grid shows whatever the manager already holds when
        // the window opens.
        OnChatGetEvent(null);
    }

    public void UpdateChatData()
    {
        // Clears the list first, so each get event replaces the copy instead of adding to it.
        mMessageLibrary.ClearAll();      

        mMessageLibrary.AddMessagesFromLibrary(ChatManager.msInst.ChatMessageLibrary);

        ReloadGridView();
    }

    void ReloadGridView()
    {
        gridView.numberOfCols = 1;
        // The row count comes from the local library, and the delegates map each row index
        // straight to GetMessageAtIndex(row).
        gridView.numberOfRows = mMessageLibrary.GetMessageCount();

        gridView.ClearAll();
        gridView.ReloadData();

        gridView.Scroll2End();

    }

    void OnCloseClick()
    {
        State.msInst.PopState();
    }

    void OnSendClick()
    {
        // More than 120 counted characters shows alert 100103 and leaves the text in the input.
        if (Utility.GetCharNum(txtInput.Text) > 120)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100103);
            return;
        }

        // CanSend is false while an earlier post is still waiting for its reply, so a second send
        // does nothing and the typed text stays.
        if (ChatManager.msInst.CanSend() && txtInput.Text.Length > 0)
        {

            string msg = txtInput.Text;
            txtInput.Text = string.Empty;


            int reqId = ChatManager.msInst.RequestPost(msg);

            ChatMessage chatMessage = new ChatMessage();
            // The placeholder id is the last local id plus the request sequence, e.g. last id 50
            // and seq 7 give 57. OnChatPostEvent later removes whichever message is last and
            // appends the confirmed one.
            chatMessage.msgId = (uint)(mMessageLibrary.GetLastMessageId() + reqId);
            chatMessage.msg = msg;
            chatMessage.sender = RoleManager.msInst.UserId;
            chatMessage.senderName = RoleManager.msInst.Name;
            chatMessage.postTime = Utility.CurrentTimestamp();

            mMessageLibrary.AddChatMessage(chatMessage);

            // Keeps the local list at MAX_COUNT_CHAT_MESSAGE (200) by dropping the oldest entry; a
            // 201st message removes index 0.
            if (mMessageLibrary.GetMessageCount() > ChatManager.MAX_COUNT_CHAT_MESSAGE)
            {
                mMessageLibrary.RemoveFirstObject();
            }

            ReloadGridView();
        }
    }

    #region Cell Delegate

    Vector2 GridCellSizeForPos(tk2dUIGridView gridView, int row, int col)
    {
        ChatMessage message = mMessageLibrary.GetMessageAtIndex(row);

        float height = templateChatCell.CalCellHeight(message);

        return new Vector2(gridView.cellSize.x, height);
    }

    tk2dUIGridViewCell GridCellForPos(tk2dUIGridView gridView, int row, int col)
    {
        // Reuses a dequeued cell when one is available; otherwise it clones the template's
        // GameObject.
        ChatGridViewCell chatCell = gridView.DequeueCell() as ChatGridViewCell;

        if (null == (chatCell))
        {
            GameObject gameObject = Object.Instantiate(templateChatCell.gameObject) as GameObject;
            chatCell = gameObject.GetComponent<ChatGridViewCell>();
        }


        ChatMessage message = mMessageLibrary.GetMessageAtIndex(row);

        chatCell.SetUIData(message);

        return chatCell;
    }

    void GridCellTouched(tk2dUIGridView gridView, tk2dUIGridViewCell cell)
    {
        ChatGridViewCell chatCell = (cell as ChatGridViewCell);

        ChatMessage message = mMessageLibrary.GetMessageAtIndex(cell.Row);

        // Touches on the player's own messages never bring up the friend prompt.
        if (message.sender != RoleManager.msInst.UserId)
        {
            // Only a touch inside the sender name's rectangle counts; touches elsewhere in the row
            // do nothing.
            if (chatCell.TouchedSender(message, gridView.GetTouchedPointInWorld()))
            {
                string strText = Utility.GetFormatString(300029, message.senderName);
                UiTransmit.msInst.GetAlertUi().Show(
                     AlertType.CANCELANDOK, strText,
                     (AlertReturnType retn) =>
                     {
                         if (retn == AlertReturnType.OK)
                         {
                             // Only OK sends the add-friend request, for the sender id captured
                             // with the message.
                             FriendManager.msInst.RequestFriend_Add(message.sender);
                         }
                     }
                     );
            }
        }
    }


    #endregion

    #region Event CallBack


    void OnChatPostEvent(object param)
    {
        ChatMessage message = param as ChatMessage;

        // Drops the last local message, where OnSendClick put its placeholder, and appends the
        // confirmed message that carries the server id.
        mMessageLibrary.ReomveLastObject();
        mMessageLibrary.AddChatMessage(message);

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
    }

    void OnChatGetEvent(object param)
    {
        UpdateChatData();
    }

    void OnManagerErrorEvent(object param)
    {
        // Casts the parameter to ManagerError, the type ChatManager dispatches with this event,
        // and shows its ErrorString in an OK alert.
        ManagerError error = (ManagerError)param;
        UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, error.ErrorString());
    }

    #endregion



    Vector3 vtmp = Vector3.zero;
}
