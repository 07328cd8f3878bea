/*
 * Drives the login screen: test uid login, account login with the device id as password, and
 * platform SDK login, then waits for server events. Chapter history and bag icons both have to
 * arrive; then the player either plays the two tutorial battles or, with both won and a role name
 * starting with "_P_", opens the naming panel. The bag-icon callback also switches to the main
 * state on its own when the name does not start with "_P_". A role.info error 10101 creates a role
 * named "_P_" plus the user id. Listeners owned by this object live only while it is enabled; the
 * end-battle listener uses a static key, so it keeps working while the panel is hidden during
 * tutorial battles.
 */
using UnityEngine;

public class LoginUi : MonoBehaviour
{
    public tk2dUITextInput inputUid;
    public tk2dUIItem btnUidConfirm;

    public tk2dUITextInput inputUser; 
    public tk2dUITextInput inputPwd;

    public LoginRoleNewUi objRoleNew;

    public tk2dSprite sprBg; 
    public float moveHeight = 0.0f;

    public LoginNoticeUi loginNoticeUi;

    public GameObject texObj;

    public GameObject platformObj;

    public GameObject idObj;
    public GameObject userObj;

    /// <summary>
    /// Static, so it survives scene reloads: after the first ConfigPrepared a return to login shows
    /// the account panel at once.
    /// </summary>
    private static bool isLoginLast = false;
    private bool isIdObjShow = false;
    private bool isUserObjShow = false;

    public tk2dUIItem noticeBtn;
    public GameObject noticeObj;

    public static LoginUi msInst; 
    private bool isCharpterLoaded = false;
    private bool isBagLoaded = false;

    private bool isShowMovie = false;

    void Awake()
    {
        // On the KY platform a splash texture covers the screen for two seconds.
        if (PlatformSDK.mPlatform == PlatformType.KY)
        {
            texObj.SetActive(true);
            Invoke("HideSplashTex", 2);
        }
        else
        {
            texObj.SetActive(false);
        }
        msInst = this;
        // Registered without an owner, so the OnDisable and OnDestroy calls that remove listeners
        // by owner or key leave it in place.
        Events.msInst.AddEventListener(enumGameEvent.GE_Start, ConfigPrepared);
        isIdObjShow = idObj.activeSelf;
        isUserObjShow = userObj.activeSelf;
        // On the first visit the login panels stay hidden until GE_Start arrives.
        if (!isLoginLast)
        {
            idObj.SetActive(false);
            userObj.SetActive(false);
            platformObj.SetActive(false);
        }

        // When configs are already ready there is no GE_Start to wait for, so the panels are set
        // up directly.
        if (isLoginLast || Game.msInst.IsStart())
        {
            ConfigPrepared(null);
        }

        // Registered under the static key, not this object, so OnDisable keeps it and tutorial
        // battle results still arrive while the panel is hidden.
        Events.msInst.AddEventListener(enumGameEvent.GE_End_Battle, EndBattleRes, tmp);
    }
    private static string tmp = "loginui";
    void HideSplashTex()
    {
        texObj.SetActive(false);
    }

    /// <summary>
    /// Shows only the account panel; the uid and platform panels stay off.
    /// </summary>
    void ConfigPrepared(System.Object param)
    {
        idObj.SetActive(false);
        userObj.SetActive(true);
        platformObj.SetActive(false);
        isLoginLast = true;
    }

    void OnDestroy()
    { 
        Events.msInst.RemoveEventListener(tmp);
        msInst = null;
        Events.msInst.RemoveEventListener(this);
    }

    void Start()
    {
        RoleManager.msInst.isNewRole = false;
        tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;

        noticeBtn.OnClick += noticeBtnClick;
    }

    void noticeBtnClick()
    {
        noticeObj.SetActive(true);
    }

    void OnEnable()
    {
        // Each time the screen opens, game state is cleared, the server-event listeners are added
        // again and the uid button becomes clickable.
        Game.msInst.Clear();
        RegisterEvents();
        Audio.msInst.PlayAudioMusic("music_dly");
        btnUidConfirm.GetComponent<BoxCollider>().enabled = true;
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
        tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
    }

    private void RegisterEvents()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, OnRoleInfoEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_GET, OnTeamGetEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, OnBagGetEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Chapter_History, OnChapterHistoryEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);
    }

    void KeyboardStateUpdate()
    {

    }



    /// <summary>
    /// Checks only that both strings are non-empty; the password is the device id, so only an empty
    /// device id fails its check.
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

    void OnUidConfirmClick()
    {
        SecurityUtility.isTestEvn = false;
        try
        {
            LoginManager.msInst.ClearManagerData();
            // Text that is not a number throws here and is only logged in the catch, with no
            // alert.
            ulong uid = System.Convert.ToUInt64(inputUid.Text);
            isBagLoaded = false;
            isCharpterLoaded = false;
            // Zero does nothing, and the loading overlay is not shown.
            if (uid > 0)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

                // The typed uid is offset: entering 5 logs in as 100005, used as account, uin and
                // login id.
                uid += 100000;
                LoginManager.msInst.Account = uid.ToString();
                LoginManager.msInst.uin = uid.ToString();
                LoginManager.msInst.LoginTo(uid);
                Utility.Log("OnUidConfirmClick uid : " + uid);
            }
        }
        catch (System.Exception e)
        {
            Utility.Log("Please Input number..." + e.ToString());
        }
    }

    void OnPlatformClick()
    {
        LoginManager.msInst.ClearManagerData();
        SDKService.Instance.Login();
    }

    void OnUserConfirmClick()
    {
        LoginManager.msInst.ClearManagerData();
        SecurityUtility.isTestEvn = false;

        string user = inputUser.Text;
        string password = SystemInfo.deviceUniqueIdentifier;
        Utility.Log(">>>>>>>OnUserConfirmClick" + user);
        if (CheckUserPwdValid(user, password) == true)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
            Utility.Log(">>>>>>>CheckUserPwdValid");
            LoginManager.msInst.Account = user;
            // An empty uin sends this path through ConnectLoginServer instead of a direct LoginTo.
            LoginManager.msInst.uin = string.Empty;
            LoginManager.msInst.ConnectLoginServer();
        }
    }

    void OnRoleInfoEvent(System.Object param)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        // Disabled once role info arrives, so the uid login cannot be sent again.
        btnUidConfirm.GetComponent<BoxCollider>().enabled = false;
    }

    void OnTeamGetEvent(System.Object param)
    { 
    }

    void OnChapterHistoryEvent(System.Object param)
    {
        isCharpterLoaded = true;
        ShowTutorialConidtion();
    }

    /// <summary>
    /// Both flags are needed, so the check works whichever of chapter history or bag icons finishes
    /// last.
    /// </summary>
    void ShowTutorialConidtion()
    {
        if (isCharpterLoaded && isBagLoaded)
        {
            // If either tutorial instance is still unwon, the tutorial runs and the name check is
            // skipped.
            if (!ChapterManager.msInst.Instance1Win || !ChapterManager.msInst.Instance2Win)
            {
                ShowTutorial();
            }
            else
            {
                // A name starting with "_P_" is the name given when the role was created, so the
                // player is asked to choose one.
                if (RoleManager.msInst.RoleInfo.Name.IndexOf("_P_") == 0)
                {
                    Events.msInst.DispatchEvent(enumGameEvent.GE_SceneLoading, false);
                    objRoleNew.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Starts an async rebuild of the bag icon atlas; BagIconSpriteLoadedCb continues the flow when
    /// it is done.
    /// </summary>
    void OnBagGetEvent(System.Object param)
    {
        IconSpriteManager.msInst.isSceneLoading = true;
        IconSpriteManager.msInst.loadedDelegate = BagIconSpriteLoadedCb;
        IconSpriteManager.msInst.mfScale = 1;
        // Level 1 roles build the atlas at 0.4 scale; the callback sets it back to 1.
        if (RoleManager.msInst.RoleInfo.level == 1)
        {
            IconSpriteManager.msInst.mfScale = 0.4f;
        }
        IconSpriteManager.msInst.RebuildAtlasAsync(IconSpriteType.Bag);
    }

    void BagIconSpriteLoadedCb(IconSpriteManager manager)
    {
        IconSpriteManager.msInst.mfScale = 1;
        // Roles that already have a chosen name go straight to the main state without waiting for
        // chapter history.
        if (RoleManager.msInst.RoleInfo.Name.IndexOf("_P_") != 0)
        {
            Game.msInst.Clear();
            Events.msInst.DispatchEvent(enumGameEvent.GE_Tran_Main, enumGameState.GS_NONE);
        }
        isBagLoaded = true;
        ShowTutorialConidtion();
    }

    /// <summary>
    /// Always hides the loading overlay first, then either starts role creation or shows the
    /// server's error text.
    /// </summary>
    void OnManagerErrorEvent(System.Object param)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        ManagerError error = param as ManagerError;
        Utility.Log(" protocol error : " + error.ErrorString());

        // 新手流程
        if (error.ProtocolApi == "role.info" && error.ErrorCode == 10101)
        {
            btnUidConfirm.GetComponent<BoxCollider>().enabled = false;
            RoleManager.msInst.isNewRole = true;
            if (!isShowMovie)
            {
                isShowMovie = true;
            }
            tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
            // Role creation uses the first starting card and a name starting with "_P_", which
            // ShowTutorialConidtion later looks for.
            int cardGid = (int)RoleManager.msInst.GetRoleNewItems()[0].gid;
            RoleManager.msInst.RequestRoleNew("_P_" + LoginManager.msInst.UserId, cardGid);
        }
        else
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, error.ErrorString());
        }
    }

    void ShowTutorial()
    {
        Utility.Log(">>>ShowTutorial");
        // Deactivating runs OnDisable, which drops this object's listeners, and DontDestroyOnLoad
        // keeps it through the battle scene.
        gameObject.SetActive(false);
        DontDestroyOnLoad(gameObject);
        //进入战斗界面 
        if (ChapterManager.msInst.Instance1Win == false)
        {
            PveManager.msInst.TutorialPveStartRequest(1);
            TutorialManager.msInst.InitBattleTutorial(1);
        }
        else if (ChapterManager.msInst.Instance2Win == false)
        {
            PveManager.msInst.TutorialPveStartRequest(2);
            TutorialManager.msInst.InitBattleTutorial(2);
        }

        // Runs after the instance checks, so a player who has won both still gets this call.
        TutorialManager.msInst.StartFirstTutorialGuide(false);
        isFirst = true;
        // Added after the deactivation above, so this listener survives while the panel is hidden.
        Events.msInst.AddEventListener(enumGameEvent.GE_Begin_Battle, BeginBattleRes, this);
    }
    private bool isFirst = true;
    /// <summary>
    /// Only the first battle start after ShowTutorial shows the battle tutorial and sets the PVE
    /// state.
    /// </summary>
    void BeginBattleRes(System.Object obj)
    {
        if (isFirst)
        {
            isFirst = false;
            TutorialManager.msInst.ShowBattleTutorial();
            State.msInst.SetGameState(enumGameState.GS_PVE);
        }
    }

    void EndBattleRes(System.Object param)
    {
        // Tutorial loop: winning instance 1 starts instance 2, losing retries 1; winning instance
        // 2 brings back this panel with the naming panel, losing retries 2.
        if (PveManager.msInst.LastDoingInstanceId == 1)
        {
            if (PveManager.msInst.LastIsWin)
            {
                PveManager.msInst.TutorialPveStartRequest(2);
            }
            else
            {
                PveManager.msInst.TutorialPveStartRequest(1);
            }
        }
        else if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            if (PveManager.msInst.LastIsWin)
            {
                gameObject.SetActive(true);
                objRoleNew.gameObject.SetActive(true);
            }
            else
            {
                PveManager.msInst.TutorialPveStartRequest(2);
            }
        }
    }
}
