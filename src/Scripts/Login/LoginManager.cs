/*
 * Drives login from an SDK account through the login server, the directory server and the logic
 * server. OnSdkLogin stores the account and connects to the login server. LoginSrvPrepared then
 * sends a channel login, or an account query for unlisted platforms, and each success ends in
 * LoginSrvRes. LoginSrvRes moves to the directory server and requests the server list.
 * RequestLogin_Enter sends the chosen server at the head of the history, and EnterRes stores the
 * logic-server address and token and connects there. Each reply handler first calls IsOk, which
 * unregisters that command and reports errors as GE_MANAGER_ERROR.
 */
using UnityEngine;
using System.Collections.Generic;

// 登录流程: 帐号 -> 登录服(取得目录服地址和令牌) -> 目录服(服务器列表, 选服) -> 逻辑服
public class LoginManager : MonoBehaviour
{
    public static LoginManager msInst = null;

    /// <summary>
    /// Set from PlatformSDK in Awake; selects which login request LoginSrvPrepared sends.
    /// </summary>
    public PlatformType mPlatform;
    public string Platform_Srv = string.Empty;      // 登录服返回的平台名, 建角色时带上
    public ulong mUserId;
    /// <summary>
    /// Parsed as a ulong for the login-server connect and request; a value that fails to parse
    /// gives 0.
    /// </summary>
    public string uin = string.Empty;
    public string Account = string.Empty;
    /// <summary>
    /// Id of the server chosen in RequestLogin_Enter; msSrvName holds its name.
    /// </summary>
    public int mSrv;
    public string msSrvName = string.Empty;
    /// <summary>
    /// True from ConnectLoginServer until LogicSrvPrepared runs.
    /// </summary>
    public bool isInLogin = false;
    public bool isResetLogin = false;

    /// <summary>
    /// mSrvList holds the directory's full list, and mSrvLastList holds the listed servers found in
    /// the history mHis, in history order.
    /// </summary>
    private List<LoginNP.SrvItem> mSrvList = new List<LoginNP.SrvItem>();
    private List<LoginNP.SrvItem> mSrvLastList = new List<LoginNP.SrvItem>();
    /// <summary>
    /// Server ids from the directory history; RequestLogin_Enter builds the new history from a copy
    /// of it.
    /// </summary>
    private int[] mHis = new int[0];

    // 逻辑服地址和令牌(断线重连用)
    private string mLogicHost;
    private int mLogicPort;
    private int mTimestamp;
    private string mToken;
    private int mTokenIndex;

    public PlatformType Platform { get { return mPlatform; } }
    public ulong UserId { get { return mUserId; } }
    /// <summary>
    /// These return the live lists, whose contents the next SrvListRes replaces.
    /// </summary>
    public List<LoginNP.SrvItem> SrvList { get { return mSrvList; } }
    public List<LoginNP.SrvItem> SrvLastList { get { return mSrvLastList; } }

    void Awake()
    {
        // Subscribes to the SDK login event here; OnDestroy removes the handler.
        msInst = this;
        mPlatform = PlatformSDK.mPlatform;
        SDKService.Instance.OnLogin += OnSdkLogin;
    }

    void OnDestroy()
    {
        SDKService.Instance.OnLogin -= OnSdkLogin;
    }

    // 渠道帐号登录成功
    void OnSdkLogin(string account)
    {
        Account = account;
        // GE_Login is dispatched before the login-server connection starts.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Login);
        ConnectLoginServer();
    }

    // 清空各管理器的数据(重新登录时)
    public void ClearManagerData()
    {
        // Sends ClearAll to every component on this GameObject; components without that method are
        // skipped instead of raising an error.
        gameObject.SendMessage("ClearAll", SendMessageOptions.DontRequireReceiver);
    }

    bool IsOk(cmd_res res)
    {
        // The listener for this command is removed whether or not the reply succeeded.
        Network.msInst.RemoveMsgListener(this, res.cmd);
        if (res.errno == 0)
        {
            return true;
        }
        // A non-zero errno is wrapped with the command name and broadcast as GE_MANAGER_ERROR, and
        // the caller then stops its step.
        ManagerError err = new ManagerError();
        err.ErrorCode = res.errno;
        err.ProtocolApi = res.cmd;
        Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, err);
        return false;
    }

#region 登录服
    public void ConnectLoginServer()
    {
        isInLogin = true;
        ulong id = 0;
        // When uin is empty or not numeric, id stays 0.
        ulong.TryParse(uin, out id);
        Network.msInst.ConnectLoginSrv(LoginSrvPrepared, id);
    }

    void LoginSrvPrepared()
    {
        ulong id = 0;
        ulong.TryParse(uin, out id);
        string session = string.Empty;
        string group = string.Empty;
        // Each listed channel sends its own request type with empty session and group strings; KY
        // sends only session and group.
        switch (mPlatform)
        {
            case PlatformType.BD91: SendLogin(new LoginNP.Login_91.Request(id, Account, session, group), typeof(LoginNP.Login_91.Response)); break;
            case PlatformType.TBT: SendLogin(new LoginNP.Login_TBT.Request(id, Account, session, group), typeof(LoginNP.Login_TBT.Response)); break;
            case PlatformType.AS: SendLogin(new LoginNP.Login_AS.Request(id, Account, session, group), typeof(LoginNP.Login_AS.Response)); break;
            case PlatformType.iTools: SendLogin(new LoginNP.Login_iTools.Request(id, Account, session, group), typeof(LoginNP.Login_iTools.Response)); break;
            case PlatformType.KY: SendLogin(new LoginNP.Login_KY.Request(session, group), typeof(LoginNP.Login_KY.Response)); break;
            case PlatformType.XY: SendLogin(new LoginNP.Login_XY.Request(id, Account, session, group), typeof(LoginNP.Login_XY.Response)); break;
            case PlatformType.PP: SendLogin(new LoginNP.Login_PP.Request(id, Account, session, group), typeof(LoginNP.Login_PP.Response)); break;
            case PlatformType.HW: SendLogin(new LoginNP.Login_HW.Request(id, Account, session, group), typeof(LoginNP.Login_HW.Response)); break;
            case PlatformType.WDJ: SendLogin(new LoginNP.Login_WDJ.Request(id, Account, session, group), typeof(LoginNP.Login_WDJ.Response)); break;
            case PlatformType.UC: SendLogin(new LoginNP.Login_UC.Request(id, Account, session, group), typeof(LoginNP.Login_UC.Response)); break;
            default:
                // 测试帐号: 先查帐号, 有则校验, 无则新建
                Network.msInst.AddMsgListener("login.query", typeof(LoginNP.Query.Response), QueryRes, this);
                Network.msInst.SendLoginMsg(new LoginNP.Query.Request(Account));
                break;
        }
    }

    void SendLogin(cmd_req req, System.Type resType)
    {
        // The listener is registered before the send, so PlatformLoginRes is already in place when
        // the reply arrives.
        Network.msInst.AddMsgListener(req.cmd, resType, PlatformLoginRes, this);
        Network.msInst.SendLoginMsg(req);
    }

    void QueryRes(object msg)
    {
        LoginNP.Query.Response resp = (LoginNP.Query.Response)msg;
        if (!IsOk(resp))
        {
            return;
        }
        // The device identifier is sent raw when creating a user and as an MD5 value when
        // verifying one.
        string key = SystemInfo.deviceUniqueIdentifier;
        // A u_id of 0 leads to creating a new user.
        if (resp.data.u_id == 0)
        {
            Network.msInst.AddMsgListener("login.newuser", typeof(LoginNP.NewUser.Response), NewUserRes, this);
            Network.msInst.SendLoginMsg(new LoginNP.NewUser.Request(Account, key));
        }
        else
        {
            Network.msInst.AddMsgListener("login.verify", typeof(LoginNP.Verify.Response), VerifyRes, this);
            Network.msInst.SendLoginMsg(new LoginNP.Verify.Request(resp.data.u_id, Utility.GetMd5Value(key)));
        }
    }

    void NewUserRes(object msg)
    {
        LoginNP.NewUser.Response resp = (LoginNP.NewUser.Response)msg;
        if (IsOk(resp))
        {
            // The query, new-user and verify paths pass an empty platform name.
            LoginSrvRes(resp.data.user_id, resp.data.host, resp.data.port, resp.data.timestamp, resp.data.token, resp.data.token_index, string.Empty);
        }
    }

    void VerifyRes(object msg)
    {
        LoginNP.Verify.Response resp = (LoginNP.Verify.Response)msg;
        if (IsOk(resp))
        {
            LoginSrvRes(resp.data.user_id, resp.data.host, resp.data.port, resp.data.timestamp, resp.data.token, resp.data.token_index, string.Empty);
        }
    }

    // 各渠道登录的返回字段相同
    void PlatformLoginRes(object msg)
    {
        // Every channel reply is checked as cmd_res first, so a failure stops before the type
        // switch.
        if (!IsOk((cmd_res)msg))
        {
            return;
        }
        // An unlisted response type matches no case, so nothing further happens.
        switch (msg)
        {
            case LoginNP.Login_91.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_TBT.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_AS.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_iTools.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_XY.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_PP.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_HW.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_WDJ.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_UC.Response r: LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform); break;
            case LoginNP.Login_KY.Response r:
                // 快用只带令牌登录, 帐号由登录服给出
                Account = r.data.account;
                uin = r.data.uin;
                LoginSrvRes(r.data.user_id, r.data.host, r.data.port, r.data.timestamp, r.data.token, r.data.token_index, r.data.platform);
                break;
        }
    }

    void LoginSrvRes(ulong userId, string host, int port, int timestamp, string token, int tokenIndex, string platform)
    {
        mUserId = userId;
        Platform_Srv = platform;
        // The login-server connection is closed before the directory server is contacted with the
        // returned host, port and token, and RequestLogin_SrvList is passed as the callback.
        Network.msInst.DisConnectLoginSrv();
        Network.msInst.ConnectDirSrv(host, port, userId, timestamp, token, tokenIndex, RequestLogin_SrvList);
    }
#endregion

#region 目录服
    public void RequestLogin_SrvList()
    {
        Network.msInst.AddMsgListener("dir.list", typeof(LoginNP.SrvList.Response), SrvListRes, this);
        Network.msInst.SendDirMsg(new LoginNP.SrvList.Request());
    }

    void SrvListRes(object msg)
    {
        LoginNP.SrvList.Response resp = (LoginNP.SrvList.Response)msg;
        // GE_Loading with false is dispatched before the error check, so listeners get it on
        // failure too.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        if (!IsOk(resp))
        {
            return;
        }
        // Both lists are rebuilt from scratch; a null servers array leaves the list empty, and a
        // null his gives an empty history.
        mSrvList.Clear();
        mSrvLastList.Clear();
        if (resp.data.servers != null)
        {
            mSrvList.AddRange(resp.data.servers);
        }
        mHis = resp.data.his != null ? resp.data.his : new int[0];
        // History ids absent from the server list are skipped: his [7, 3] with only server 3
        // listed gives a one-entry recent list.
        foreach (int id in mHis)
        {
            LoginNP.SrvItem item = mSrvList.Find(s => s.id == id);
            if (item != null)
            {
                mSrvLastList.Add(item);
            }
        }
        Events.msInst.DispatchEvent(enumGameEvent.GE_Srv_List);
    }

    // 选服进入: 选中的服放在登录历史最前
    public void RequestLogin_Enter(int id, string name)
    {
        mSrv = id;
        msSrvName = name;
        // Moves the chosen id to the front without duplicating it: history [3, 5, 7] with id 5
        // becomes [5, 3, 7], and a new id 9 gives [9, 3, 5, 7]; mHis itself is left unchanged.
        List<int> his = new List<int>(mHis);
        his.Remove(id);
        his.Insert(0, id);
        Network.msInst.AddMsgListener("dir.onselect", typeof(LoginNP.Enter.Response), EnterRes, this);
        Network.msInst.SendDirMsg(new LoginNP.Enter.Request(his.ToArray()));
    }

    void EnterRes(object msg)
    {
        LoginNP.Enter.Response resp = (LoginNP.Enter.Response)msg;
        if (!IsOk(resp))
        {
            return;
        }
        // From here mUserId holds the role id from the directory instead of the user id from the
        // login server.
        mUserId = resp.data.role_id;
        mLogicHost = resp.data.host;
        mLogicPort = resp.data.port;
        mTimestamp = resp.data.timestamp;
        mToken = resp.data.token;
        mTokenIndex = resp.data.token_index;
        // The address and token are stored before disconnecting, so ConnectLogicSrv can reuse them
        // later without the directory.
        Network.msInst.DisConnectDirSrv();
        ConnectLogicSrv();
    }
#endregion

#region 逻辑服
    // 测试环境: 直接以uid登录逻辑服
    public void LoginTo(ulong uid)
    {
        mUserId = uid;
        // Clearing the host makes ConnectLogicSrv use the uid-only connection.
        mLogicHost = null;
        ConnectLogicSrv();
    }

    // 连接(或断线后重连)逻辑服
    public void ConnectLogicSrv()
    {
        // A null or empty host selects the uid-only connection used by LoginTo; otherwise the data
        // saved in EnterRes is used.
        if (string.IsNullOrEmpty(mLogicHost))
        {
            Network.msInst.ConnectLogicSrv(mUserId, LogicSrvPrepared);
        }
        else
        {
            Network.msInst.ConnectLogicSrv(mLogicHost, mLogicPort, mUserId, mTimestamp, mToken, mTokenIndex, LogicSrvPrepared);
        }
    }

    void LogicSrvPrepared()
    {
        isInLogin = false;
        // A user id that differs from RoleManager's, as on a first login, leads to a role-info
        // request instead of a resend.
        if (RoleManager.msInst.UserId == mUserId)
        {
            // 重连: 补发断线时的请求
            Network.msInst.ResendQueueByRule();
        }
        else
        {
            RoleManager.msInst.RequestRoleInfo(mUserId);
        }
    }

    public void Logout()
    {
        Network.msInst.DisConnectLogicSrv();
        // The request queue is cleared so nothing is resent on the next login, and the null host
        // sends a later ConnectLogicSrv down the uid-only path.
        Network.msInst.ClearReqQueue();
        mUserId = 0;
        mLogicHost = null;
    }
#endregion
}
