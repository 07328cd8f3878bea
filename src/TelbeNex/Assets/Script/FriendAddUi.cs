/*
 * Panel for adding friends, showing either recommended players or search results in a grid
 * container. Recommendation events route to getData and friend-list events to getData1. Before
 * each request, mType on the manager is set to 1 for recommendations or 2 for search.
 */
using UnityEngine;

public class FriendAddUi : MonoBehaviour {
    public tk2dUIItem closeBtn;
    public tk2dUIItem showSearchBtn;
    public tk2dUIItem changeBtn;
    public tk2dUITextInput searchTextObj;
    public tk2dUIItem searchBtn;
    public ItemContainer itemContainer;
    bool showSearch;

    void Start(){
        closeBtn.OnClick += closeBtnClick;
        changeBtn.OnClick += changeBtnClick;
        searchBtn.OnClick += searchBtnClick;
        Events.msInst.AddEventListener(enumGameEvent.GE_Friend_RecommendGet, getData);
        Events.msInst.AddEventListener(enumGameEvent.GE_Friend_Get, getData1);
    }

    void OnEnable(){
        searchTextObj.Text = string.Empty;
        ((GridViewItemContainer)itemContainer).gridView.Value = 0;
        getData(1);
        // While the panel is active, the search text is run through InputStringRestrict on every
        // input update. OnDisable unsubscribes this.
        tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;
    }
    void OnDisable(){
        tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
    }

    void KeyboardStateUpdate(){
        searchTextObj.Text = Utility.InputStringRestrict(searchTextObj.Text);
    }

    void getData1(object param){
        ShowData(FriendManager.msInst.FriendRecommend_ItemLibray.getRecommondItems(true));
    }
    void getData(object param){
        // param must be a boxed int. 1 shows the recommendation library; any other value shows the
        // search library's list.
        int num = (int)param;
        if (num == 1){
            ShowData(FriendManager.msInst.FriendRecommend_ItemLibray.getRecommondItems(false));
        }else{
            ShowData(FriendManager.msInst.FriendRecommend_SearchItemLibray.mFriendList.ToArray());
        }
    }
    void closeBtnClick(){
        gameObject.SetActive(false);
        showSearch = false;
    }
    void showSearchBtnClick(){
        showSearch = !showSearch;
        searchTextObj.gameObject.SetActive(showSearch);
        if (showSearch){
            getData(2);
        }else{
            getData(1);
        }
    }

    void changeBtnClick(){
        FriendManager.msInst.mType = 1;
        // Passing true, as getData1 does, yields the recommendation set for a change request.
        // OnEnable's path passes false.
        ShowData(FriendManager.msInst.FriendRecommend_ItemLibray.getRecommondItems(true));
    }
    void searchBtnClick(){
        FriendManager.msInst.mType = 2;
        FriendManager.msInst.RequestFriend_Search(searchTextObj.Text);
    }

    public void Show(){
        FriendManager.msInst.mType = 1;
        gameObject.SetActive(true);
        getData1(null);
    }

    void ShowData(FriendItem[] friendList){
        itemContainer.SetData(friendList);
    }
}
