/*
 * Lists pending friend applications from FriendApply_Library. It refreshes whenever friend data
 * arrives and when Show opens it.
 */
using UnityEngine;

public class FriendApplyUi : MonoBehaviour {
    public ItemContainer itemContainer;
    void Start(){
        Events.msInst.AddEventListener(enumGameEvent.GE_Friend_Get, getData);
    }

    void getData(object obj){
        SetData();
    }

    public void Show(){
        gameObject.SetActive(true);
        getData(null);
    }

    void SetData(){
        itemContainer.SetData(FriendManager.msInst.FriendApply_Library.mMailFriendList.ToArray());
    }
}
