using UnityEngine;

public class SpecialinsUI : MonoBehaviour
{
    public GameObject stChgObj;
    public ItemContainer itemContainer;

    void OnDisable()
    {
        SetStChgActive(true);
        SpecialinsUITutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);
    }

    private void OnStChg_Callback(object msg)
    {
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
        PveManager.msInst.RequestGetSpecialInsHis();
    }

    private void OnRoleInfo_Callback(object msg)
    {
        UpdateSpecialinsList();
    }

    private void OnRoleLevelUp_Callback(object msg)
    {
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
