/*
 * Shows a received friend mail in a popup and routes its buttons: close hides it, reply hides it
 * and opens the send popup for the stored sender, and delete hides it and asks the mail manager to
 * delete.
 */
using UnityEngine;

public class FriendMailRecvUi : MonoBehaviour {
	public tk2dUILabel	titleObj;
	public tk2dUILabel	contentObj;
	public tk2dUIItem	closeBtn;
	public tk2dUIItem	replyBtn;
	public tk2dUIItem	delBtn;
	
	ulong				mUid;
	string				mName;
	MailFriendItem		mItem;
	// Use this for initialization
	void Start () {
		closeBtn.OnClick += closeBtnClick;		
		replyBtn.OnClick += replyBtnClick;		
		delBtn.OnClick += delBtnClick;		
	}
	void replyBtnClick()
	{
		this.gameObject.SetActive(false);
		UiTransmit.msInst.GetAlertUi().ShowFriendMailSendUi(mUid,mName);
	}
	void delBtnClick()
	{
		this.gameObject.SetActive(false);
		// Flips the item's delete flag rather than setting it, before the delete request is sent.
		mItem.isWillDel = !mItem.isWillDel;
		MailManager.msInst.RequestMail_Del_From_Lib();
	}
	void closeBtnClick()
	{
		this.gameObject.SetActive(false);
	}
	public void Show(MailFriendItem item,ulong uid,string name,string title,string content)
	{
		mItem=item;
		mName=name;
		mUid=uid;
		this.gameObject.SetActive(true);
		titleObj.text=Utility.GetFormatString(300040,name);
		contentObj.text=content;
	}
}
