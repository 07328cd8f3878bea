/*
 * Draws one friend mail row, which is either a friend request (Apply) or a message (Mail), and
 * opens it when tapped. SetData picks the texts for the type and the head icon from cardId. It
 * also sets the delete markers from MailFriendUi.isDelPanel. Outside delete mode, SetSelected
 * takes the same path as the view button: an unread mail is marked read through the mail manager,
 * then the item is handed to the FriendMailRecvUi popup. recvBtnClick and cancelBtnClick send the
 * accept and decline requests.
 */
using UnityEngine;

public class MailFriendItemUi : BaseItem
{
    public tk2dUILabel levelObj;//等级
    public tk2dBaseSprite  iconObj;
    public tk2dUILabel  nameObj; //申请加好友
    public tk2dUILabel  timeObj; //时间
    public tk2dUILabel  descObj;//前面名字 加好友？
    public GameObject selObj;   //选中
    public GameObject delObj;
    public tk2dUIItem viewBtn;
    public FriendMailRecvUi  mailRecvUi;
    public GameObject readedObj;
    public GameObject  unreadedObj;
	// Use this for initialization
	void Start () {
        viewBtn.OnClick += viewBtnClick;
	}
    MailFriendItem mItem;
    //接受
    void recvBtnClick()
    {
        // When the friend list is full, alert 100072 appears and no accept request is sent.
        if (FriendManager.msInst.FriendItemLibray.isMax)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100072);
            return;
        }
        MailManager.msInst.RequestMail_FriendAccept(mItem.uid, mItem.name);
    }
    //取消
    void cancelBtnClick()
    {
        MailManager.msInst.RequestMail_FriendCancel(mItem.uid, mItem.name);
    }
    void viewBtnClick()
    {
        if(mItem.isRead == false)
        {
            MailManager.msInst.RequestMail_SystemRecv(mItem.id, false);
        }
        // The popup opens even for a mail that was already read; only the read request is skipped.
        mailRecvUi.Show(mItem, mItem.uid, mItem.name,mItem.mailData.title,mItem.mailData.content);
    }
    public override void SetSelected()
    {
        if (MailFriendUi.isDelPanel)
        {
            mItem.isWillDel = !mItem.isWillDel;
            SetData(mItem);
        }
        else
        {
            viewBtnClick();
        }
    }
    public override void SetData(object data)
    {
        mItem = data as MailFriendItem;
        if (mItem != null)
        {
            UIUtility.SetHeadSpriteName(iconObj, mItem.cardId);
            timeObj.text = Utility.LongTimeOfCur(mItem.time);
            // A type other than Apply or Mail leaves the desc, level and name labels as they were.
            if (mItem.type == MailFriendItemType.Apply)
            {
                descObj.text = mItem.name + Utility.getDescFromDef(200081);
                levelObj.gameObject.SetActive(true);
                levelObj.text = mItem.level.ToString();
                nameObj.text = Utility.getDescFromDef(200120);
            }
            else if(mItem.type == MailFriendItemType.Mail)
            {
                descObj.text =Utility.GetFormatString(300040,mItem.name);
                levelObj.gameObject.SetActive(false);
                nameObj.text = Utility.getDescFromDef(200082);               
            }
            // A friend request never shows the view button. A message shows it only while unread
            // and outside delete mode.
            viewBtn.gameObject.SetActive( !MailFriendUi.isDelPanel && (mItem.type == MailFriendItemType.Mail && mItem.isRead == false));
                        delObj.SetActive(MailFriendUi.isDelPanel); 
            selObj.SetActive(MailFriendUi.isDelPanel && mItem.isWillDel);
            readedObj.SetActive(mItem.isRead);
            unreadedObj.SetActive(!mItem.isRead);
        }
    }
}
