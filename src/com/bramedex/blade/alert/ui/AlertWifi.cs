/*
 * Two-button prompt that reports false for cancel and true for continue to a callback set by
 * AlertUi.ShowWifiUi. It then hides itself and clears the callback, so each showing answers once.
 */
using UnityEngine;

public class AlertWifi : MonoBehaviour {
	
	public tk2dUIItem cancelBtn;
	
	public tk2dUIItem continueBtn;
	
	public delegate void CallBackFun( bool isContinue );
	
	public CallBackFun callBackFun;

	// Use this for initialization
	void Start () {
		cancelBtn.OnClick += cancelBtnClick;
		continueBtn.OnClick += continueBtnClick;
	}
	
	private void cancelBtnClick()
	{
		callBackFun(false);
		gameObject.SetActive(false);
		callBackFun = null;
	}

	private void continueBtnClick()
	{
		callBackFun(true);
		gameObject.SetActive(false);
		callBackFun = null;
	}

}
