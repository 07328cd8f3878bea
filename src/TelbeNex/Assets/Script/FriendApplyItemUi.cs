/*
 * Draws one pending friend application, taken from a MailFriendItem. Its buttons accept or cancel
 * the request through MailManager, by uid and name.
 */
using UnityEngine;

public class FriendApplyItemUi : BaseItem{
    public tk2dUILabel levelObj;
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel timeObj;
    public tk2dUILabel descObj;
    public tk2dUIItem recvBtn;
    public tk2dUIItem cancelBtn;
    MailFriendItem mItem;

    void Start(){
        recvBtn.OnClick += recvBtnClick;
        cancelBtn.OnClick += cancelBtnClick;
    }
    void recvBtnClick(){
        // Acceptance is refused locally with an alert when the friend library reports it is full,
        // so no request is sent.
        if (FriendManager.msInst.FriendItemLibray.isMax){
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100072);
            return;
        }
        MailManager.msInst.RequestMail_FriendAccept(mItem.uid, mItem.name);
    }
    void cancelBtnClick(){
        MailManager.msInst.RequestMail_FriendCancel(mItem.uid, mItem.name);
    }

    public override void SetData(object data){
        mItem = data as MailFriendItem;
        if (null != mItem){
            UIUtility.SetHeadSpriteName(iconObj, mItem.cardId);
            // The time is shown relative to now by LongTimeOfCur, rather than as an absolute
            // stamp.
            timeObj.text = Utility.LongTimeOfCur(mItem.time);
            // The description is the applicant's name followed by def text 200081.
            descObj.text = mItem.name + Utility.getDescFromDef(200081);
            levelObj.gameObject.SetActive(true);
            levelObj.text = mItem.level.ToString();
            nameObj.text = mItem.name;
        }
    }
}
