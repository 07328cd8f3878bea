/*
 * Settles a finished PvP battle with the server and turns the reply into result-screen events.
 * ShowResult stores the winner id, then picks one of three finish requests from the static
 * CurPvpType. Each request shows loading, registers a listener for its protocol and sends. Its
 * callback hides loading, removes the listener, replaces the server's win flag with the locally
 * computed one, updates mission counters, then dispatches a BattleResultData. Server errors are
 * forwarded as ManagerError events tagged with the protocol name. Instance stays null until Awake
 * runs, and PvpResultData.desc reads its mResult strings through it.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Display data for one PvP result; leftName, level and rank read straight through leftUser and
/// rightUser, so those must be assigned before the properties are read.
/// </summary>
public class PvpResultData
{
	public PvpResultType pvpType;
	public bool isShowPic = false;
    public bool isShowSnatchFailure;//Dwarf抢捕用
	public int index;
    public bool win = false;//战斗胜利？
	public bool NoGrab = false;//结果面板表示，是否抢夺成功
	private string mRightName;	//右边玩家
	public int gold = 0;
	public int point;
	public int exp = 0;
	public UserData leftUser = null;//左边玩家
	public UserData rightUser = null;//对手

	private List<BagItem> mDropList = new List<BagItem>();

    public string leftName
    {
        get { return leftUser.name; }
    }
    public int level
    {
        get { return leftUser.level; }
    }
	public string rightName{
		get{return mRightName;}
		// A null value is only logged and is still stored.
		set{ 
			if (value == null)
			{
				Utility.LogError("PvpResultData rightName set null");
			}
			mRightName = value;
		}
	}

    /// <summary>
    /// Picks one of the three mResult strings of the live manager. In Dobk mode a win with NoGrab
    /// false gives index 0, a loss gives 1, and a win with NoGrab true gives 2. Otherwise, a win
    /// with leftUser.rank 50 against rightUser.rank 20 gives 0, a win with ranks 10 against 20
    /// gives 2, and any loss gives 1.
    /// </summary>
    public string desc
    {
		get
		{
			if (PvpResultManager.CurPvpType == PvpType.Dobk)
			{
				if (win && !NoGrab)
					return PvpResultManager.Instance.mResult[0];
				else if (!win)
                    return PvpResultManager.Instance.mResult[1];
				else
                    return PvpResultManager.Instance.mResult[2];
			}
			else
			{
				return win ? (leftUser.rank > rightUser.rank ?
                    PvpResultManager.Instance.mResult[0] : PvpResultManager.Instance.mResult[2])
                    : PvpResultManager.Instance.mResult[1];
			}
		}
    }
    public int rank
    {
        get { return rightUser.rank; }
    }

    public List<BagItem> dropList
    {
        get { return mDropList; }
    }
    public int stamina
    {
        get { return 2; }
    }
}
	
public class UserData
{
    public ulong uid = 0;
    public string name;
    public int level = 0;
    public int rank = 0;
}

public class PvpResultManager : MonoBehaviour {
	/// <summary>
	/// The default 0 selects the ranking path in ShowResult; it must be set before ShowResult is
	/// called.
	/// </summary>
	public static PvpType CurPvpType = 0;
	
	
    private static PvpResultManager instance = null;

    public static PvpResultManager Instance { get { return instance; } }

	private PvpResultData mResultData = new PvpResultData();
	private PvpCreditsResultData mCreditsResultData = new PvpCreditsResultData();
    private ulong mWinnerId = 0;
	
	public int nowRank = 0;
	
    /// <summary>
    /// Slots 0 and 1 are read by the pvp.finish callback and must be filled before that reply
    /// arrives.
    /// </summary>
    public UserData[] userList = new UserData[2];

    /// <summary>
    /// Holds the three texts indexed by PvpResultData.desc, so all three slots are expected to be
    /// set.
    /// </summary>
    public string[] mResult = new string[3];

	public string mRivalName = string.Empty;
    public void Awake()
    {
        instance = this;
        RegisterResendRule();
    }
    /// <summary>
    /// Adds the ranking finish, plunder finish, arena attack finish and sign-in APIs to the request
    /// queue's resend list.
    /// </summary>
    private void RegisterResendRule()    
    { 
        //完成排名赛
        Network.msInst.ReqQueue.AddResendApi("pvp.finish");
        //完成掠宝赛
        Network.msInst.ReqQueue.AddResendApi("pvp.finishplunder");
        //完成竞技场交战
        Network.msInst.ReqQueue.AddResendApi("arena.finish_attack");
        //签到
        Network.msInst.ReqQueue.AddResendApi("role.signin");
    }

    public PvpResultData ResultData{
    	get{return mResultData;}
    }
	public PvpCreditsResultData CreditsResultData{
		get{return mCreditsResultData;}
	}
	
    public void ShowResult(int battleid, ulong winnerid)
    {
        // Must be stored before dispatching because mWin, read by the requests and again by the
        // callbacks, compares against it. A CurPvpType other than 0, Dobk or Credits sends
        // nothing.
        mWinnerId = winnerid;
        if (CurPvpType == 0)
        {
            RequestPvpResult_Get(battleid, winnerid);
        }
        else if (CurPvpType == PvpType.Dobk)
        {
            RequestPvpResult_Dobk(battleid, winnerid);
        }
        else if (CurPvpType == PvpType.Credits)
        {
            RequestPvpResult_Credits(battleid, winnerid);
        }
    }
    
    bool mWin
    {
        // True only when the recorded winner is the logged-in user.
        get{ return mWinnerId == LoginManager.msInst.mUserId;}

    }

    public void RequestPvpResult_Get(int battleid, ulong winnerid)
    {
        Utility.Log("RequestPvpResult_Get battleid=" + battleid + " winnerid" + winnerid);
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        // The listener is added before sending so the reply has a handler, and the callback
        // removes it again.
        Network.msInst.AddMsgListener("pvp.finish", typeof(PvpResultNP.Get.Response), RequestPvpResult_GetCallback, this);
        PvpResultNP.Get.Request req = new PvpResultNP.Get.Request(battleid, winnerid);
        Network.msInst.SendMsg(req);
    }

    private void RequestPvpResult_GetCallback(object msg)
    {
        // Loading is hidden and the listener removed before the null and errno checks, so every
        // reply, failed or not, clears both; a null reply does nothing more.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.finish");
        PvpResultNP.Get.Response result = (PvpResultNP.Get.Response)msg;
        if (result != null)
        {
            if (result.errno == 0)
            {
                // Overwrites the server's win flag with the local comparison, so later consumers
                // see mWin.
                result.data.iswin = mWin ? 1 : 0;
                if (result.data.iswin == 1)
                {
                    MissionManager.msInst.UpdateMissionNum(EMissionCondition.Pvp, 1, int.MaxValue);
                    //新手任务面板
                    int num = MissionManager.msInst.GetNoviceMissionNum(EMissionCondition.PvpNum, int.MaxValue);
                    // For example, with userList[0].rank 30 and userList[1].rank 12, difvalue is
                    // -18. When num is 0 the smaller rank, 12, is passed; otherwise the -18 is
                    // passed only because it is negative.
                    int difvalue = userList[1].rank - userList[0].rank;
                    if (num == 0)
                    {
                        int _num = userList[0].rank < userList[1].rank ? userList[0].rank : userList[1].rank;
                        MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.PvpNum, _num, int.MaxValue);
                    }
                    else if (difvalue < 0)
                    {
                        MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.PvpNum, difvalue, int.MaxValue);
                    }

                  
                    MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.Pvp, 1, int.MaxValue);
                }

                // Taken from the second user's rank whether or not the battle was won.
                nowRank = userList[1].rank;

                // 创建BattleResultData
                BattleResultData data = new BattleResultData();
                data.resultType = EBattleResultType.Arena;
                data.battleResposeData = result.data;
                // Points appear as an item entry only when positive, so a zero or negative point
                // value adds no item.
                if (result.data.point > 0)
                {
                	data.AddItem(6000004, result.data.point);
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, data);
                Events.msInst.DispatchEvent(enumGameEvent.GE_PVPRESULT_GET, mWin);
                
            }
            else
            {
                // The server's errno and the protocol name go out through the generic error event;
                // no result screen is shown.
                ManagerError data = new ManagerError();
                data.ErrorCode = result.errno;
                data.ProtocolApi = "pvp.finish";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
                Utility.Log("PvpResult_Get失败,errno==" + result.errno);
            }
        }
    }

    public void RequestPvpResult_Dobk(int battleid, ulong winnerid)
    {
        Utility.Log("RequestPvpResult_Get battleid=" + battleid + " winnerid" + winnerid);

        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pvp.finishplunder", typeof(PvpResultNP.Dobk.Response), RequestPvpResult_DobkCallback, this);
        // The plunder request carries the local win flag; the winnerid parameter is used only in
        // the log line.
        PvpResultNP.Dobk.Request req = new PvpResultNP.Dobk.Request(battleid, mWin);
        Network.msInst.SendMsg(req);
    }

    private void RequestPvpResult_DobkCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pvp.finishplunder");
        PvpResultNP.Dobk.Response result = (PvpResultNP.Dobk.Response)msg;
        if (result != null)
        {
            if (result.errno == 0)
            {
                result.data.iswin = mWin ? 1 : 0;
                MissionManager.msInst.UpdateMissionNum(EMissionCondition.Dobk, 1, int.MaxValue);
                // Any success value other than 1 marks the plunder as not grabbed, and the
                // dispatch below sends the inverse of this flag.
                DobkManager.msInst.isNoGrabbed = result.data.success == 1 ? false : true;
                // 创建BattleResultData
                BattleResultData data = new BattleResultData();
                data.resultType = EBattleResultType.Dobk;
                data.battleResposeData = result.data;
                // The prey name comes from the current rank data held by PvpManager, not from this
                // reply.
                data.preyname = PvpManager.msInst.CurrentRankData.rivalName;
                // The plundered item is listed only when the item id is positive and the grab
                // succeeded.
                if (result.data.item_id > 0 && result.data.success == 1)
                {
                	data.AddItem(result.data.item_id, 1);
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, data);
                Events.msInst.DispatchEvent(enumGameEvent.GE_PVPDOBKRESULT_GET, !DobkManager.msInst.isNoGrabbed);
            }
            else
            {
                ManagerError data = new ManagerError();
                data.ErrorCode = result.errno;
                data.ProtocolApi = "pvp.finishplunder";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
                Utility.Log("PvpResult_Dobk失败");
            }
        }
    }

    public void RequestPvpResult_Credits(int battleid, ulong winnerid)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("arena.finish_attack", typeof(PvpResultNP.Credits.Response), RequestPvpResult_CreditsCallback, this);
        // Like plunder, this sends mWin; winnerid reaches mWin only through mWinnerId stored in
        // ShowResult.
        PvpResultNP.Credits.Request req = new PvpResultNP.Credits.Request(battleid, mWin);
        Network.msInst.SendMsg(req);
    }

    private void RequestPvpResult_CreditsCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "arena.finish_attack");
        PvpResultNP.Credits.Response result = (PvpResultNP.Credits.Response)msg;
        if (result != null)
        {
            if (result.errno == 0)
            {
                result.data.iswin = mWin ? 1 : 0;
                if (result.data.iswin == 1)
                {
                    // Both the regular and the novice Pvp counters advance by 1, only on a win.
                    MissionManager.msInst.UpdateMissionNum(EMissionCondition.Pvp, 1, int.MaxValue);
                    MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.Pvp, 1, int.MaxValue);
                }

                // 创建BattleResultData
                BattleResultData data = new BattleResultData();
                data.resultType = EBattleResultType.Credits;
                data.battleResposeData = result.data;
                // 每日交战功能运营活动
				if(!CreditsManager.msInst.CreditsLsn())
					Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100149);
				
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, data);
                // Unlike the other two paths, this event carries no win or grab argument.
                Events.msInst.DispatchEvent(enumGameEvent.GE_PVPCreditsResult_Get);
            }
            else
            {
                ManagerError data = new ManagerError();
                data.ErrorCode = result.errno;
                data.ProtocolApi = "arena.finish_attack";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
                Utility.Log("PvpResult_Credits失败,errno=" + result.errno);
            }
        }
    }
}
