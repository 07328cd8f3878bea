/*
 * Sends the rune requests to the server and applies their replies to local state: augury, the
 * augury stage, rune strengthening, and mounting a rune on a hero. Each public Request method
 * shows the loading overlay, registers a listener for its API name and sends the request. Its
 * callback hides the overlay and removes that listener. On errno 0 it updates local data and
 * dispatches a success event; on any other errno it dispatches GE_MANAGER_ERROR with the code and
 * API name. The strength and mount requests park their arguments in fields that the matching
 * callback reads back.
 */
using UnityEngine;
using RunesNP;

/// <summary>
/// 符文管理器
/// </summary>
public class RuneManager : MonoBehaviour
{
    /// <summary>
    /// 符文管理器
    /// </summary>
    public static RuneManager msInst = null;

    /// <summary>
    /// 测算关卡
    /// </summary>
    private int auguryStage = -1;

    /// <summary>
    /// 当前测算金钱
    /// </summary>
    private int auguryMoney;

    /// <summary>
    /// 符文强化GID
    /// </summary>
    private int gid;

    /// <summary>
    /// 符文材料数据
    /// </summary>
    private Strength.Materials[] materials;

    /// <summary>
    /// 英雄HeroID
    /// </summary>
    private int heroID;
    /// <summary>
    /// 符文GID
    /// </summary>
    private int runeGID;
    /// <summary>
    /// 符文位置
    /// </summary>
    private int pos;

    private void Awake()
    {
        // msInst is assigned here, so calls made through it before this Awake find null. The four
        // API names are then added to the request queue's resend list, one for each request this
        // class sends.
        msInst = this;

        //Resend
        Network.msInst.ReqQueue.AddResendApi("rune.augury");
        Network.msInst.ReqQueue.AddResendApi("rune.getstage");
        Network.msInst.ReqQueue.AddResendApi("rune.strength");
        Network.msInst.ReqQueue.AddResendApi("hero.mountrune");
    }
    //获取符文测算关卡
    public int AuguryStage
    {
        get
        {
            return auguryStage;
        }
    }
    //获取当前测算金钱
    public int Money
    {
        get
        {
            return auguryMoney;
        }
    }
    #region 符文测算
    /// <summary>
    /// 请求符文测算
    /// </summary>
    public void RequestAugury()
    {
        //显示Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        // The listener is registered before the send and removed again in the callback, so
        // RequestAuguryCallback handles one reply per request.
        Network.msInst.AddMsgListener("rune.augury", typeof(Augury.Response), new NetMsgListener(RequestAuguryCallback), this);
        Augury.Request _request = new Augury.Request();
        Network.msInst.SendMsg(_request);
    }
    /// <summary>
    /// 请求符文测算回调
    /// </summary>
    /// <param name="msg"></param>
    private void RequestAuguryCallback(object msg)
    {
        //关闭Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "rune.augury");

        Augury.Response _authenticationResponse = (Augury.Response)msg;

        // A null reply falls through both branches: the overlay is already hidden and neither a
        // success nor an error event is sent.
        if (_authenticationResponse != null)
            if (_authenticationResponse.errno == 0)
            {
                // A successful augury counts one step of the Star mission condition before the
                // stage and money are refreshed.
                MissionManager.msInst.UpdateMissionNum(EMissionCondition.Star, 1, int.MaxValue);
                auguryStage = _authenticationResponse.data.stage;

                // Money is looked up from the stage that just arrived, so Money and AuguryStage
                // change together.
                SetAuguryMoney(_authenticationResponse.data.stage);

                Events.msInst.DispatchEvent(enumGameEvent.GE_Augury_Win, _authenticationResponse.data);
            }
            else
            {
                ManagerError _error = new ManagerError();
                _error.ErrorCode = _authenticationResponse.errno;
                _error.ProtocolApi = "rune.augury";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, _error);
            }
    }
    #endregion
    #region 请求符文测算关卡
    /// <summary>
    /// 请求符文测算关卡
    /// </summary>
    public void RequestAuguryStage()
    {
        //显示Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("rune.getstage", typeof(RunesNP.AuguryStage.Response), new NetMsgListener(RequestAuguryStageCallback), this);
        RunesNP.AuguryStage.Request _request = new RunesNP.AuguryStage.Request();
        Network.msInst.SendMsg(_request);
    }
    /// <summary>
    /// 请求符文测算关卡回调
    /// </summary>
    /// <param name="msg"></param>
    private void RequestAuguryStageCallback(object msg)
    {
        //关闭Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "rune.getstage");

        RunesNP.AuguryStage.Response _authenticationResponse = (RunesNP.AuguryStage.Response)msg;

        if (_authenticationResponse != null)
            if (_authenticationResponse.errno == 0)
            {
                // Same success path as the augury callback, except that no mission step is counted
                // and GE_Augury_Stage is sent instead.
                auguryStage = _authenticationResponse.data.stage;

                SetAuguryMoney(_authenticationResponse.data.stage);

                Events.msInst.DispatchEvent(enumGameEvent.GE_Augury_Stage, _authenticationResponse.data);
            }
            else
            {
                ManagerError _error = new ManagerError();
                _error.ErrorCode = _authenticationResponse.errno;
                _error.ProtocolApi = "rune.getstage";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, _error);
            }
    }
    private void SetAuguryMoney(int _stage)
    {
        // A stage with no row in the augury config sets the money to 0 rather than keeping the
        // previous value.
        if (ConfigMgr.Instance.AuguryAugury.configs.ContainsKey(_stage))
        {
            auguryMoney = ConfigMgr.Instance.AuguryAugury.configs[_stage].money;
        }
        else
        {
            auguryMoney = 0;
        }
    }
    #endregion
    #region 请求符文强化
    /// <summary>
    /// 请求符文强化
    /// </summary>
    public void RequestRuneStrength(int _gid, Strength.Materials[] _materials)
    {
        // Stored for the callback, which looks the rune up by gid and recomputes the gained exp
        // from materials. These fields therefore describe the latest request sent.
        gid = _gid;
        materials = _materials;

        //显示Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("rune.strength", typeof(Strength.Response), new NetMsgListener(RequestRuneStrengthCallback), this);
        Strength.Request _request = new Strength.Request(_gid, _materials);
        Network.msInst.SendMsg(_request);
    }
    /// <summary>
    /// 请求符文强化回调
    /// </summary>
    /// <param name="msg"></param>
    private void RequestRuneStrengthCallback(object msg)
    {
        //关闭Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "rune.strength");

        Strength.Response _authenticationResponse = (Strength.Response)msg;

        if (_authenticationResponse != null)
            if (_authenticationResponse.errno == 0)
            {
                // The cast expects the bag to hold a BagRuneItem under this gid. The level is read
                // before exp is added so that a change can be detected afterwards.
                BagRuneItem _bagRuneItem = (BagRuneItem)BagManager.msInst.GetBagRuneItem(gid);

                int _beginStarLevel = _bagRuneItem.RuneLevel;

                // The exp gain is computed locally from the materials that were sent, not taken
                // from the reply. For example, 2 of a material worth 50 runesexp plus 3 worth 100
                // add 2*50 + 3*100 = 400.
                int _addAllExp = GetAddRuneExp();
                _bagRuneItem.Exp = _bagRuneItem.Exp + _addAllExp;

                // A level that differs after adding exp counts one RuneLevelup mission step,
                // however many levels were crossed.
                if(_beginStarLevel != _bagRuneItem.RuneLevel)
                {
                    MissionManager.msInst.UpdateMissionNum(EMissionCondition.RuneLevelup, 1, int.MaxValue);
                }

                // The new level is the event payload; CardRuneSlotUI and RuneStrengthUI both cast
                // it back to int.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Rune_Strength_Win, _bagRuneItem.RuneLevel);
            }
            else
            {
                ManagerError _error = new ManagerError();
                _error.ErrorCode = _authenticationResponse.errno;
                _error.ProtocolApi = "rune.strength";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, _error);
            }
    }
    /// <summary>
    /// 获取此次增加经验
    /// </summary>
    /// <returns></returns>
    private int GetAddRuneExp()
    {
        int _returnValue = 0;

        // A null materials array gives 0. Material ids missing from the item config are skipped
        // and add nothing.
        if (materials != null)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                if (ConfigMgr.Instance.ItemItem.configs.ContainsKey(materials[i].id))
                {
                    _returnValue += materials[i].num * ConfigMgr.Instance.ItemItem.configs[materials[i].id].runesexp;
                }
            }
        }
        
        return _returnValue;
    }
    #endregion
    #region 请求装配符文
    /// <summary>
    /// 请求装配符文
    /// </summary>
    public void RequestMountrune(int _hero,int _runeGID,int _pos)
    {
        // Kept for the callback, which writes runeGID into slot pos of the hero's card.
        heroID = _hero;
        runeGID = _runeGID;
        pos = _pos;

        //显示Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        Network.msInst.AddMsgListener("hero.mountrune", typeof(HeroMountrune.Response), new NetMsgListener(RequestMountruneCallback), this);
        HeroMountrune.Request _request = new HeroMountrune.Request(_hero, _runeGID, _pos);
        Network.msInst.SendMsg(_request);
    }
    /// <summary>
    /// 请求装配符文回调
    /// </summary>
    /// <param name="msg"></param>
    private void RequestMountruneCallback(object msg)
    {
        //关闭Loading动画
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        Network.msInst.RemoveMsgListener(this, "hero.mountrune");

        HeroMountrune.Response _authenticationResponse = (HeroMountrune.Response)msg;

        if (_authenticationResponse != null)
            if (_authenticationResponse.errno == 0)
            {
                // The hero id is looked up in the card library. If no BagCardItem is found, the
                // local slot is left unchanged, but the success event still fires with the reply
                // data.
                BagCardItem _bagCardItem = BagManager.msInst.CardLibrary.GetItemById((uint)heroID) as BagCardItem;

                if (_bagCardItem != null)
                {
                    _bagCardItem.UpdateRuneSlot(pos, runeGID);
                }
                Events.msInst.DispatchEvent(enumGameEvent.GE_MountruneRune_Slot_Win, _authenticationResponse.data);
            }
            else
            {
                ManagerError _error = new ManagerError();
                _error.ErrorCode = _authenticationResponse.errno;
                _error.ProtocolApi = "hero.mountrune";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, _error);
            }
    }
    #endregion

    public void ClearAll()
    {
        // Only the stage goes back to its initial -1; Money keeps its last value until a new stage
        // arrives.
        auguryStage = -1;
    }
}
