/*
 * Shows one pay-reward entry: its icon, name, paid amount and required amount. A click on its
 * button sends a receive request with the entry's id, and the button's state follows canRecv.
 */
using UnityEngine;

public class PayRewardItemUi : BaseItem {
	
	public tk2dUILabel nameObj;
	public tk2dBaseSprite iconObj;
	public tk2dUILabel payObj;
	public tk2dUILabel needPayObj;
	public tk2dUIItem recvBtn;
	
	PayRewardItem mItem;
	// Use this for initialization
	void Start () {
		recvBtn.OnClick += recvBtnClick;
	}
	
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_PayRecv,getData,this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Get,getData,this);
		getData(null);
	}
	
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
	}
	
	void recvBtnClick(){
		ActivityManager.msInst.RequestActivity_PayRecv(mItem.id);
	}
	
	void getData(object param){
	}
	
	public override void SetData(object data){
		mItem = data as PayRewardItem;
		if(mItem != null){
			UIUtility.SetHeadSpriteName(iconObj,mItem.itemId);
			nameObj.text = mItem.name;
			payObj.text = mItem.pay.ToString();
			needPayObj.text = mItem.needPay.ToString();
			// Passes the negation of canRecv, so an entry that can be received passes false.
			Utility.SetUIItemState(recvBtn,!mItem.canRecv);
		}
	}
}
