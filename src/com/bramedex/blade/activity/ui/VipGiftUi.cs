/*
 * Shows a single VIP gift tier picked from ActivityManager's list, redrawing on enable and on
 * every VIP-gift or role-info event. ShowData picks the tier, decides which buttons and button
 * texts are visible, and then loads the tier's picture, description and gifts. The receive button
 * requests the shown tier by level, and the purchase button opens the mall purchase panel.
 */
using UnityEngine;

public class VipGiftUi : MonoBehaviour {
	
	public ItemContainer itemContainer;
	public tk2dTextMesh vipObj;

	public tk2dUIItem purchaseBtn;
	
	public tk2dUIItem recvBtn;
	
	public tk2dUILabel descObj;
	
	public PicLoadUi texObj;
	
	public GameObject btnTxt1Obj;
	public GameObject btnTxt2Obj;
	
	
	// Use this for initialization
	void Start () {
		recvBtn.OnClick += recvBtnClick;
		
		purchaseBtn.OnClick += purchaseBtnClick;
	}
	
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipGift,VipGiftRes,this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO,VipGiftRes,this);
		ShowData ();
	}
	
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
	}
	
	void VipGiftRes(object obj){
		ShowData ();
	}
	
	public void ShowData ()	{
		// Defaults to the last tier, so the list must hold at least one. The loop replaces it with
		// the first tier that is receivable or not yet received. For example, flags of received,
		// receivable, unreceived pick the second tier.
		mItem = ActivityManager.msInst.VipGift_ItemLibray.mVipGiftList[ActivityManager.msInst.VipGift_ItemLibray.GetItemCount()-1];
		bool bBack = true;
		foreach(VipGiftItem item in ActivityManager.msInst.VipGift_ItemLibray.mVipGiftList){
			
			if(item.canRecv)
			{
				mItem = item;
				bBack = false;
				break;
			}
			else if(item.isRecv == false)
			{
				mItem = item;	
				bBack = false;
				break;
			}
		}	
		if(!bBack)
		{
		   btnTxt1Obj.SetActive (true);	
		   btnTxt2Obj.SetActive (false);
		   recvBtn.gameObject.SetActive(mItem.canRecv);
		   purchaseBtn.gameObject.SetActive(!mItem.canRecv);
		}
		else
		{
		   btnTxt1Obj.SetActive (mItem.canRecv);	
		   btnTxt2Obj.SetActive (!mItem.canRecv);	
		   recvBtn.gameObject.SetActive(true);
		   purchaseBtn.gameObject.SetActive(false);
		   Utility.SetUIItemState(recvBtn,!mItem.canRecv);	
		}
		
		texObj.loadPath = "UI/Texture/Pic/" + mItem.vipConfig.icon;
		descObj.text = Utility.changeEnterString(mItem.vipConfig.level_desc);
		
		itemContainer.SetData(mItem.giftList.ToArray());
		vipObj.text = mItem.level.ToString();
	}
	
	
	
	
	void recvBtnClick(){
		ActivityManager.msInst.RequestActivity_VipGift(mItem.level);
	}
	
	void purchaseBtnClick()
	{
		UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
	}
	
	VipGiftItem mItem;
	
}
