/*
 * Holds the client-side friend data: FriendItem keeps one friend's server fields plus derived
 * flags for stamina, sending and recent battle use, and FriendLibrary owns the list of them.
 * Server updates fill the list in place through getItemAtIndexWillSetData and trim leftovers with
 * removeAfterIndex. The battle pickers filter out recently used friends, then draw distinct random
 * entries through getIndex. They share three reusable scratch lists, so each call overwrites the
 * previous call's lists but returns a fresh array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendItem
{
	public ulong uid;
	public int level;
	public string name;

	public float favor;

	public string sociatyName;
	public int rank;

	public int cardId;
	public int cardLevel;

    public BagCardItem mCardItem = null;

    /// <summary>
    /// Created once, then re-initialized on every read with the current cardId and cardLevel, so
    /// the returned object follows later changes to those fields.
    /// </summary>
    public BagCardItem cardItem
    {
        get
        {
            if (mCardItem == null)
            {
                mCardItem = new BagCardItem((uint)cardId, 0, cardLevel, 0);
            }
            mCardItem.Init((uint)cardId, 0, cardLevel, 0);
            return mCardItem;
        }
    }
    public int cardSkillCommonId = 0;
    public int cardSkillMagicId = 0;
    public CardCardConfig cardConfig
    {
        get
        {
			return null;
        }
    }
    public string icon
    {
        get
        {
			// Looks up the head entry of the item config keyed by cardId.
			return ConfigMgr.Instance.ItemItem.configs[cardId].head;
        }
    }

    public uint recv_time = 0;
    public uint pick_time = 0;
    public uint send_time = 0;
    public bool recvStamina
    {
        get
        {
            // True when a receive time is set and nothing has been picked since; e.g. recv_time
            // 500 with pick_time 300 gives true, while pick_time 500 gives false.
            return (recv_time > 0) && (pick_time < recv_time);
        }
    }

    public bool canSend
    {
        get
        {
            DateTime sendTime = RoleManager.msInst.getTimeFromUint(send_time);
            DateTime now = RoleManager.msInst.NowRealDateTime;
            // Compares calendar year, month and day, so sending becomes possible again once the
            // date changes, whatever the hour of the last send.
            return (sendTime.Year != now.Year || sendTime.Month != now.Month || now.Day != sendTime.Day);
        }       
    }


	public bool willDel=false;
	public bool isSendAdd=false;

    public uint online_time = 0;
    public uint lastused = 0;
    public bool useInBattle
    {
        get
        {
            // True only if the last use came after the friend's online_time and within 14400 of
            // current_time; e.g. current_time 20000 and lastused 10000 give a gap of 10000, so
            // true.
            if (lastused > online_time && RoleManager.msInst.current_time - lastused < 14400u)
                return true;
            else
                return false;
        }
        set
        {
            // The assigned value is ignored; any set stamps the current time.
            lastused = RoleManager.msInst.current_time;
        }
    }
    public uint pvplastused = 0;
    public bool useInPvpBattle
    {
        get
        {
            // Same rule as useInBattle, using the separate PVP timestamp.
            if (pvplastused > online_time && RoleManager.msInst.current_time - pvplastused < 14400u)
                return true;
            else
                return false;
        }
        set
        {
            pvplastused = RoleManager.msInst.current_time;
        }
    }
    public bool isFriend;
};
public class FriendLibrary
{
    public int today_delete = 0;//今天删除数量
    public int recvStamina = 0; //领取数量
    public List<FriendItem> mFriendList = new List<FriendItem>();
    List<int> mRandomList = new List<int>();
    List<FriendItem> mBattleList = new List<FriendItem>();
    List<FriendItem> mTmpBattleList = new List<FriendItem>();
    public FriendItem GetItemAtIndex(int index)
    {
        if (index >= mFriendList.Count || index < 0) return null;
        return mFriendList[index];
    }
    public void AddItem(FriendItem item)
    {
        mFriendList.Add(item);
    }

    /// <summary>
    /// Returns the existing item at index or appends a blank one; the new item lands at the end of
    /// the list, so callers filling sequentially from zero get matching positions.
    /// </summary>
    public FriendItem getItemAtIndexWillSetData(int index)
    {
        if (index < 0)
        {
            Debug.LogError("Friend getItemAtIndexWillSetData index<0");
            return null;
        }
        FriendItem temp = GetItemAtIndex(index);
        if (temp == null)
        {
            temp = new FriendItem();
            mFriendList.Add(temp);
        }
        return temp;
    }
    public void removeAfterIndex(int index)
    {
        if (index < 0)
        {
            Debug.LogError("Friend removeAfterIndex index<0");
            return;
        }
        // Removes from the tail down to index, keeping entries 0 to index-1; e.g. with 5 items and
        // index 3, items 4 and 3 go and 3 remain.
        for (int i = mFriendList.Count; i > index; i--)
            mFriendList.RemoveAt(i - 1);
    }

    public void ClearAll()
    {
        mFriendList.Clear();
    }
    public int GetItemCount()
    {
        return mFriendList.Count;
    }

    public int maxCount
    {
        get
        {
			// The friend cap comes from the role config row for the player's current level.
			return ConfigMgr.Instance.RoleRole.configs[RoleManager.msInst.RoleInfo.level].friendmax;
        }
    }

    public bool isMax
    {
        get
        {
            return maxCount <= mFriendList.Count;
        }
    }

    public void ResetWillDel()
    {
        foreach (FriendItem item in mFriendList)
        {
            item.willDel = false;
        }
    }
    public void RemoveArray(ulong[] uids)
    {
        if (uids != null && uids.Length > 0)
        {            
            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = GetItemCount()-1;i>=0;i--)
            {
                FriendItem item = mFriendList[i];
                uint temp;
                foreach (ulong humid in uids)
                {
                    temp = (uint)humid;
                    if (temp == item.uid)
                    {
                        mFriendList.RemoveAt(i);
                        break;
                    }
                }
            }   
        }
    }

    public int maxDel
    {
        get
        {
            return 5;
        }
    }

    public int canRecvStaminaCount
    {
        get
        {
            return maxRecvStamina - recvStamina;
        }
    }
    public int maxRecvStamina
    {
        get
        {
            return 20;
        }
    }
    public bool canRecvStamina
    {
        get
        {
            return maxRecvStamina >= recvStamina;
        }
    }

    public FriendItem getItemByUid(ulong uid)
    {
        foreach (FriendItem friend in mFriendList)
        {
            if (friend.uid == uid) return friend;
        }
        return null;
    }
    public bool hasDelItem
    {
        get
        {
            foreach (FriendItem item in mFriendList)
            {
                if (item.willDel)
                    return true;
            }
            return false;
        }
    }

    int getIndex(int count)
    {
        // Redraws until the index is not already in mRandomList; callers stop before all indices
        // are taken, so a free index always remains.
        int j = UnityEngine.Random.Range(0, count);
        if (mRandomList.Contains(j)) return getIndex(count);
        return j;
    }
    public FriendItem[] getBattleRecommondItems()
    {
        mTmpBattleList.Clear();
        foreach (FriendItem item in mFriendList)
        {
            if (!item.useInBattle)
                mTmpBattleList.Add(item);
        }
        mRandomList.Clear();
        mBattleList.Clear();
        // Draws at most 7 distinct candidates, or fewer when fewer friends are unused; mRandomList
        // records the taken indices for getIndex.
        for (int i = 0; i < 7 && i < mTmpBattleList.Count; i++)
        {
            int j = getIndex(mTmpBattleList.Count);
            if (j >= mTmpBattleList.Count)
            {
                Debug.LogError("mTmpBattleList getIndex error");
                break;
            }
            mBattleList.Add(mTmpBattleList[j]);
            mRandomList.Add(j);
        }
        return mBattleList.ToArray();
    }
    public FriendItem[] getPvpBattleRecommondItems()
    {
        mTmpBattleList.Clear();
        foreach (FriendItem item in mFriendList)
        {
            if (!item.useInPvpBattle)
                mTmpBattleList.Add(item);
        }
        mRandomList.Clear();
        mBattleList.Clear();
        // Same draw as the battle picker, capped at 10 and filtered by PVP use.
        for (int i = 0; i < 10 && i < mTmpBattleList.Count; i++)
        {
            int j = getIndex(mTmpBattleList.Count);
            if (j >= mTmpBattleList.Count)
            {
                Debug.LogError("mTmpBattleList getIndex error");
                break;
            }
            mBattleList.Add(mTmpBattleList[j]);
            mRandomList.Add(j);
        }
        return mBattleList.ToArray();
    }

    public bool isExistFriend(ulong uid)
    {
        foreach (FriendItem item in mFriendList)
        {
            if (item.uid == uid) return true;
        }
        return false;
    }
}
