/*
 * Shows the first-pay reward items and sets the enter button's state from whether payment has been
 * made. It refreshes from ActivityManager when enabled and again on the first-pay receive and
 * activity get events.
 */
using UnityEngine;

public class FirstPayUi : MonoBehaviour 
{
	public tk2dUIItem enterBtn;
	public ItemContainer itemContainer;
	
	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_FristPayRecv, getData,this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Get, getData,this);
		// Draws immediately, so the panel is filled before any event arrives.
		getData(null);
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	void getData(object param)
	{
		SetData(ActivityManager.msInst.firstPayData);
	}

	void SetData(FirstPayData data)
	{
		itemContainer.SetData(data.itemList);
		Utility.SetUIItemState(enterBtn,data.isPay);
	}
}
