/*
 * Lists the seven-day login rewards, drawing them when enabled and again each time the DayLsn
 * timer callback fires, until the timer is removed on disable.
 */
using UnityEngine;

public class Login7DayUi : MonoBehaviour 
{
	public ItemContainer itemContainer;

	void OnEnable()
	{
		ShowData();
		TimerUtility.msInst.AddTimer(-1,-1,0,0,1,DayLsn,true);
	}
	
	void OnDisable()
	{	
		TimerUtility.msInst.RemoveTimer(DayLsn);
	}

	void DayLsn()
	{
		ShowData();
	}
	
	void ShowData()
	{
		itemContainer.SetData(ActivityManager.msInst.Login7Day_ItemLibrary.mLogin7DayList.ToArray());	
	}
}
