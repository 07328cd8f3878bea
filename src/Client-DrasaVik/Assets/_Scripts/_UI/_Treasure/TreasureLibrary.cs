/*
 * Item list and refresh state for one market. TreasureManager writes times, time, refresh_time and
 * the items. The UI reads derived values: the next paid refresh price, the countdown to a free
 * refresh, whether a free refresh is available, and whether the market is open. Config lookups use
 * marketIndex + 1 as the key.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TreasureLibrary {

	public List<TreasureItem> mTreasureList = new List<TreasureItem>();
	public int times;
	public uint time;
	public uint refresh_time;
	public int marketIndex;

	public TreasureItem GetItemAtIndex(int index) {
		if (index >= mTreasureList.Count || index <0 ) {
			return null;
		}
		return mTreasureList [index];
	}

	public void AddItem(TreasureItem item){
		mTreasureList.Add (item);
	}

	public BagItem materialItem{
		get{
			return BagManager.msInst.GetSpcialItemById(EItemSpecialId.RefreshToken);
		}
	}
	
	public int refreshTokenCount
    {
		get{
            return BagManager.msInst.GetSpcialItemById(EItemSpecialId.RefreshToken).num;
		}
	}
	
	/// <summary>
	/// With a diamond table of length 4, times 0 to 2 return diamond[times], and times 3 or more
	/// return diamond[3].
	/// </summary>
	public int refreshGold
	{
		get{
			if (times + 1 >= marketConfig.diamond.Length) {
				return marketConfig.diamond[marketConfig.diamond.Length-1];
			}
			return marketConfig.diamond[times];
		}
	}

	public string leftTime
	{
		get{
			// Example: refresh_time 1000 and current time 5000 give 4000 < 14400, leaving 10400
			// seconds, shown as "02:53:20".
			if (RoleManager.msInst.current_time - refresh_time < 14400) {
				TimeSpan ts = new TimeSpan(0,0,(int)refresh_time+14400-(int)RoleManager.msInst.current_time);
				return ts.Hours.ToString("D2") +":" + ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
			} else{
				return string.Empty;
			}
		}
	}

	public bool canFreeRefresh{
		get {
			// False while the current time has not passed refresh_time; after that, true once
			// 14400 seconds have elapsed.
			if (RoleManager.msInst.current_time <= refresh_time ) {
				return false;
			}
			return RoleManager.msInst.current_time - refresh_time >= 14400;
		}
	}

	/// <summary>
	/// Returns the existing item or appends a new one; the new item lands at the end, which matches
	/// index only when indices are requested in order, as TreasureManager does.
	/// </summary>
	public TreasureItem getItemAtIndexWillSetData(int index)
	{
		if (index < 0) {
			Debug.LogError("Treasure getItemAtIndexWillSetData index<0" );
			return null;
		}
		TreasureItem item = this.GetItemAtIndex(index);
		if (item == null)
		{
			item = new TreasureItem();
			mTreasureList.Add(item);
		}
		return item;
	}

	public void removeAfterIndex(int index) {
		if (index < 0) {
			Debug.LogError("Treasure removeAfterIndex index<0" );
			return;
		}
		// Removes from the tail: with Count 5 and index 3, entries 4 and then 3 are removed,
		// leaving 3.
		for (int i= mTreasureList.Count; i>index; i--) {
			mTreasureList.RemoveAt(i-1);
		}
	}

	public void ClearAll() {
		mTreasureList.Clear ();
	}

	public int GetItemCount(){
		return mTreasureList.Count;
	}

	public MarketMarketConfig marketConfig{
		get{
			return ConfigMgr.Instance.MarketMarket.configs[marketIndex+1];
		}
	}

	public bool isOpen{
		get{
			// Meeting either the configured VIP level or the configured role level is enough to
			// open the market.
			if (RoleManager.msInst.RoleInfo.vip >= marketConfig.vip || RoleManager.msInst.RoleInfo.level >= marketConfig.level) {
				return true;
			}
			return false;
		}
	}
}
