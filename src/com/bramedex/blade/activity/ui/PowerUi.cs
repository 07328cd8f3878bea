/*
 * Drives a power-receive button from ActivityManager.powerData. It toggles two icons by canRecv at
 * enable and then every half second. A click sends a receive request when canRecv is set;
 * otherwise it raises an alert message chosen by isInTime.
 */
using UnityEngine;

public class PowerUi : MonoBehaviour {
	
	public tk2dUIItem recvBtn;
	public GameObject icon1Obj;
	public GameObject icon2Obj;

	// Use this for initialization
	void Start () {
		recvBtn.OnClick += recvBtnClick;
	}
	
	void OnEnable(){
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_PowerRecv,getData,this);
		// Passing false skips the power alert, which appears only when a GE_Activity_PowerRecv
		// event carries true. The cast in getData requires every argument to be a bool.
		getData(false);
		InvokeRepeating("UpdateRecvBtn",0.01f,0.5f);
	}
	
	void OnDisable(){
		Events.msInst.RemoveEventListener(this);
		CancelInvoke("UpdateRecvBtn");
	}
	
	PowerData mData;
	void recvBtnClick(){
		if(!mData.canRecv){
			if(mData.isInTime)
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg,100162);
			else
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg,100161);
			return;
		}
		ActivityManager.msInst.RequestActivity_PowerRecv();
	}
	
	void getData(object param){
		bool isAlert = (bool)param;
		if(isAlert){
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100093, null, ActivityManager.msInst.powerData.power);
		}
		SetData(ActivityManager.msInst.powerData);
	}
	
	void SetData(PowerData data){
		mData = data;
		UpdateRecvBtn();
	}
	
	void UpdateRecvBtn(){
		icon1Obj.SetActive(mData.canRecv);
		icon2Obj.SetActive(!mData.canRecv);
	}
}
