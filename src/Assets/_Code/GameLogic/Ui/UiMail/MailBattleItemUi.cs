/*
 * Draws one battle mail row and handles taps on it. SetData fills the labels and switches the
 * read, unread, view and delete markers, using the static MailBattleUi.isDelPanel flag. In delete
 * mode, SetSelected flips the mail's isWillDel mark and redraws the row. The view button asks the
 * mail manager to mark an unread mail as read and then shows an alert message.
 */
using UnityEngine;

public class MailBattleItemUi : BaseItem
{
    public tk2dUIItem viewBtn;
    public tk2dUILabel timeObj;
    public tk2dUILabel  titleObj;
    public tk2dUILabel  contentObj;
    public GameObject readedObj;
    public GameObject  unreadedObj;
    public GameObject selObj;   //选中
    public GameObject delObj;      
	// Use this for initialization
	void Start ()
    {
        viewBtn.OnClick += viewBtnClick;
    }
    MailBattleItem mItem;
    void viewBtnClick()
    {
        // A mail that is already read sends no request, so only the alert appears.
        if (mItem.isRead == false)
        {
            MailManager.msInst.RequestMail_SystemRecv(mItem.id, false);
        }
        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100087);
    }
    public override void SetSelected()
    {
        if (MailBattleUi.isDelPanel)
        {
            mItem.isWillDel = !mItem.isWillDel;
            SetData(mItem);
        }
    }
    public override void SetData(object data)
    {
        mItem = data as MailBattleItem;
        if (mItem != null)
        {
            timeObj.text = Utility.getStringFromTime(mItem.time);
            titleObj.text = mItem.title;
            contentObj.text = mItem.content;
            readedObj.SetActive(mItem.isRead);
            unreadedObj.SetActive(!mItem.isRead);
            // The view button appears only outside delete mode and only for unread mail.
            viewBtn.gameObject.SetActive(!MailBattleUi.isDelPanel && !mItem.isRead);
            delObj.SetActive(MailBattleUi.isDelPanel);
            selObj.SetActive(MailBattleUi.isDelPanel && mItem.isWillDel);
        }
    }
}
