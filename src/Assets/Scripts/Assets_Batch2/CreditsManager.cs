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

    // 当前是否在开放时段内
    public bool CreditsLsn()
    {
        System.DateTime now = RoleManager.msInst.NowRealDateTime;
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
