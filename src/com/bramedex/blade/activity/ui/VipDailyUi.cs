/*
 * Shows the role's VIP level and fills itemContainer with the daily gift tiers from getLastList.
 * This runs on enable and on each role-info event, and the selection is reset to the first entry
 * before filling.
 */
using UnityEngine;

public class VipDailyUi : MonoBehaviour {
	
	public ItemContainer itemContainer;
	public tk2dTextMesh vipObj;
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO,ShowData,this);
		ShowData(null);
	}
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
	}
	
	void ShowData(object obj){
		vipObj.text = RoleManager.msInst.RoleInfo.vip.ToString();
		
		itemContainer.selIndex = 0;
		
		itemContainer.SetData(ActivityManager.msInst.VipDaily_ItemLibray.getLastList().ToArray());
		vipObj.text = RoleManager.msInst.RoleInfo.vip.ToString();
	}
}
