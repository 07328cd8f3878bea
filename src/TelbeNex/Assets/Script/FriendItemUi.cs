/*
 * Row in the friend list with buttons to send stamina, receive stamina and open a mail form. Send
 * and receive are checked locally before any request is sent.
 */
using UnityEngine;

public class FriendItemUi : BaseItem{
    public FriendItemInfoUi infoUi;
    public tk2dUIItem sendStaminaBtn;
    public tk2dUIItem recvStaminaBtn;
    public tk2dUIItem mailBtn;
    FriendItem mItem;

    void Start(){
        sendStaminaBtn.OnClick += sendStaminaBtnClick;
        recvStaminaBtn.OnClick += recvStaminaBtnClick;
        mailBtn.OnClick += mailBtnClick;
    }

    void sendStaminaBtnClick(){
        if (null != mItem){
            // Per-friend check; when it fails, an alert formatted with the friend's name is shown
            // instead of a request.
            if (!mItem.canSend){
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300038, mItem.name));
                return;
            }
            FriendManager.msInst.RequestFriend_StaminaSend(mItem.uid, mItem.name);
        }
    }
    void recvStaminaBtnClick(){
        if (null != mItem){
            // This check is on the whole friend library rather than on the row, so it reflects a
            // shared limit on receiving.
            if (!FriendManager.msInst.FriendItemLibray.canRecvStamina){
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300039));
                return;
            }
            FriendManager.msInst.RequestFriend_StaminaRecv(mItem.uid);
        }
    }
    void mailBtnClick(){
        UiTransmit.msInst.GetAlertUi().ShowFriendMailSendUi(mItem.uid, mItem.name);
    }

    public override void SetData(object data){
        mItem = data as FriendItem;

        infoUi.SetData(mItem);

        // The receive button appears only when this friend has stamina waiting.
        recvStaminaBtn.gameObject.SetActive(mItem.recvStamina);
        // The send button's state is driven by the inverse of canSend; the click handler still
        // re-checks canSend.
        Utility.SetUIItemState(sendStaminaBtn, !mItem.canSend);
    }
}
