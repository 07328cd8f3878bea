using UnityEngine;

public class IosNotificationManager : MonoBehaviour
{
    public static IosNotificationManager msInst = null;

    private void Awake() {
        msInst = this;
    }
    public void ScheduleLocalNotification( string _title, string _message, int _seconds, bool _isRepeatDay = false )
    {

    }
    public void CancelAllLocalNotifications( )
    {

    }
}
