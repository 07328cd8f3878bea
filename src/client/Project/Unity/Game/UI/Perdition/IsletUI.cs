/*
 * Main islet screen, switching among its main list, level view, shop and buff shop. Enabling it
 * subscribes to state-change, update, log and team-set events and runs the update handler. That
 * handler returns to the main list, requests a fresh log and closes the team panel. Each log reply
 * recomputes the remaining resets and the difficulty list, and a team-set event sends the battle
 * request. Closing pops the game state and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class IsletUI : MonoBehaviour
{
    public GameObject stChgObj;
    public GameObject helpObj;
    public GameObject shopObj;
    public GameObject buffShopObj;
    public IsletLevelUI isletLevel;
    public GameObject mainObj;
    public tk2dUILabel resetNumberLabel;
    public ItemContainer itemContainer;
    public tk2dUIItem easyBtn;

    /// <summary>
    /// Resets still available, derived from the VIP table in UpdateIsletLog and read by OnReset.
    /// </summary>
    private int resetNumberValue;
    private List<IsletInfo> isletInfoList;

    private void OnStChg_Callback(object msg)
    {
        // The state-change object shows only while the game is in the islet state.
        SetStChgObjActive(State.msInst.GetGameState() == enumGameState.GS_Islet);
    }

    //设置状态改变物体激活状态
    private void SetStChgObjActive(bool _isActive)
    {
        if (null == stChgObj)
        {
            Debug.LogError("stChgObj value null");
            return;
        }

        stChgObj.SetActive(_isActive);
    }

    /// <summary>
    /// Also runs directly from OnEnable with a null message to build the first view.
    /// </summary>
    private void OnIsletUpdate_Callback(object msg)
    {
        OnOpenMain();
        IsletManager.msInst.RequestIsletLog();
        Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_CLOSE);
    }

    // 打开时注册事件并请求日志(原缺OnEnable)
    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, OnStChg_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_Update, OnIsletUpdate_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_Log, OnIsletLog, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSet, this);
        OnIsletUpdate_Callback(null);
    }

    private void OnDisable()
    {
        IsletUITutorialEx.ClearTutorialData(this);
        // The state-change object is left active when this panel is hidden.
        SetStChgObjActive(true);
        Events.msInst.RemoveEventListener(this);
    }

    private static AlertUi.AlertCallback fa;
    private void OnTeamSet(object msg)
    {
        IsletManager.msInst.RequestIsletStartbattle();
    }

    private void OnIsletLog(object msg)
    {
        UpdateIsletLog();
        UpdateIsletInfo();
    }

    //更新组织日志
    private void UpdateIsletLog()
    {
        IsletNP.Log.ResponseData _resp = IsletManager.msInst.GetIsletLogResp();
        // VIP allowance minus resets used minus one: allowance 3 with 1 used leaves 1. A negative
        // result still displays, and OnReset treats anything up to 0 as none left.
        resetNumberValue = ConfigMgr.Instance.VipVip.configs[RoleManager.msInst.RoleInfo.vip].islet - _resp.times - 1;
        SetResetNumber(resetNumberValue);
    }

    //更新组织信息
    private void UpdateIsletInfo()
    {
        if (isletInfoList == null)
        {
            isletInfoList = new List<IsletInfo>();
            // The list is built once from the config table in dictionary order and reused; only
            // the flags below change.
            foreach (KeyValuePair<int, IsletIsletConfig> _pair in ConfigMgr.Instance.IsletIslet.configs)
            {
                IsletInfo _info = new IsletInfo();
                _info.isletConfig = _pair.Value;
                isletInfoList.Add(_info);
            }
        }
        for (int i = 0; i < isletInfoList.Count; ++i)
        {
            isletInfoList[i].isOpenLevel = isletInfoList[i].isletConfig.level <= RoleManager.msInst.RoleInfo.level;
            // When UseDifficult is 0, every difficulty counts as active; otherwise only the one
            // equal to it is active.
            isletInfoList[i].isActiveLevel = IsletManager.msInst.UseDifficult == 0 ? true : isletInfoList[i].isletConfig.difficulty == IsletManager.msInst.UseDifficult;
        }
        itemContainer.SetData(isletInfoList.ToArray());
    }

    //打开Buff商店
    private void OnOpenBuffShop()
    {
        SetBuffShopObjActive(true);
    }

    //打开商店
    private void OnOpenShop()
    {
        SetShopObjActive(true);
    }

    //挑战复位
    private void OnReset()
    {
        // A reset is refused while UseDifficult is 0, the same value that leaves every difficulty
        // open.
        if (IsletManager.msInst.UseDifficult == 0)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100153);
            return;
        }
        if (resetNumberValue <= 0)
        {
            // The alert differs by VIP level: one message below 6, another from 6 up.
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg,
                RoleManager.msInst.RoleInfo.vip < 6 ? 100028 : 100147);
            return;
        }
        UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL, Utility.getMsgContentFromId(100159), 
        (AlertReturnType retn) =>
        {
            if(retn == AlertReturnType.OK)
            {
                IsletManager.msInst.RequestIsletReset();
            }
            return;
        });
    }

    private void OnReset_Callback()
    {
        // Lowers the local count at once, then asks for a log so UpdateIsletLog recomputes it.
        resetNumberValue -= 1;
        IsletManager.msInst.RequestIsletLog();
    }

    //关闭
    private void OnCloseObject()
    {
        // The state is popped before the object is destroyed; the listeners are removed in
        // OnDisable.
        State.msInst.PopState();

        Destroy(gameObject);
    }

    //打开帮助界面
    private void OnOpenHelp()
    {
        SetHelpActive(true);
    }

    //关闭帮助界面
    private void OnCloseHelp()
    {
        SetHelpActive(false);
    }

    //设置帮助界面激活状态
    private void SetHelpActive(bool _isActive)
    {
        if (!helpObj)
        {
            Debug.LogError("helpObj value null");
            return;
        }
        helpObj.SetActive(_isActive);
    }

    //设置重置数值
    private void SetResetNumber(object _text)
    {
        if (!resetNumberLabel)
        {
            Debug.LogError("resetNumberLabel value null");
            return;
        }
        // Takes any object and shows its ToString text; callers pass the int reset count.
        resetNumberLabel.text = _text.ToString();
    }

    //打开主
    public void OnOpenMain()
    {
        // Hides the other three views and rebuilds the difficulty list, so the main list is
        // current whenever it is shown.
        SetMainActive(true);
        SetLevelActive(false);
        SetShopObjActive(false);
        SetBuffShopObjActive(false);
        UpdateIsletInfo();
    }

    //打开关卡
    public void OnOpenLevel()
    {
        SetLevelActive(true);
        SetMainActive(false);
    }

    //设置关卡激活状态
    private void SetLevelActive(bool _isActive)
    {
        if (!isletLevel)
        {
            Debug.LogError("levelObj value null");
            return;
        }
        isletLevel.gameObject.SetActive(_isActive);
        // The page is chosen only when the level view is being shown.
        if (_isActive)
        {
            isletLevel.UpdatePage();
        }
    }

    //设置主激活状态
    private void SetMainActive(bool _isActive)
    {
        if (!mainObj)
        {
            Debug.LogError("mainObj value null");
            return;
        }
        mainObj.SetActive(_isActive);
    }

    //设置BuffShop激活状态
   private void SetBuffShopObjActive(bool _isActive)
    {
        if (!buffShopObj)
        {
            Debug.LogError("buffShopObj value null");
            return;
        }
        buffShopObj.SetActive(_isActive);
    }

    //设置Shop激活状态
    private void SetShopObjActive(bool _isActive)
    {
        if (!shopObj)
        {
            Debug.LogError("shopObj value null");
            return;
        }
        shopObj.SetActive(_isActive);
    }
}
