/*
 * Fills itemContainer with ActivityManager's pay-reward list on enable and whenever a pay-receive
 * or activity-get event fires.
 */
using UnityEngine;

public class PayRewardUi : MonoBehaviour {
	
	public ItemContainer itemContainer;
	
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_PayRecv,getData,this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Get,getData,this);
		getData(null);
		// Cached data is shown first, then fresh activity data is requested.
		ActivityManager.msInst.RequestActivity_Get();
	}
	
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
	}
	
	void getData(object param){
		SetData(ActivityManager.msInst.PayReward_ItemLibray);
	}
	
	void SetData(PayRewardLibrary lib){
		itemContainer.SetData(lib.mPayRewardList.ToArray());
	}
}
