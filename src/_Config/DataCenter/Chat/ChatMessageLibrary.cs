/*
 * Keeps an ordered list of ChatMessage objects that callers append to, trim from either end, read
 * by index and sort by post time. GetLastMessageId reads the id of whichever message is currently
 * last, so its result depends on the list order. ChatMessageDefaultSorter orders ascending by
 * postTime and treats equal times as equal.
 */
using System;
using System.Collections.Generic;

public class ChatMessageLibrary
{
    private List<ChatMessage> mChatMessages = new List<ChatMessage>();

    public List<ChatMessage> ChatMessages
    {
        get { return mChatMessages; }
    }

    public void AddChatMessage(ChatMessage chatData)
    {
        mChatMessages.Add(chatData);
    }

    /// <summary>
    /// Appends the same object references, so both libraries then share these messages and a change
    /// to one entry shows in both.
    /// </summary>
    public void AddMessagesFromLibrary(ChatMessageLibrary library)
    {
        for (int i = 0; i < library.ChatMessages.Count; i++)
        {
            mChatMessages.Add(library.ChatMessages[i]);
        }
    }

    /// <summary>
    /// Returns 0 when the list is empty; ChatManager passes this value to its get request and
    /// ChatUi adds it to a request sequence.
    /// </summary>
    public uint GetLastMessageId()
    {
        if (mChatMessages.Count > 0)
        {
            ChatMessage dataInfo = mChatMessages[mChatMessages.Count - 1];
            return dataInfo.msgId;
        }
        return 0;
    }

    #region Get ChatMessage

    public int GetMessageCount()
    {
        return mChatMessages.Count;
    }

    public ChatMessage GetMessageAtIndex(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index < 0 || index >= mChatMessages.Count) return null;

        return mChatMessages[index];
    }

    #endregion

    public void ReomveLastObject()
    {
        if (mChatMessages.Count > 0)
        {
            mChatMessages.RemoveAt(mChatMessages.Count - 1);
        }
    }

    public void RemoveFirstObject()
    {
        if (mChatMessages.Count > 0)
        {
            mChatMessages.RemoveAt(0);
        }
    }

    public void ClearAll()
    {
        mChatMessages.Clear();
    }

    public void SortMessage()
    {
        mChatMessages.Sort(new ChatMessageDefaultSorter());
    }
}

public class ChatMessageDefaultSorter : IComparer<ChatMessage>
{
    /// <summary>
    /// List.Sort is not stable, so messages with equal postTime may change their relative order on
    /// each sort.
    /// </summary>
    public int Compare(ChatMessage message1, ChatMessage message2)
    {
        int result = 0;

        if (message1.postTime > message2.postTime)
        {
            return 1;
        }
        else if (message1.postTime < message2.postTime)
        {
            return -1;
        }

        return result;
    }
}
