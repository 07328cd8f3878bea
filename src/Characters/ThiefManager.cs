/*
 * Runs the client side of thief encounters: it loads the thief list from the server, applies
 * thief.update messages, starts an attack battle and reports the battle result. Each request shows
 * the loading indicator, registers a listener under its API name and sends the message. Its
 * callback hides loading, removes that listener and then either updates state and dispatches an
 * event or reports an error. Thief entries live in a ThiefLibrary whose slots are refilled on each
 * list refresh. An attack is started by a thief-team set event and uses CurThief, which must be
 * set first; mItem carries the attacked thief from request to callback.
 */
using UnityEngine;
using ThiefNP.Update;
using ThiefNP.Get;
using ThiefNP.Attack;
using PVE.Finish;
using ThiefNP.Result;

public class ThiefManager : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake; if a second instance wakes, it replaces the first.
	/// </summary>
	public static ThiefManager msInst = null;
    /// <summary>
    /// Thief chosen for the next attack. It is read when the thief team is set and cleared as soon
    /// as the attack request is sent.
    /// </summary>
    private ThiefItem mCurThief;

    public bool hasNewThief = false;
    public bool isRequest = false;
    /// <summary>
    /// Thief of the attack in flight. The attack callback reads its id and power and then clears
    /// it; a second attack sent before the first reply overwrites it.
    /// </summary>
    private ThiefItem mItem;
    /// <summary>
    /// Battle id from the last successful attack response; it stays -1 until then and ClearAll does
    /// not reset it.
    /// </summary>
    public int battleid = -1;

    /// <summary>
    /// When true, a successful finish clears it and pops the last state from the state list.
    /// </summary>
    public bool isTutrialThief = false;

    void Awake()
    {
        msInst = this;
        // Run in Awake so the three thief API names are added to the request queue's resend list
        // before any thief request can go out.
        RegisterResendRule();
    }

    void Start()
    {
        // Unlike the request listeners below, this one is never removed here, so every
        // thief.update message reaches the callback for the object's lifetime.
        Network.msInst.AddMsgListener("thief.update", typeof(ThiefNP.Update.Response), RequestThief_UpdateCallback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, PveTeamSetRes);
    }

    private void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("pve.getThief");
        Network.msInst.ReqQueue.AddResendApi("pve.finThief");
        Network.msInst.ReqQueue.AddResendApi("pve.attackThief");
    }

    public void ClearAll()
    {
        isRequest = false;
        // Resets the library and flags only; mCurThief, mItem and battleid keep their values.
        mThief_ItemLibrary.ClearAll();
        hasNewThief = false;
        isTutrialThief = false;
    }

    private ThiefLibrary mThief_ItemLibrary = new ThiefLibrary();        

    public ThiefLibrary Thief_ItemLibray
    {
        get { return mThief_ItemLibrary; }
    }

    private void PveTeamSetRes(object param)
    {
        TeamType team = (TeamType)param;
        // Both conditions must hold. CurThief must already be set, because RequestThief_Attack
        // reads its id.
        if (team == TeamType.Thief && TeamManager.msInst.GameStateSet == enumGameState.GS_Thief)
        {
            RequestThief_Attack(mCurThief);
        }
    }

    public ThiefItem CurThief
    {
        get { return mCurThief; }
        set { mCurThief = value; }
    }

    private void RequestThief_UpdateCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        ThiefNP.Update.Response rsp = (ThiefNP.Update.Response)msg;
        if (rsp != null)
        {
            if (rsp.errno == 0)
            {
                // The entry found by id is overwritten in place, and isSelf is forced to false.
                ThiefItem item = Thief_ItemLibray.getItemById(rsp.data.id);
                item.id = rsp.data.id;
                item.monsterId = rsp.data.ttype;
                item.friendId = rsp.data.finder;
                item.monsterLevel = rsp.data.level;
                item.findtime = rsp.data.findtime;
                item.friendName = rsp.data.finder_name;
                item.instance = rsp.data.instance;
                item.state = (ThiefState)rsp.data.state;
                item.isSelf = false;
                Events.msInst.DispatchEvent(enumGameEvent.GE_Thief_Get, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = rsp.errno;
                error.ProtocolApi = "thief.update";
                // The error text is built from the code and the API name and shown in an OK alert.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Thief_Update失败,errno=" + rsp.errno);
            }
        }
    }

    public void RequestThief_Get()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        // The response type given here decides how the reply is parsed. The listener lasts for one
        // reply only, because the callback removes it.
        Network.msInst.AddMsgListener("pve.getThief", typeof(ThiefNP.Get.Response), RequestThief_GetCallback, this);

        ThiefNP.Get.Request req = new ThiefNP.Get.Request();
        Network.msInst.SendMsg(req);
    }

    private void RequestThief_GetCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pve.getThief");
        ThiefNP.Get.Response rsp = (ThiefNP.Get.Response)msg;
        if (rsp != null)
        {
            if (rsp.errno == 0)
            {
                isRequest = true;
                int index = 0;
                // Called with the combined count of others and mine. For example, 3 others and 2
                // mine give 5, and the loops then fill indices 0–2 and 3–4 through the one shared
                // index.
                Thief_ItemLibray.removeAfterIndex((rsp.data.others != null ? rsp.data.others.Length : 0) + (rsp.data.mine != null ? rsp.data.mine.Length : 0));
                if (rsp.data.others != null)
                {
                    foreach (ThiefNP.Get.ResponseItemData item in rsp.data.others)
                    {
                        // Others come first in the index order, so mine always follow them before
                        // sorting.
                        ThiefItem tempItem = Thief_ItemLibray.getItemAtIndexWillSetData(index);
                        tempItem.id = item.id;
                        tempItem.monsterId = item.ttype;
                        tempItem.friendId = item.finder;
                        tempItem.monsterLevel = item.level;
                        tempItem.findtime = item.findtime;
                        tempItem.friendName = item.finder_name;
                        tempItem.instance = item.instance;
                        tempItem.state = (ThiefState)item.state;
                        tempItem.isSelf = false;
                        index++;
                    }
                }else
                {
                }
                if (rsp.data.mine != null)
                {
                    // Own thieves set killedtimes but not friendId or friendName.
                    foreach (ThiefNP.Get.ResponseItemData1 item in rsp.data.mine)
                    {
                        ThiefItem tempItem = Thief_ItemLibray.getItemAtIndexWillSetData(index);
                        tempItem.id = item.id;
                        tempItem.monsterId = item.ttype;
                        tempItem.state = (ThiefState)item.state;
                        tempItem.findtime = item.findtime;
                        tempItem.monsterLevel = item.level;
                        tempItem.killedtimes = item.killedtimes;
                        tempItem.instance = item.instance;
                        tempItem.isSelf = true;
                        index++;
                    }
                }
                else
                {
                }

                // Sorting happens after both loops, so the final order is the library's and not
                // the fill order.
                Thief_ItemLibray.Sort();
                Events.msInst.DispatchEvent(enumGameEvent.GE_Thief_Get, null);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = rsp.errno;
                error.ProtocolApi = "pve.getThief";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Thief_Get失败");
            }
        }
    }

    public void RequestThief_Attack(ThiefItem item)
    {
        // Kept for the callback, which needs the id and power after the reply arrives.
        mItem = item;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pve.attackThief", typeof(ThiefNP.Attack.Response), RequestThief_AttackCallback, this);

        ThiefNP.Attack.Request req = new ThiefNP.Attack.Request(mItem.id);
        Network.msInst.SendMsg(req);
        // Cleared after sending, so a later thief-team set event does not attack the same thief
        // unless CurThief is set again.
        mCurThief = null;
    }

    private void RequestThief_AttackCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pve.attackThief");
        ThiefNP.Attack.Response rsp = (ThiefNP.Attack.Response)msg;
        if (rsp != null)
        {
            if (rsp.errno == 0)
            {
                battleid = rsp.data.id;
                // Vitality is reduced by the thief's power only when the server accepts the
                // attack.
                RoleManager.msInst.RoleVitalityChanage(-mItem.power);
                // The response's instance field holds the config key. It is saved and then
                // replaced with the battle id before the data is handed on. For example, with
                // instance 4 and id 901, config entry 4's pvecond is used and instance becomes
                // 901.
                int id = rsp.data.instance;
                rsp.data.instance = rsp.data.id;
                PveManager.msInst.SetBattleData(EBattleType.Thief, rsp.data, ConfigMgr.Instance.ThiefInstance.configs[id].pvecond);
                PveManager.msInst.EnterPve();
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = rsp.errno;
                error.ProtocolApi = "pve.attackThief";
                // For this code, the first library entry with the attacked thief's id is removed
                // before the error is dispatched.
                if (rsp.errno == 12017)
                {
                    for (int i = 0; i < mThief_ItemLibrary.GetItemCount(); i++)
                    {
                        ThiefItem item = mThief_ItemLibrary.GetItemAtIndex(i);
                        if (item.id == mItem.id)
                        {
                            mThief_ItemLibrary.mThiefList.RemoveAt(i);
                            break;
                        }
                    }
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Thief_Attack失败,errno=" + rsp.errno);
            }
        }
        // Runs on every path, including a null response.
        mItem = null;
    }

    /// <summary>
    /// Fills the two reused request objects and forwards them to the overload below.
    /// </summary>
    public void RequestThief_Result(int battleid,bool isWin,int dead)
    {
        mPveRequestData.id = battleid;
        mPveRequestData.result = mPveRequestResultData;
        mPveRequestResultData.iswin = isWin ? 1 : 0;
        mPveRequestResultData.dead = dead;
        RequestThief_Result(mPveRequestData);
    }
	
    /// <summary>
    /// Single instances shared by every call, so each call overwrites the previous call's fields.
    /// </summary>
    private PVE.Finish.RequestData mPveRequestData = new PVE.Finish.RequestData();
    private PVE.Finish.ReqestResult mPveRequestResultData = new PVE.Finish.ReqestResult();
    public void RequestThief_Result(PVE.Finish.RequestData data1)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        Network.msInst.AddMsgListener("pve.finThief", typeof(ThiefNP.Result.Response), RequestThief_ResultCallback, this);

        // Only the battle id and the win flag go into the request; dead is not read here.
        ThiefNP.Result.Request req = new ThiefNP.Result.Request(data1.id,data1.result.iswin);
        Network.msInst.SendMsg(req);
    }

    private void RequestThief_ResultCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        Network.msInst.RemoveMsgListener(this, "pve.finThief");
        ThiefNP.Result.Response rsp = (ThiefNP.Result.Response)msg;
        if (rsp != null)
        {
            if (rsp.errno == 0)
            {
                BattleResultData bData = new BattleResultData();
                bData.resultType = EBattleResultType.Thief;
                bData.battleResposeData = rsp.data;

                if (isTutrialThief)
                {
                    isTutrialThief = false;
                    // Popped only when the finish succeeds, so a failed finish leaves the tutorial
                    // flag and the state list unchanged.
                    State.msInst.PopLastStateList();
                }
                // Carries the raw response data to the battle result screen tagged as a thief
                // result.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_BattleResult, bData);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = rsp.errno;
                error.ProtocolApi = "pve.finThief";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
                Utility.Log("Thief_Result失败,errno=" + rsp.errno);
            }
        }
    }
}
