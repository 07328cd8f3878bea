/*
 * Runs the dwarf card screen. While enabled it listens for state changes, dwarf data arrival and
 * role info, and on disable it shows stChgObj again and drops its listeners. Arrival of dwarf data
 * or role info recomputes the remaining reset count and shows it on a label. Reset is refused with
 * a message when no count is left or the manager disallows it, and otherwise needs confirmation.
 * Closing pops the game state and destroys the screen.
 */
using UnityEngine;

/// <summary>
/// 卡片管理界面
/// </summary>
public class DwarfUI : MonoBehaviour
{
    public GameObject stChgObj=null;
    public GameObject helpObj=null;
    public GameObject shopObj=null;
    public DwarfCardUI cardUi=null;

    public tk2dUILabel resetNumberLabel=null;

    private int times;
	#region 脚本

	// 打开时注册事件(原缺OnEnable), dwarf.get由cardUi.Start请求
	private void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_StChg, OnStChg_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Get, OnDwarfGet_Callback, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, OnRoleInfo_Callback, this);
	}

	private void OnDisable()
	{
		// Sets the object back to visible before leaving, whatever the state callback last set.
		SetStChgObjActive(true);
        DwarfUITutorialEx.ClearTutorialData(this);
		// Removes the listeners registered with this component as owner, including the three added
		// on enable.
		Events.msInst.RemoveEventListener(this);
	}

	private void OnStChg_Callback(object msg)
	{
		// The object is shown only while the current game state is GS_Dwarf.
		SetStChgObjActive(State.msInst.GetGameState() == enumGameState.GS_Dwarf);
	}

	private void SetStChgObjActive(bool _isActive)
	{
		if (null == stChgObj)
		{
			Debug.LogError("stChgObj value null");
			return;
		}

		stChgObj.SetActive(_isActive);
	}

    private void OnDwarfGet_Callback(object msg)
    {
        Init();
    }

    private void Init()
    {
        UpdateTimes();
        DwarfManager.msInst.UpdateBuffAttri();
    }
    private void OnRoleInfo_Callback(object msg)
    {
        UpdateTimes();
    }
    private void UpdateTimes()
    {
        // The VIP level indexes the config table. For example, an allowance of 5 with Time 2 gives
        // 5 - 2 - 1 = 2.
        times = ConfigMgr.Instance.VipVip.configs[RoleManager.msInst.RoleInfo.vip].dwarf - DwarfManager.msInst.Time-1;
        SetResetNumber(times);
    }
    private void SetResetNumber(int _number)
    {
        if (!resetNumberLabel)
        {
            Debug.LogError("resetNumberLabel value null");
            return;
        }
        resetNumberLabel.text = _number.ToString();
    }
    private void OnDwarfReset()
    {
        // Only a count of exactly zero gives message 100028 and stops here.
        if (times == 0)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100028));
            return;
        }

        if (!DwarfManager.msInst.IsCanReset)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100160));
            return;
        }
        // The reset request is sent only when the user picks OK; any other answer does nothing.
        UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL, Utility.getMsgContentFromId(100159), (AlertReturnType retn) => 
        {
            if (retn == AlertReturnType.OK)
            {
                DwarfManager.msInst.RequestReset();
            }
        });

    }

    private void OpenShop()
    {
        if (!shopObj)
        {
            Debug.LogError("shopObj value null");
            return;
        }
        shopObj.SetActive(true);
    }
    private void OnOpenHelp()
    {
        if (!helpObj)
        {
            Debug.LogError("helpObj value null");
            return;
        }
        helpObj.SetActive(true);
    }
    private void OnCloseHelp()
    {
        if (!helpObj)
        {
            Debug.LogError("helpObj value null");
            return;
        }
        helpObj.SetActive(false);
    }

    private void OnClose()
    {
        // Pops the game state before destroying the object.
        State.msInst.PopState();
        Destroy(this.gameObject);
    }
	#endregion
}
