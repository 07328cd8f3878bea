/*
 * Row in the delete-friends list. Tapping it flips the item's willDel mark, redraws the mark and
 * tells FriendDelUi to update its cancel button.
 */
using UnityEngine;

public class FriendDelItemUi : BaseItem{
    public FriendItemInfoUi infoUi;
    public GameObject delObj;
    FriendItem mItem;
    void Start(){
    }

    public override void SetSelected(){
        if (null != mItem){
            // willDel lives on the shared FriendItem, so FriendDelUi.delBtnClick sees the mark
            // when collecting uids.
            mItem.willDel = !mItem.willDel;
            SetData(mItem);
            FriendDelUi.mInst.SelectItem();
        }
    }

    public override void SetData(object data){
        mItem = data as FriendItem;
        if (null != mItem){
            infoUi.SetData(mItem);
            delObj.SetActive(mItem.willDel);
        }
    }
}
