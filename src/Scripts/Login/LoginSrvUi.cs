/*
 * Drives a login-and-server-select panel: it keeps the visible login controls in step with the SDK
 * login state, shows the chosen server's name and state, and sends the enter or test-login
 * request. OnEnable registers listeners for server-list, login and logout events and then calls
 * those handlers once itself, so the panel reflects the current state even if the events fired
 * while it was hidden. A shared canClick flag, reset by Update after two seconds, throttles the
 * SDK-login and enter buttons.
 */
using UnityEngine;

public class LoginSrvUi : MonoBehaviour
{
    public tk2dUIItem loginShowBtn;    
    public tk2dUIItem noticeBtn;
    public tk2dUIItem enterBtn;

    public GameObject noticeUi;
    public LoginSrvListUi srvListUi;
    public tk2dUIItem srvListBtn;

    public GameObject loginObj;
    public tk2dUITextInput loginInputObj;
    public tk2dUIItem loginBtn;

    public tk2dUILabel srvObj;
    public tk2dUILabel stateObj;

    /// <summary>
    /// Set once in OnEnable and never cleared, so the automatic SDK login starts at most once per
    /// component lifetime.
    /// </summary>
    private bool isLogin = false;

    private bool isShow = false;

    private float waitTime = 0f;

    /// <summary>
    /// The server that enter will target; stays null until SetSrv or SrvListRes fills it, and enter
    /// does nothing while it is null.
    /// </summary>
    private LoginNP.SrvItem mItem;

    /// <summary>
    /// Ensures LoginManager is flagged as in-login only on the first enable.
    /// </summary>
    private bool isFirst = true;

    // Use this for initialization
    void Start()
    {
        loginBtn.OnClick += loginBtnClick;
        loginShowBtn.OnClick += loginShowBtnClick;
        noticeBtn.OnClick += noticeBtnClick;
        enterBtn.OnClick += enterBtnClick;
        srvListBtn.OnClick += srvListBtnClick;
    }

    void OnEnable()
    {
        if (isFirst)
        {
            isFirst = false;
            LoginManager.msInst.isInLogin = true;
        }
        srvObj.text = string.Empty;
        Events.msInst.AddEventListener(enumGameEvent.GE_Srv_List, SrvListRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Login, LoginRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_LOGOUT, LoginOutRes, this);
        // Calling the handlers directly with null applies the current SDK state now instead of
        // waiting for the next event.
        LoginRes(null); 
        LoginOutRes(null);
        if (!isLogin)
        {
            isLogin = true;
            SDKService.Instance.Login();
        }
        if (!SDKService.Instance.isLogin)
        {
            if (LoginManager.msInst.mPlatform == PlatformType.Test)
            {
                loginShowBtn.gameObject.SetActive(false);
                loginObj.SetActive(true);
            }
            else
            {
                loginObj.SetActive(false);
                loginShowBtn.gameObject.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        // Removes every listener registered with this as owner, so events stop updating a hidden
        // panel.
        Events.msInst.RemoveEventListener(this);
    }

    public void SetSrv(LoginNP.SrvItem item)
    {
        mItem = item;
        srvObj.text = mItem.name;
        // Description ids start at 200251 for state 1, so state 3 reads id 200253; this assumes
        // state is at least 1.
        stateObj.text = Utility.changeEnterString(Utility.getDescFromDef(200251 + mItem.state - 1));
    }

    void SrvListRes(System.Object param)
    {
        loginObj.SetActive(false);
        // The most recent server is preferred; with no recent entry, the first server in the full
        // list is used, which must then be non-empty.
        if (LoginManager.msInst.SrvLastList.Count > 0)
        {
            mItem = LoginManager.msInst.SrvLastList[0];
        }
        else
        {
            mItem = LoginManager.msInst.SrvList[0];
        }
        srvObj.text = mItem.name;
        stateObj.text = Utility.changeEnterString(Utility.getDescFromDef(200251 + mItem.state - 1));
    }

    void LoginRes(System.Object param)
    {
        Utility.Log(">>>>>LoginRes isShow = " + isShow);
        if (SDKService.Instance.isLogin)
        {
            LoginManager.msInst.isResetLogin = false;
            noticeUi.SetActive(true);
            srvListUi.gameObject.SetActive(false);
            isShow = true;
            loginShowBtn.gameObject.SetActive(false);
            loginObj.SetActive(false);
        }    
    }

    void LoginOutRes(System.Object param)
    {
        if (!SDKService.Instance.isLogin)
        {
            if (LoginManager.msInst.mPlatform == PlatformType.Test)
            {
                loginShowBtn.gameObject.SetActive(false);
                loginObj.SetActive(true);
            }
            else
            {
                loginObj.SetActive(false);
                loginShowBtn.gameObject.SetActive(true);
            }
        }
    }

    private bool canClick = true;
    /// <summary>
    /// Re-enables clicks on the first frame more than 2 seconds after the last throttled click,
    /// e.g. a click at 10.0 unlocks after 12.0.
    /// </summary>
    void Update()
    {
        if (canClick)
        {
            return;
        }
        if (Time.time - waitTime > 2.0f)
        {
            canClick = true;
        }
    }

    void loginShowBtnClick()
    {
        if (!canClick)
        {
            return;
        }
        canClick = false;
        waitTime = Time.time;
        SDKService.Instance.Login();
    }

    void noticeBtnClick()
    {
        noticeUi.SetActive(true);
    }

    void enterBtnClick()
    {
        if (!canClick)
        {
            return;
        }
        canClick = false; 
        waitTime = Time.time;
        // Off the Test platform, pressing enter before the SDK login finishes restarts the SDK
        // login instead of entering; on Test, entry goes ahead.
        if (!SDKService.Instance.isLogin && LoginManager.msInst.mPlatform != PlatformType.Test)
        {
            SDKService.Instance.Login();
            return;
        }
        else
        {
            if (mItem != null)
            {
                // Servers in state 4 cannot be entered; an alert is raised instead of a request.
                if (mItem.state == 4)
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100163);
                    return;
                }
                LoginManager.msInst.RequestLogin_Enter(mItem.id, mItem.name);
            }
        }
    }

    void srvListBtnClick()
    {
        if (SDKService.Instance.isLogin)
        {
            // The list is only re-requested when logged in, but the panel opens either way.
            LoginManager.msInst.RequestLogin_SrvList();
        }
        srvListUi.gameObject.SetActive(true);
    }

    void loginBtnClick()
    {
        LoginManager.msInst.ClearManagerData();
        SecurityUtility.isTestEvn = false;

        string user = loginInputObj.Text;
        // The device identifier stands in as the password and is only checked for being non-empty.
        string password = SystemInfo.deviceUniqueIdentifier;
        Utility.Log(">>>>>>>OnUserConfirmClick" + user);
        ulong userId;
        // The user name must be non-empty and parse as an unsigned number; e.g. "25" becomes
        // account and uin "100025".
        if (CheckUserPwdValid(user, password) == true && ulong.TryParse(user, out userId))
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
            Utility.Log(">>>>>>>CheckUserPwdValid");
            LoginManager.msInst.Account = (userId + 100000).ToString();
            LoginManager.msInst.uin = (userId + 100000).ToString();
            LoginManager.msInst.ConnectLoginServer();
        }
    }


    /// <summary>
    /// Checks the user name first, so an empty name shows alert 100077 even if the password is
    /// empty too.
    /// </summary>
    bool CheckUserPwdValid(string user, string password)
    {
        if (user.Length <= 0)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100077);
            return false;
        }
        else if (password.Length <= 0)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100078);
            return false;
        }
        return true;
    }
}
