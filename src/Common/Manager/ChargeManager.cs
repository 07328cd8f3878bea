/*
 * Runs the in-app charge flow for one MallItem at a time. RequestCharge_Charge stores the item,
 * shows loading and, depending on LoginManager's platform, registers a one-shot listener and asks
 * the server for an order. The matching callback clears loading, removes its listener, keeps the
 * returned order in mSerial and passes the item name, price and order to
 * SDKService.Instance.Purchase. The SDK's OnPurchase event then reaches RequestCharge_Result,
 * which reports the order back to the server only on BD91. Final success arrives through the
 * "charge.finish" listener registered in Awake, which bumps the local per-item charge count and
 * re-requests role info; mItem and mSerial are shared by every step, so a new charge replaces
 * them.
 */
using UnityEngine;

public class ChargeManager : MonoBehaviour
{
    #region 数据声明
    //充值数据
    private MallItem mItem = null;

    //充值流水号
    private string mSerial = null;
    #endregion

    #region 初始化
    /// <summary>
    /// Set in Awake to the instance that woke last; it is null before any Awake has run.
    /// </summary>
    public static ChargeManager msInst = null;
    /// <summary>
    /// Registers two handlers for the object's whole life: the "charge.finish" server push, which
    /// handles final success for every platform and is never removed in this class, and the SDK
    /// OnPurchase event, which is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        msInst = this;

        //添加监听
        //消息监听
        //充值完成
        Network.msInst.AddMsgListener("charge.finish", typeof(ChargeNP.ResultNew.Response), new NetMsgListener(this.RequestCharge_ResultNewCallback), this);
        //渠道支付结果
        SDKService.Instance.OnPurchase += RequestCharge_Result;
    }

    void OnDestroy()
    {
        // Unsubscribes so SDKService.Instance no longer calls RequestCharge_Result on a destroyed
        // component; the "charge.finish" network listener is not removed here.
        SDKService.Instance.OnPurchase -= RequestCharge_Result;
    }
    #endregion

    #region 充值请求
    /// <summary>
    /// Each platform branch pairs a message name with its response type and callback before sending
    /// the order request with the item id. BD91 and TBT share "charge.open_baidu" and the Charge91
    /// request. Test goes to RequestCharge_ChargeTest, and platforms with no branch only clear the
    /// loading indicator again.
    /// </summary>
    public void RequestCharge_Charge(MallItem item)
    {
        // Stored before the request because the callbacks read mItem's name and price when the
        // reply arrives, and UpdateChargeData later reads its id.
        mItem = item;
        // The loading shown here is cleared by whichever callback handles the reply, or by the
        // final else for unknown platforms.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        //发送消息
        if (LoginManager.msInst.Platform == PlatformType.BD91)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.open_baidu", typeof(ChargeNP.Charge91.Response), new NetMsgListener(this.RequestCharge_Charge91Callback), this);

            ChargeNP.Charge91.Request request = new ChargeNP.Charge91.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.TBT)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.open_baidu", typeof(ChargeNP.Charge91.Response), new NetMsgListener(this.RequestCharge_Charge91Callback), this);

            ChargeNP.Charge91.Request request = new ChargeNP.Charge91.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.AS)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.openi4", typeof(ChargeNP.ChargeAS.Response), new NetMsgListener(this.RequestCharge_ChargeASCallback), this);

            ChargeNP.ChargeAS.Request request = new ChargeNP.ChargeAS.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.iTools)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.openitools", typeof(ChargeNP.ChargeiTools.Response), new NetMsgListener(this.RequestCharge_ChargeiToolsCallback), this);

            ChargeNP.ChargeiTools.Request request = new ChargeNP.ChargeiTools.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.KY)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.openky", typeof(ChargeNP.ChargeKY.Response), new NetMsgListener(this.RequestCharge_ChargeKYCallback), this);

            ChargeNP.ChargeKY.Request request = new ChargeNP.ChargeKY.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.XY)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.openxy", typeof(ChargeNP.ChargeXY.Response), new NetMsgListener(this.RequestCharge_ChargeXYCallback), this);

            ChargeNP.ChargeXY.Request request = new ChargeNP.ChargeXY.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.PP)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.openpp", typeof(ChargeNP.ChargePP.Response), new NetMsgListener(this.RequestCharge_ChargePPCallback), this);

            ChargeNP.ChargePP.Request request = new ChargeNP.ChargePP.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.HW)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.open_hw", typeof(ChargeNP.ChargeHW.Response), new NetMsgListener(this.RequestCharge_ChargeHWCallback), this);

            ChargeNP.ChargeHW.Request request = new ChargeNP.ChargeHW.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.WDJ)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.open_wdj", typeof(ChargeNP.ChargeWDJ.Response), new NetMsgListener(this.RequestCharge_ChargeWDJCallback), this);

            ChargeNP.ChargeWDJ.Request request = new ChargeNP.ChargeWDJ.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.UC)
        {
            //消息监听
            //充值调用
            Network.msInst.AddMsgListener("charge.open_uc", typeof(ChargeNP.ChargeUC.Response), new NetMsgListener(this.RequestCharge_ChargeUCCallback), this);

            ChargeNP.ChargeUC.Request request = new ChargeNP.ChargeUC.Request(item.id);
            Network.msInst.SendMsg(request);
        }
        else if (LoginManager.msInst.Platform == PlatformType.Test)
        {
            // Loading is already shown; RequestCharge_ChargeTest raises it again and its callback
            // clears it.
            this.RequestCharge_ChargeTest(item);
        }
        else{
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        }
    }

    //充值测试
    public void RequestCharge_ChargeTest(MallItem item)
    {
        // The test path skips the SDK: it sends only "charge.testpay", and its callback updates
        // the charge count itself instead of waiting for "charge.finish".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

        //消息监听
        //充值测试
        Network.msInst.AddMsgListener("charge.testpay", typeof(ChargeNP.ChargeTest.Response), new NetMsgListener(this.RequestCharge_ChargeTestCallback), this);

        ChargeNP.ChargeTest.Request request = new ChargeNP.ChargeTest.Request(item.id);
        Network.msInst.SendMsg(request);
    }
    /// <summary>
    /// The listener is removed first so this handler runs once per request. On errno 0 it repeats
    /// the success steps of RequestCharge_ResultNewCallback. Failures go out as GE_MANAGER_ERROR
    /// with the protocol name, not as the alert string used by the platform callbacks.
    /// </summary>
    private void RequestCharge_ChargeTestCallback(object msg)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.testpay");

        ChargeNP.ChargeTest.Response response = (ChargeNP.ChargeTest.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                // UpdateChargeData counts mItem, not the item passed to RequestCharge_ChargeTest,
                // so it records whatever item RequestCharge_Charge stored last.
                this.UpdateChargeData();

                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_ID, 100099);
                RoleManager.msInst.RequestRoleInfo(RoleManager.msInst.mRoleUid, false);
            }
            else
            {
                ManagerError data = new ManagerError();
                data.ErrorCode = response.errno;
                data.ProtocolApi = "charge.testpay";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
                Utility.Log("Charge_ChargeTest失败,errno=" + response.errno);
            }
        }
    }

    //充值完成请求
    public void RequestCharge_Result(bool bRtn)
    {
        //发送消息
        if (LoginManager.msInst.Platform == PlatformType.BD91)
        {
            // Subscribed to OnPurchase; bRtn is not read, so on BD91 the report is sent whatever
            // the SDK result. It sends mSerial, the order saved by RequestCharge_Charge91Callback,
            // on "charge.finish91". On every other platform nothing is sent here, and completion
            // relies on the "charge.finish" push.
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);

            //消息监听
            //充值结果
            Network.msInst.AddMsgListener("charge.finish91", typeof(ChargeNP.Result.Response), new NetMsgListener(this.RequestCharge_ResultCallback), this);

            // mSerial holds the order from the last successful open-order reply, or null if none
            // has arrived.
            ChargeNP.Result.Request request = new ChargeNP.Result.Request(mSerial);
            Network.msInst.SendMsg(request);
        }
        else
        {
        }
    }

    //充值调用
    private void RequestCharge_Charge91Callback(object msg)
    {
        // Handles "charge.open_baidu" for both BD91 and TBT. On errno 0 it saves the order in
        // mSerial and starts the SDK purchase with mItem's name and price, and the outcome comes
        // back through OnPurchase. On error it shows the text ManagerError.ErrorString builds from
        // errno and the protocol name.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.open_baidu");

        ChargeNP.Charge91.Response response = (ChargeNP.Charge91.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                // Saved before Purchase so RequestCharge_Result can report this exact order once
                // the SDK answers.
                mSerial = response.data.order;
                Debug.Log("ChargeCallback order ==" + mSerial);
                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.open_baidu";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_Charge91失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeASCallback(object msg)
    {
        // Same steps as RequestCharge_Charge91Callback for the AS order request on
        // "charge.openi4".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.openi4");

        ChargeNP.ChargeAS.Response response = (ChargeNP.ChargeAS.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Debug.Log("ChargeCallback order ==" + mSerial);
                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.openi4";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargeAS失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeiToolsCallback(object msg)
    {
        // Same steps as RequestCharge_Charge91Callback for the iTools order request on
        // "charge.openitools".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.openitools");

        ChargeNP.ChargeiTools.Response response = (ChargeNP.ChargeiTools.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Debug.Log("ChargeCallback order ==" + mSerial);
                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.openitools";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargeiTools失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeKYCallback(object msg)
    {
        // Same steps as RequestCharge_Charge91Callback for KY on "charge.openky", with item name
        // and price added to the log line.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.openky");

        ChargeNP.ChargeKY.Response response = (ChargeNP.ChargeKY.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Utility.Log("ChargeCallback order ==" + mSerial + " name = "+mItem.name+" price ="+mItem.price);
                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.openky";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargeKY失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeXYCallback(object msg)
    {
        // Same steps as RequestCharge_ChargeKYCallback for XY on "charge.openxy".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.openxy");

        ChargeNP.ChargeXY.Response response = (ChargeNP.ChargeXY.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Utility.Log("ChargeCallback order ==" + mSerial + " name = " + mItem.name + " price =" + mItem.price);
                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.openxy";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargeXY失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargePPCallback(object msg)
    {
        // Same steps as RequestCharge_ChargeKYCallback for PP on "charge.openpp".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.openpp");

        ChargeNP.ChargePP.Response response = (ChargeNP.ChargePP.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Utility.Log("ChargeCallback order ==" + mSerial + " name = " + mItem.name + " price =" + mItem.price);
                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.openpp";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargePP失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeHWCallback(object msg)
    {
        // Same steps as RequestCharge_ChargeKYCallback for HW on "charge.open_hw".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.open_hw");

        ChargeNP.ChargeHW.Response response = (ChargeNP.ChargeHW.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Utility.Log("ChargeCallback order == " + mSerial + " name = " + mItem.name + " price = " + mItem.price);

                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.open_hw";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargePP失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeWDJCallback(object msg)
    {
        // Same steps as RequestCharge_ChargeKYCallback for WDJ on "charge.open_wdj".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.open_wdj");

        ChargeNP.ChargeWDJ.Response response = (ChargeNP.ChargeWDJ.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Utility.Log("ChargeCallback order == " + mSerial + " name = " + mItem.name + " price = " + mItem.price);

                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.open_wdj";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargePP失败,errno=" + response.errno);
            }
        }
    }

    //充值调用
    private void RequestCharge_ChargeUCCallback(object msg)
    {
        // Same steps as RequestCharge_ChargeKYCallback for UC on "charge.open_uc".
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.open_uc");

        ChargeNP.ChargeUC.Response response = (ChargeNP.ChargeUC.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                mSerial = response.data.order;
                Utility.Log("ChargeCallback order == " + mSerial + " name = " + mItem.name + " price = " + mItem.price);

                //实现充值
                SDKService.Instance.Purchase(mItem.name, mItem.price, response.data.order);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.open_uc";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ChargeUC失败,errno=" + response.errno);
            }
        }
    }

    //充值完成
    private void RequestCharge_ResultCallback(object msg)
    {
        // Handles the reply to the BD91 report. Success takes no action here, because counts and
        // role info are updated only in RequestCharge_ResultNewCallback and the test callback.
        // Only errors are shown.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        //消息移除
        Network.msInst.RemoveMsgListener(this, "charge.finish91");

        ChargeNP.Result.Response response = (ChargeNP.Result.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.finish91";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_Result失败,errno=" + response.errno);
            }
        }
    }
    #endregion

    #region 回调
    //充值完成
    private void RequestCharge_ResultNewCallback(object msg)
    {
        // Handles "charge.finish". Its listener is not removed, so it handles every push. Loading
        // is cleared on any reply.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);

        ChargeNP.ResultNew.Response response = (ChargeNP.ResultNew.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                Utility.Log(">>>>>>>充值成功");
                // The local pay_times update lets hasFirstTime and MallItem.isFristTime reflect
                // the charge before the requested role info comes back.
                this.UpdateChargeData();
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_ID, 100099);
                RoleManager.msInst.RequestRoleInfo(RoleManager.msInst.mRoleUid, false);
            }
            else
            {
                ManagerError error = new ManagerError();
                error.ErrorCode = response.errno;
                error.ProtocolApi = "charge.finish";
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Charge_ResultNew失败,errno=" + response.errno);
            }
        }
    }

    /// <summary>
    /// Edits RoleInfo.pay_times in place and needs mItem to be set. For example, with entries {id
    /// 3, times 2} and mItem.id 3, times becomes 3; with mItem.id 5, a new entry {5, 1} is
    /// appended. Only the first matching entry is incremented.
    /// </summary>
    private void UpdateChargeData()
    {
        foreach (RoleNP.Info.ChargeLog log in RoleManager.msInst.RoleInfo.pay_times)
        {
            if (log.id == mItem.id)
            {
                log.times++;
                return;
            }
        }
        RoleNP.Info.ChargeLog newLog = new RoleNP.Info.ChargeLog();
        newLog.id = mItem.id;
        newLog.times = 1;
        RoleManager.msInst.RoleInfo.pay_times.Add(newLog);
    }

    /// <summary>
    /// True when some type-0 PayPayConfig is still uncharged: pay_times is empty, the config id has
    /// no entry, or its first entry has times 0 or less. False only when there are no type-0
    /// configs, or every one has an entry with times above 0. For example, type-0 ids 1 and 2 with
    /// pay_times {1, times 1}: config 1 breaks out of the loop, config 2 is not found, and the
    /// result is true.
    /// </summary>
    public bool hasFirstTime
    {
        get
        {
            foreach (PayPayConfig config in ConfigMgr.Instance.PayPay.configs.Values)
            {
                if (config.type == 0)//如果是触发类型的充值
                {
                    //充值过的次数
                    if (RoleManager.msInst.RoleInfo.pay_times.Count > 0)
                    {
                        // Stays true until an entry with config.id is found, so true after the
                        // loop means there is no entry for this config.
                        bool foundId = true;
                        foreach (RoleNP.Info.ChargeLog log in RoleManager.msInst.RoleInfo.pay_times)
                        {
                            if (log.id == config.id)
                            {
                                foundId = false;
                                if (log.times > 0)
                                    break;
                                else
                                    return true;
                            }
                        }

                        if (foundId)
                            return true;
                    }
                    else
                        return true;
                }
            }
            return false;
        }
    }
    #endregion
}
