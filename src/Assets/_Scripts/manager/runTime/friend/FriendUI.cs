/*
 * Drives the friend panel: on enable it selects the first tab, subscribes to friend events, fills
 * the list from the friend library and asks the server for fresh data, which redraws the current
 * tab when it arrives. The state field records which tab is shown, 0 for the friend list and 1 for
 * applications. LateUpdate waits two frames before asking the tutorial extension to show its step,
 * retrying until the list is visible.
 */
using UnityEngine;

public static class FriendUITutorialEx
{
    public static void ClearTutorialData(this FriendUi friendUi)
    {
    }
    //好友列表建好后显示当前引导; 列表还没建好时返回 false, 下一帧再试
    public static bool UpdateTutorialData(this FriendUi friendUi)
    {
        if (friendUi.showList == null || !friendUi.showList.gameObject.activeInHierarchy)
            return false;
        TutorialHook.ShowNow();
        return true;
    }
    static void UpdateAdapterBtn(this FriendUi friendUi)
    {
    }
    public static void OnTutorialWillMsgShow(this FriendUi friendUi, TutorialUi tutorial, TutorialStep item)
    {
    }
    public static void OnTutorialMsgClick(this FriendUi friendUi, TutorialUi tutorial, TutorialStep item)
    {
    }
}

public class FriendUi : MonoBehaviour
{
    public tk2dUIItem addBtn;
    public tk2dUIItem delBtn;
    public tk2dUIItem friendBtn;
    public tk2dUIItem applyBtn;
    public tk2dUIItem closeBtn;

    public FriendAddUi addUi;
    public FriendDelUi delUi;
    public FriendApplyUi applyUi;

    public ItemContainer showList;
    public tk2dUILabel numObj;

    public tk2dUIGridView buddyGridView;
    public tk2dUIItem btnAddClose;
    public tk2dUIItem btnBack;

    public GameObject friendInviteNewObj;
    public tk2dUIToggleButtonGroup selGroup;

    int UpdateIndex = 0;

    void Start()
    {
        addBtn.OnClick += addBtnClick;
        delBtn.OnClick += delBtnClick;
        friendBtn.OnClick += friendBtnClick;
        applyBtn.OnClick += applyBtnClick;
        closeBtn.OnClick += closeBtnClick;
    }

    void setNewFun(object param)
    {
        friendInviteNewObj.SetActive(FriendManager.msInst.hasNewInvite);
    }

    int state = 0;
    void OnEnable()
    {
        selGroup.SelectedIndex = 0;
        state = 0;
        // Listeners are registered with this as owner so OnDisable and OnDestroy can remove them
        // all at once.
        Events.msInst.AddEventListener(enumGameEvent.GE_Friend_Get, new GameEventCallBack(getData), this);
        SetData();
        Events.msInst.AddEventListener(enumGameEvent.GE_Friend_State_Change, new GameEventCallBack(setNewFun), this);
        setNewFun(null);
        FriendManager.msInst.RequestFriend_Get(true);
        UpdateIndex = 0;
    }

    void OnDisable()
    {
        FriendUITutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);
    }
    void LateUpdate()
    {
        // Counts LateUpdate calls; on the second it tries the tutorial, and a false result resets
        // the counter so the attempt repeats two frames later. After success the counter climbs to
        // 3 and stops.
        if (UpdateIndex <= 2)
        {
            UpdateIndex++;
            if (UpdateIndex == 2)
            {
                if (!FriendUITutorialEx.UpdateTutorialData(this))
                {
                    UpdateIndex = 0;
                }
            }
        }
    }

    void getData(object param)
    {
        // Re-renders whichever tab was last chosen, so fresh server data does not switch tabs.
        if (state == 0) friendBtnClick();
        else if (state == 1) applyBtnClick();
    }

    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void friendBtnClick()
    {
        state = 0;
        SetData();
    }

    void SetData()
    {
        showList.gameObject.SetActive(true);

        applyUi.gameObject.SetActive(false);
        showList.SetData(FriendManager.msInst.FriendItemLibray.mFriendList.ToArray());
        // Shows the count over the level-based cap, e.g. 12/30.
        numObj.text = FriendManager.msInst.FriendItemLibray.GetItemCount() + "/" + FriendManager.msInst.FriendItemLibray.maxCount;
    }

    void addBtnClick()
    {
        addUi.Show();
        // Resetting the counter makes the tutorial check run again after the add popup opens.
        UpdateIndex = 0;
    }
    void applyBtnClick()
    {
        state = 1;
        showList.gameObject.SetActive(false);
        applyUi.gameObject.SetActive(true);
        applyUi.Show();
    }
    void delBtnClick()
    {
        delUi.Show();
    }

    void closeBtnClick()
    {
        State.msInst.PopState();
    }
}
