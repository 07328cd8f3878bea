/*
 * Daily mission panel. On enable it subscribes to mission, level-up and error events plus a
 * repeating timer, and each of these rebuilds the grid from MissionManager's daily missions.
 * GridCellForPos creates or recycles cells, and cells send receive clicks to
 * GridCellActionCallback. That callback checks bag space, shows a loading overlay and requests
 * completion. The completion or error event then hides the overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionUi : MonoBehaviour
{
	public tk2dUIToggleButtonGroup tglGrpType;
	public tk2dUIGridView gridView;
    public GameObject titleObj;

	public List<MissionItem> mMissionItems = new List<MissionItem>();

	void Awake()
	{
		// The template stays hidden; only instantiated copies are shown.
		gridView.cellTempObj.SetActive(false);
		gridView.cellDelegate = GridCellForPos;
	}

    void OnEnable() {
        RegisterEvents();
        ReloadMissionData();
    }

    void OnDisable() {
        MissionUiTutorialEx.Exit(this);

        MissionUiTutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);

        TimerUtility.msInst.RemoveTimer(DayLsn);
    }

    void RegisterEvents() {
        Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_LIST, OnMissionListEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_COMPLETE, OnMissionCompleteEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_DONE, OnMissionDoneEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, LevelUpRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);

        // The timer calls DayLsn to reload; OnDisable removes it by the same callback.
        TimerUtility.msInst.AddTimer(-1, -1, 0,0,1, DayLsn,true);
    }

    void DayLsn()
    {
        ReloadMissionData();
    }

	public void ReloadMissionData()
	{
		mMissionItems.Clear();
		mMissionItems.AddRange(MissionManager.msInst.GetDailyMissions());
		// Reset and ClearAll run before the size is set, so the grid rebuilds from scratch: one
		// column and one row per mission.
		gridView.Reset();
		gridView.ClearAll();
		gridView.numberOfCols = 1;
		gridView.numberOfRows = mMissionItems.Count;
		gridView.ReloadData();
        // titleObj is shown only when there are no missions.
        titleObj.SetActive(mMissionItems.Count == 0);
	}
    void LevelUpRes(object param)
    {
        ReloadMissionData();
    }
	void OnBackClick()
	{
		gameObject.SetActive(false);
	}

	tk2dUIGridViewCell GridCellForPos(tk2dUIGridView gridView, int row, int col)
	{
		// A dequeued cell is reused when one is available. Only newly instantiated cells are given
		// the delegate, so recycled cells keep the one set when they were created.
		MissionGridViewCell gridCell = gridView.DequeueCell() as MissionGridViewCell;
		if (null == gridCell)
		{
			GameObject cell = Instantiate(gridView.cellTempObj.gameObject) as GameObject;
			cell.SetActive(true);
			gridCell = cell.GetComponent<MissionGridViewCell>();
			gridCell.actionDelegate = GridCellActionCallback;
		}
		MissionItem data = mMissionItems[row];
		gridCell.SetUIData(data);
        gridCell.gameObject.SetActive(true);
		return gridCell;
	}

    void GridCellActionCallback(MissionGridViewCell objCell)
    {
		// Row must index mMissionItems; a row past the current count is ignored.
		if (mMissionItems.Count > objCell.Row)
		{
            // With a full bag no request is sent, and an alert names the item that is over space.
            if (BagManager.msInst.IsOverSpace())
            {
                string itemName = BagManager.msInst.OverSpaceName();
                UiTransmit.msInst.GetAlertUi().Show(AlertType.OK,100070, null, itemName);
                return;
            }
            // The loading overlay stays until GE_MISSION_COMPLETE or GE_MANAGER_ERROR turns it
            // off.
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
            MissionItem mission = mMissionItems[objCell.Row];
            MissionManager.msInst.RequestMissionComplete(mission.Id);
		}
    }

	void OnMissionListEvent(object param)
	{       
		ReloadMissionData();
	}

	void OnMissionCompleteEvent(object param)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		// Shows the award icons of MissionManager's OptMission before reloading.
		MissionItem mission = MissionManager.msInst.OptMission;
		UiTransmit.msInst.GetAlertUi().ShowIcon(mission.AwardItems, null);
		ReloadMissionData();

        MissionUiTutorialEx.Enter(this);
	}

	void OnMissionDoneEvent(object param)
	{
		ReloadMissionData();
	}

	void OnManagerErrorEvent(object param)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		// The payload is cast to ManagerError; any other payload type makes the cast throw.
		ManagerError error = (ManagerError)param;
		UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, error.ErrorString());
	}
}
