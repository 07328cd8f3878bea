/*
 * Checks local hero cards against the server's hero list and reports any mismatches.
 * RequestGetHero asks the server for the heroes. Its callback compares level, evo and star with
 * the card library and sends differing heroes through RequestHeroFraud. It then pauses the game
 * and shows an alert that quits on OK. Each request registers its listener just before sending and
 * the callback removes it, and both APIs are registered in Awake for resending after a reconnect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄作弊管理器
/// </summary>
public class HeroFraudManager : MonoBehaviour {

    public static HeroFraudManager msInst;


    private void Awake() {
        // The last instance to wake becomes msInst, which the other methods rely on.
        msInst = this;

        //将接口添加为resend,当断线的时候，会再次重连的时候自动发送消息
        Network.msInst.ReqQueue.AddResendApi("hero.fraud");
        Network.msInst.ReqQueue.AddResendApi("storage.get_hero");
    }

    /// <summary>
    /// 请求获取用户的英雄数据
    /// </summary>
    public void RequestGetHero() {
        Network.msInst.AddMsgListener("storage.get_hero", typeof(StorageNP.GetHero.Response), new NetMsgListener(ReqGetHeroCallback), this);

        //发送请求
        StorageNP.GetHero.Request req = new StorageNP.GetHero.Request();
        Network.msInst.SendMsg(req);
        
    }

    /// <summary>
    /// 请求获取英雄数据回调
    /// </summary>
    private void ReqGetHeroCallback(object msg) {
        Network.msInst.RemoveMsgListener(this, "storage.get_hero");
        //收到服务器发送的消息
        StorageNP.GetHero.Response respMsg = (StorageNP.GetHero.Response)msg;
        if (respMsg != null) {
            if (respMsg.errno == 0) {
                // A successful response with no hero array ends the check without reporting.
                if (respMsg.data.heros == null) return;

                List<StorageNP.Fraud.HeroFraud> heroFraudList = new List<StorageNP.Fraud.HeroFraud>();
                for (int i = 0; i < respMsg.data.heros.Length; i++) {
                    var temp = (BagCardItem)BagManager.msInst.CardLibrary.GetItemById(respMsg.data.heros[i].id);
                    // Heroes the server lists but the local library lacks are skipped.
                    if (temp == null) continue;
                    // A difference in any one of level, evo or star marks the hero; local level 10
                    // against server level 9 is enough.
                    if (temp.level != respMsg.data.heros[i].level ||
    temp.evo != respMsg.data.heros[i].evo ||
    temp.Star != respMsg.data.heros[i].star) {
                        //上报作弊行为
                        StorageNP.Fraud.HeroFraud heroF = new StorageNP.Fraud.HeroFraud();
                        // The report carries the local values, not the server's.
                        heroF.id = (int)temp.id;
                        heroF.evo = temp.evo;
                        heroF.lv = temp.level;
                        heroF.star = temp.star;
                        heroFraudList.Add(heroF);
                    }
                }

                if (heroFraudList.Count > 0) {
                    RequestHeroFraud(heroFraudList.ToArray());
                    //提示玩家退出游戏
                    Time.timeScale = 0f;
                    UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, Utility.getMsgContentFromId(100171), (AlertReturnType retn) => {
                        if (retn == AlertReturnType.OK) {
                            Application.Quit();
                        }
                    });
                }

            } else {
                // A nonzero errno is forwarded as a GE_MANAGER_ERROR event tagged with the API
                // name.
                ManagerError error = new ManagerError();
                error.ErrorCode = respMsg.errno;
                error.ProtocolApi = "storage.get_hero";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
            }
        }
    }

    /// <summary>
    /// 请求英雄作弊
    /// </summary>
    public void RequestHeroFraud(StorageNP.Fraud.HeroFraud[] _heroFraud) {
        Network.msInst.AddMsgListener("hero.fraud", typeof(StorageNP.Fraud.Response), new NetMsgListener(ReqHeroFraudCallback), this);

        //发送请求
        StorageNP.Fraud.Request req = new StorageNP.Fraud.Request(_heroFraud);
        Network.msInst.SendMsg(req);
    }

    private void ReqHeroFraudCallback(object msg) {
        Network.msInst.RemoveMsgListener(this, "hero.fraud");
        //收到服务器发送的消息
        StorageNP.Fraud.Response respMsg = (StorageNP.Fraud.Response)msg;
        if (respMsg != null) {
            if (respMsg.errno == 0) {
                // Success only logs, because the quit alert was already shown when the report was
                // sent.
                Utility.Log(">>>>>>>>>>>>>>> 玩家启用作弊");
            } else {
                ManagerError error = new ManagerError();
                error.ErrorCode = respMsg.errno;
                error.ProtocolApi = "hero.fraud";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, error);
            }
        }
    }
}
