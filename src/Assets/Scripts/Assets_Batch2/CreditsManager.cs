/*
 * Keeps the client's credits-battle state: a singleton set in Awake, the opening-window settings
 * in CreditsData, and the latest arena.info reply. RequestInfo registers a one-shot listener
 * before it sends. The callback removes that listener and stores the reply data, then raises
 * GE_Credits_Get so screens can read Info.
 */
using UnityEngine;

// 荣耀矿洞(积分战): 每日限时开放
public class CreditsManager : MonoBehaviour
{
    public static CreditsManager msInst = null;

    private CreditsData mCreditsData = new CreditsData();
    public CreditsData CreditsData { get { return mCreditsData; } }

    void Awake()
    {
        msInst = this;
    }

    // 积分赛信息(arena.info): 各队积分, 最高积分
    private CreditsNP.Get.ResponseData mInfo = null;
    public CreditsNP.Get.ResponseData Info { get { return mInfo; } }

    public void RequestInfo()
    {
        Network.msInst.AddMsgListener("arena.info", typeof(CreditsNP.Get.Response), RequestInfoCallback, this);
        Network.msInst.SendMsg(new CreditsNP.Get.Request());
    }

    void RequestInfoCallback(object msg)
    {
        Network.msInst.RemoveMsgListener(this, "arena.info");
        CreditsNP.Get.Response result = (CreditsNP.Get.Response)msg;
        // A null reply or a nonzero errno leaves the previous Info in place and raises no event.
        if (result != null && result.errno == 0)
        {
            mInfo = result.data;
            Events.msInst.DispatchEvent(enumGameEvent.GE_Credits_Get);
        }
    }

    // 当前是否在开放时段内
    public bool CreditsLsn()
    {
        System.DateTime now = RoleManager.msInst.NowRealDateTime;
        // Minutes since midnight. With the defaults 1200 and 120, 20:00 (1200) is open and 22:00
        // (1320) is closed, because the end of the window is exclusive.
        int minute = now.Hour * 60 + now.Minute;
        return minute >= mCreditsData.openMinute && minute < mCreditsData.openMinute + mCreditsData.holdMinute;
    }
}

public class CreditsData
{
    public int openMinute = 20 * 60;    // 20:00开放
    public int holdMinute = 120;        // 持续2小时

    // 每次交战消耗的精力(与战报PvpCreditsResultData.stamina一致)
    public int costStamina
    {
        get { return 2; }
    }
}
