/*
 * Splits novice missions into three MissionLibrary buckets by the config's missiontype (1, 2 or 3)
 * and sends each operation to all of them. Lookups search bucket 1, then 2, then 3, and return the
 * first hit. UpdateMissionItems must run after changes to refresh MissionItems, which then holds
 * each bucket's FirstMissionItem in bucket order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NoviceMissionLibrary
{
	private MissionLibrary missionLibrary_1 = new MissionLibrary();
	private MissionLibrary missionLibrary_2 = new MissionLibrary();
	private MissionLibrary missionLibrary_3 = new MissionLibrary();

	/// <summary>
	/// Snapshot filled only by UpdateMissionItems, which leaves exactly three entries, one per
	/// bucket.
	/// </summary>
	private List<MissionItem> missionItems = new List<MissionItem>();

	public void ClearAll()
	{
		// missionItems is not cleared here, so MissionItems keeps its old entries until
		// UpdateMissionItems runs.
		missionLibrary_1.ClearAll();
		missionLibrary_2.ClearAll();
		missionLibrary_3.ClearAll();
	}

	public void AddItem(MissionItem _item)
	{
		if (_item == null)
		{
			Debug.LogError("_item value null");
			return;
		}
		// Items with any other missiontype are dropped without a log.
		if (_item.mMissionConfig.missiontype == 1)
		{
			missionLibrary_1.AddItem(_item);
		}
		else if (_item.mMissionConfig.missiontype == 2)
		{
			missionLibrary_2.AddItem(_item);
		}
		else if (_item.mMissionConfig.missiontype == 3)
		{
			missionLibrary_3.AddItem(_item);
		}
	}

	public void RemoveMission(int mid)
	{
		// Every bucket is asked to remove mid, so the caller need not know which bucket holds it.
		missionLibrary_1.RemoveMission(mid);
		missionLibrary_2.RemoveMission(mid);
		missionLibrary_3.RemoveMission(mid);
	}

	public void SetMissionState(int mid, MissionState state)
	{
		missionLibrary_1.SetMissionState(mid, state);
		missionLibrary_2.SetMissionState(mid, state);
		missionLibrary_3.SetMissionState(mid, state);
	}

	public void UpdateMissionItems()
	{
		missionItems.Clear();
		missionItems.Add(missionLibrary_1.FirstMissionItem);
		missionItems.Add(missionLibrary_2.FirstMissionItem);
		missionItems.Add(missionLibrary_3.FirstMissionItem);
	}

	public void Sort()
	{
		missionLibrary_1.Sort();
		missionLibrary_2.Sort();
		missionLibrary_3.Sort();
	}

	public MissionItem GetMissionById(int mid)
	{
		MissionItem _item = missionLibrary_1.GetMissionById(mid);
		if (_item != null)
		{
			return _item;
		}
		_item = missionLibrary_2.GetMissionById(mid);
		if (_item != null)
		{
			return _item;
		}
		_item = missionLibrary_3.GetMissionById(mid);
		return _item;
	}

	public MissionItem GetMissionByCondition(EMissionCondition condition, int param)
	{
		MissionItem _item = missionLibrary_1.GetMissionByCondition(condition, param);
		if (_item != null)
		{
			return _item;
		}
		_item = missionLibrary_2.GetMissionByCondition(condition, param);
		if (_item != null)
		{
			return _item;
		}
		_item = missionLibrary_3.GetMissionByCondition(condition, param);
		return _item;
	}

	public List<MissionItem> GetMissionByConditionList(EMissionCondition condition, int param)
	{
		List<MissionItem> list = missionLibrary_1.GetMissionByConditionList(condition, param);
		// An empty list from a bucket counts as no match and the search moves on; null is returned
		// when no bucket matches.
		if (list != null && list.Count > 0)
		{
			return list;
		}
		list = missionLibrary_2.GetMissionByConditionList(condition, param);
		if (list != null && list.Count > 0)
		{
			return list;
		}
		list = missionLibrary_3.GetMissionByConditionList(condition, param);
		if (list != null && list.Count > 0)
		{
			return list;
		}
		return null;
	}

	public List<MissionItem> MissionItems
	{
		get
		{
			return missionItems;
		}
	}
}
