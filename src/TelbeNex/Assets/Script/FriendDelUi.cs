/*
 * Panel for deleting several friends at once, with rows marking friends through willDel on the
 * library's items. mInst lets rows reach this panel; it is set in Start and cleared in OnDestroy.
 * Any friend-data event rebuilds the list and clears all marks.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendDelUi : MonoBehaviour {
    public tk2dUIItem closeBtn;
    public tk2dUIItem cancelBtn;
    public tk2dUIItem delBtn;
    public tk2dUILabel numObj;
    public ItemContainer itemContainer;
    public static FriendDelUi mInst;
    FriendLibrary mLib;
    void Start(){
        closeBtn.OnClick += closeBtnClick;
        cancelBtn.OnClick += cancelBtnClick;
        delBtn.OnClick += delBtnClick;
        Events.msInst.AddEventListener(enumGameEvent.GE_Friend_Get, getData);
        mInst = this;
    }
    void OnDestroy(){
        mInst = null;
    }

    public void SelectItem(){
        // This is the same call SetData makes with true when nothing is marked; the argument is
        // recomputed from hasDelItem after each toggle.
        Utility.SetUIItemState(cancelBtn, !mLib.hasDelItem);
    }
    void getData(object param){
        SetData();
    }
    void closeBtnClick(){
        gameObject.SetActive(false);
    }
    void cancelBtnClick(){
        mLib.ResetWillDel();
        SetData();
    }
    void delBtnClick(){
        List<ulong> uids = new List<ulong>();
        foreach (var friend in mLib.mFriendList) {
            if (friend.willDel){
                uids.Add(friend.uid);
            }
        }
        // Today's deletions plus this batch may not exceed maxDel. With today_delete 8 and maxDel
        // 10, three marks give 11 and raise the alert; two marks give 10 and pass.
        if (FriendManager.msInst.FriendItemLibray.today_delete + uids.Count>FriendManager.msInst.FriendItemLibray.maxDel){
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 200085);
            return;
        }
        FriendManager.msInst.RequestFriend_Del(uids.ToArray());
    }

    public void Show(){
        gameObject.SetActive(true);
        SetData();
    }

    public void SetData(){
        mLib = FriendManager.msInst.FriendItemLibray;
        // Every refresh, including the friend-get event that follows a delete, starts with no
        // friends marked.
        mLib.ResetWillDel();
        Utility.SetUIItemState(cancelBtn, true);
        itemContainer.SetData(mLib.mFriendList.ToArray());
        // Shown as current friend count over the library's maxCount, for example "12/50".
        numObj.text =  mLib.GetItemCount() +"/"+ mLib.maxCount;
    }
}
