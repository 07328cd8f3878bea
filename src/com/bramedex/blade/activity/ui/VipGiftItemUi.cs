/*
 * Shows one VIP gift tier with its gift list and a formatted level title, sets the receive button
 * from canRecv, and requests that tier by level on click. A GE_Activity_VipGift event redraws the
 * stored item.
 */
using UnityEngine;

public class VipGiftItemUi : BaseItem {
	
	public ItemContainer itemContainer;
	public tk2dUIItem recvBtn;
	public tk2dUILabel vipTitleObj;
	
	// Use this for initialization
	void Start () {
		recvBtn.OnClick += recvBtnClick;
	}
	
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipGift,VipGiftRes,this);
	}
	
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
	}
	
	void VipGiftRes(object obj){
		SetData(mItem,mIndex);
	}
	
	void recvBtnClick(){
		ActivityManager.msInst.RequestActivity_VipGift(mItem.level);
	}
	
	VipGiftItem mItem;
	public override void SetData(object data,int index){
		mItem = data as VipGiftItem;
		Utility.SetUIItemState(recvBtn,!mItem.canRecv);
		itemContainer.SetData(mItem.giftList.ToArray());
		
		vipTitleObj.text = Utility.GetFormatString(300070, mItem.level);
	}
}
