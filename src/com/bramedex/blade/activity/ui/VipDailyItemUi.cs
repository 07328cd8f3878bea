/*
 * Shows one VIP daily gift tier: its gift list, its level number and one of three button states. A
 * click requests the daily gift, and each GE_Activity_VipDaily event redraws the stored item with
 * mIndex.
 */
using UnityEngine;

public class VipDailyItemUi : BaseItem {
	
	public ItemContainer itemContainer;
	public tk2dUIItem recvBtn;
	public tk2dTextMesh vipTitleObj;
	
	public GameObject recvedObj;

	// Use this for initialization
	void Start () {
		recvBtn.OnClick += recvBtnClick;
	}
	
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipDaily,VipGiftRes,this);
	}
	
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
	}
	
	void VipGiftRes(object obj){
		SetData(mItem,mIndex);
	}
	
	void recvBtnClick(){
		ActivityManager.msInst.RequestActivity_VipDaily();
	}
	
	VipDailyItem mItem;
	public override void SetData(object data,int index){
		mItem = data as VipDailyItem;
		
		
		// There are three cases. A tier above the role's VIP level shows neither the button nor
		// the received mark. A receivable tier shows the button, and any other tier shows the
		// received mark. For example, tier 3 with VIP 2 hides both.
		if(mItem.level > RoleManager.msInst.RoleInfo.vip){
			recvBtn.gameObject.SetActive(false);
			recvedObj.SetActive(false);
		}else if(mItem.canRecv){
			recvBtn.gameObject.SetActive(true);
			recvedObj.SetActive(false);
			Utility.SetUIItemState(recvBtn,!mItem.canRecv);
		}else{
			recvBtn.gameObject.SetActive(false);
			recvedObj.SetActive(true);
		}
		
		itemContainer.SetData(mItem.giftList.ToArray());
		
		vipTitleObj.text = mItem.level.ToString();
	}
}
