/*
 * Special-instance list screen. Enabling it subscribes to state, history, role and team events and
 * requests the history. Each history, role-info or level-up event redraws the cells from the
 * history library. An update-history event re-requests the history, and a team-set event starts
 * the chosen instance. Closing pops the state and destroys the object.
 */
using UnityEngine;

public class SpecialinsUI : MonoBehaviour
{
    public GameObject stChgObj;
    public ItemContainer itemContainer;

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, OnStChg_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_PveGetSpecialInsHis, OnUpdateSpecialinsInfo, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_PveUpdateSpecialInsHis, OnPveUpdateSpecialInsHis_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, OnRoleInfo_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, OnRoleLevelUp_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSet, this);
        PveManager.msInst.UpdateSpecialIns();    //首次打开请求历史
    }

    void OnDisable()
    {
        SetStChgActive(true);
        SpecialinsUITutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);
    }

    private void OnStChg_Callback(object msg)
    {
        // The state-change object shows only while in the hero-trial state.
        SetStChgActive(State.msInst.GetGameState() == enumGameState.GS_HeroTrial);
    }

    //设置状态改变物体激活状态
    private void SetStChgActive(bool _isActive)
    {
        if (null == stChgObj)
        {
            Debug.LogError("stChgObj value null");
            return;
        }

        stChgObj.SetActive(_isActive);
    }

    private void OnPveUpdateSpecialInsHis_Callback(object msg)
    {
        // This only sends the request; the redraw follows when the get-history event arrives.
        PveManager.msInst.RequestGetSpecialInsHis();
    }

    private void OnRoleInfo_Callback(object msg)
    {
        UpdateSpecialinsList();
    }

    private void OnRoleLevelUp_Callback(object msg)
    {
        // A level-up can unlock instances, since each cell compares the config level with the role
        // level.
        UpdateSpecialinsList();
    }

    private void OnUpdateSpecialinsInfo(object obj)
    {
        UpdateSpecialinsList();
    }

    private void UpdateSpecialinsList()
    {
        if (!itemContainer)
        {
            Debug.LogError("itemContainer value null");
            return;
        }
        itemContainer.SetData(PveManager.msInst.HistoryLibrary.HistoryList);
    }

    private void OnTeamSet(object obj)
    {
        // The message is unboxed as an int, then cast to TeamType, which GetTrialID turns back
        // into trial id 1 or 2.
        TeamType _type = (TeamType)((int)obj);
        PveManager.msInst.RequestStartSpecialIns(_type, SpecialinsType.GetTrialID(_type));
    }

    //关闭
    private void OnCloseClick()
    {
        State.msInst.PopState();

        Destroy(gameObject);
    }
}
