/*
 * Draws one row of the add-friend list. It shows either an add button or a "request sent" marker,
 * chosen by the item's isSendAdd flag.
 */
using UnityEngine;

public class FriendAddItemUi : BaseItem{
    public FriendItemInfoUi infoUi;
    public tk2dUIItem addBtn;
    public GameObject addObj;
    FriendItem mItem;


    void Start(){
        addBtn.OnClick += addBtnClick;
    }

    void addBtnClick(){
        // mItem is null until SetData receives a FriendItem, so clicks before that do nothing.
        if (null != mItem){
            FriendManager.msInst.RequestFriend_Add(mItem.uid);
        }
    }

    public override void SetData(object data){
        mItem = data as FriendItem;
        if (null != mItem){
            infoUi.SetData(mItem);
            addBtn.gameObject.SetActive(!mItem.isSendAdd);
            addObj.SetActive(mItem.isSendAdd);
        }
    }
}
