/*
 * Popup for writing a mail to one friend: Show stores the target id and clears the input, and the
 * send button posts non-empty text through the friend manager or shows an alert when the text is
 * empty.
 */
using UnityEngine;

public class FriendMailSendUi : MonoBehaviour {
	public tk2dUIItem		sendBtn;
	public tk2dUILabel		nameObj;
	public tk2dUITextInput 	contentObj;
	public tk2dUIItem		closeBtn;
	
	ulong			mUid;
	// Use this for initialization
	void Start () {
		sendBtn.OnClick += sendBtnClick;			
		closeBtn.OnClick += closeBtnClick;
	}

	void OnEnable() {
		// While enabled, every input update reruns the text restriction on the typed content;
		// OnDisable unhooks it again.
		tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;	
	}
	
	void OnDisable() {
		tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
	}

	void KeyboardStateUpdate() {
		contentObj.Text = Utility.InputStringRestrict(contentObj.Text);
	}
	
	void closeBtnClick()
	{
		this.gameObject.SetActive(false);
	}
	void sendBtnClick()
	{
		if(contentObj.Text != string.Empty)
		{
			FriendManager.msInst.RequestFriend_MailSend(mUid,contentObj.Text);
			closeBtnClick();
		}
		else
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100044);
		}
	}
	public void Show(ulong uid,string name)
	{
		this.gameObject.SetActive(true);
		mUid=uid;
		nameObj.text=name;
		contentObj.Text=string.Empty;
	}
}
