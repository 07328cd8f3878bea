/*
 * Stores friend mail entries, including friend applications keyed by player uid, in a list that
 * can be refilled in place, searched by id and type or by uid, and sorted unread first then newest
 * first. A search that misses appends a fresh entry and returns it for the caller to fill, so each
 * getter both finds and creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FriendMailData
{
    public string title;
    public string content;
}

public class MailFriendItem 
{
    public int id;
    public int cardId;
    public ulong uid;
    public string name;
    public uint time;
    public int level; //等级，为0时不显示
    public MailFriendItemType type; //申请类型考虑list领取方式
    public bool isWillDel; //是否准备删除
    public bool isRead; //是否已读
    public int rank; // 军衔
    public string sociatyName; // 帮派名称
    /// <summary>
    /// Created with each item, so mailData is non-null from the start.
    /// </summary>
    public FriendMailData mailData = new FriendMailData();
}
public class MailFriendLibrary
{
    public List<MailFriendItem> mMailFriendList = new List<MailFriendItem>();
    private SortMailFriendItem sortMailFriendItem = new SortMailFriendItem();
    public MailFriendItem GetItemAtIndex(int index)
    {
        if (index >= mMailFriendList.Count || index < 0) return null;
        return mMailFriendList[index];
    }
    public void AddItem(MailFriendItem item)
    {
        mMailFriendList.Add(item);
    }
    public MailFriendItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("MailFriend getItemAtIndexWillSetData index<0");
            return null;
        }
        MailFriendItem tmp = GetItemAtIndex(index);
        if (tmp == null)
        {
            tmp = new MailFriendItem();
            mMailFriendList.Add(tmp);
        }
        return tmp;
    }
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("MailFriend removeAfterIndex index<0");
            return;
        }
        for (int i = mMailFriendList.Count; i > index; i--)
        {
            mMailFriendList.RemoveAt(i - 1);
        }
    }
    public void ClearAll()
    {
        mMailFriendList.Clear();
    }
    public int GetItemCount()
    {
        return mMailFriendList.Count;
    }
    public void DelList(int[] ids)
    {
        
    }
    public void Cancel(int id)
    {
 
    }
    public void Accept(int id)
    {

    }
    public MailFriendItem getItemAtIdWillSetData(int id,MailFriendItemType type)
    {
        // Zero or negative ids are rejected with null before any search.
        if (id <=0)
        {
            Debug.LogError("MailFriend getItemAtIdWillSetData index<0");
            return null;
        }
        foreach (MailFriendItem item in mMailFriendList)
        {
            if (item.id == id && item.type ==  type)
            {
                return item;
            }
        }
        // On a miss the new entry keeps its default id and type, so the caller must set them; a
        // later search with the same id and type finds it only after that.
        MailFriendItem tmp = new MailFriendItem();
        mMailFriendList.Add(tmp);
        return tmp;
    }

    public MailFriendItem getItemAtUidApplyWillSetData(ulong uid)
    {
        // Since uid is unsigned, this only rejects zero.
        if (uid <= 0)
        {
            Debug.LogError("MailFriend getItemAtIdWillSetData index<0");
            return null;
        }
        foreach (MailFriendItem item in mMailFriendList)
        {
            if (item.uid == uid && item.type == MailFriendItemType.Apply)
            {
                return item;
            }
        }
        MailFriendItem tmp = new MailFriendItem();
        // Type is preset to Apply here, unlike in the id search, so the entry matches its own
        // search once its uid is filled in.
        tmp.type = MailFriendItemType.Apply;
        mMailFriendList.Add(tmp);
        return tmp;
    }
    public void Sort()
    {
        mMailFriendList.Sort(sortMailFriendItem);
    }
}
public class SortMailFriendItem : IComparer<MailFriendItem>
{
    public int Compare(MailFriendItem a1, MailFriendItem a2)
    {
        // Same ranking as the battle comparer but with a newer-time bonus of 10: unread (20) still
        // outranks a newer read entry (10), and two read entries at times 50 and 40 score 10 and
        // 0, giving -1 so time 50 comes first.
        int _scoreA = a1.isRead == false ? 20 : 0;
        int _scoreB = a2.isRead == false ? 20 : 0;
        //优先显示最近的，即是数字最大的
        if (a1.time > a2.time)
        {
            _scoreA = _scoreA + 10;
        }
        else if (a1.time < a2.time)
        {
            _scoreB = _scoreB + 10;
        }
        if (_scoreA > _scoreB)
        {
            return -1;
        }
        else if (_scoreA < _scoreB)
        {
            return 1;
        }
        return 0;
    }
}
