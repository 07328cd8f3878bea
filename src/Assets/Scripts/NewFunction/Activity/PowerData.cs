/*
 * Decides whether the stamina reward, a fixed 50, can be claimed, using the current time and the
 * role's vitality_get_time. Claims are possible only inside the 12:00–14:00 and 20:00–22:00
 * windows.
 */
using System;

public class PowerData
{
    public PowerData()
    {

    }

    public int power { get { return 50; } }
    public bool canRecv
    {
        get
        {
            DateTime nowTime = RoleManager.msInst.NowRealDateTime;
            DateTime recvtime = RoleManager.msInst.getTimeFromUint(recvTime);

            if ((nowTime.Hour >= 12 && nowTime.Hour < 14) ||
                (nowTime.Hour >= 20 && nowTime.Hour < 22))
            {
                TimeSpan span = nowTime - recvtime;
                
                // Each window lasts two hours, so a claim more than two hours old cannot belong to
                // the current window; exactly two hours still counts as claimed.
                if (span.TotalSeconds>2*3600)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool isInTime { get {
        DateTime recvtime = RoleManager.msInst.getTimeFromUint(recvTime);

        // Checks whether the last claim itself fell inside one of the two windows.
        if ((recvtime.Hour >= 12 && recvtime.Hour < 14) ||
        (recvtime.Hour >= 20 && recvtime.Hour < 22))
        {
            return true;
        }

        return false;
        
    } }

    public uint recvTime { get { return RoleManager.msInst.RoleInfo.vitality_get_time; } }
}
