/*
 * Keeps the novice mission page in sync with MissionManager. On enable, and on each mission-done
 * or mission-complete event, it reloads the novice list into pageItemContainer. Once every slot is
 * null it closes the page through activityUi instead. When more slots have become null than on any
 * earlier refresh, it asks grid to reposition. A completion event first shows the award items of
 * MissionManager's NoviceOptMission in the alert icon panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoviceMissionUI : MonoBehaviour
{

	/// <summary>
    /// 用于控制整体布局位置及index排序
    /// </summary>
    public UIGrid grid;
	public ActivityUi activityUi;
	public PageItemContainer pageItemContainer;
	
	/// <summary>
	/// Highest count of null slots seen so far, and it is not reset on disable. With counts of 1
	/// and then 2 the grid repositions; with 2 and then 2 it does not.
	/// </summary>
	int nullMissionItemNum = 0;
	
	void OnEnable()
	{
		// Refreshes at once, so the page is correct before any event arrives.
		OnUpdateMission(null);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_DONE, OnUpdateMission,this);
		
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_COMPLETE, OnMissionComplete_Callback, this);
	}
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	void OnMissionComplete_Callback(object param)
	{
		MissionItem item = MissionManager.msInst.NoviceOptMission;
		UiTransmit.msInst.GetAlertUi().ShowIcon(item.AwardItems,null);
		
		OnUpdateMission(null);
	}
	
	void OnUpdateMission(object msg)
	{
		if(null == pageItemContainer){
			Debug.LogError("pageItemContainer value null");
			return;
		}
		
		List<MissionItem> tempMissionItemList = MissionManager.msInst.GetNoviceMissionList();
		if(null == tempMissionItemList){
			Debug.LogError("tempMissionItemList value null");
			return;
		}
		
		int tempMissionItemNum = 0;
		for(int i=0; i<tempMissionItemList.Count; i++){
			if(tempMissionItemList[i] == null){
				tempMissionItemNum ++;
			}
		}
		
		// True when every entry is null, and also for an empty list because 0 >= 0, so the page
		// closes instead of showing.
		if(tempMissionItemNum >= tempMissionItemList.Count){
			if(null == activityUi){
				Debug.LogError("activityUi value null");
				return;
			}
			activityUi.CloseNoviceMission();
			return;
		}
		pageItemContainer.SetData(tempMissionItemList.ToArray());

		if(tempMissionItemNum > nullMissionItemNum){
			UpdateNoviceMissionList();
			nullMissionItemNum = tempMissionItemNum;
		}
	}
	
	public void UpdateNoviceMissionList()
	{
		if(null == grid){
			Debug.LogError("grid value null");
			return;
		}
		grid.repositionNow = true;
	}
}
