/*
 * Schedules and cancels iOS local notifications through Unity's iOS notification services, and
 * exposes the component through a static field.
 */
using UnityEngine;

public class IosNotificationManager : MonoBehaviour
{
    public static IosNotificationManager msInst = null;

    private void Awake() {
        // Each Awake overwrites msInst, so with several instances the last one awakened wins.
        msInst = this;
    }
    public void ScheduleLocalNotification( string _title, string _message, int _seconds, bool _isRepeatDay = false )
    {
        UnityEngine.iOS.LocalNotification notification = new UnityEngine.iOS.LocalNotification();
        // The fire time is the device's local clock plus _seconds, so 3600 fires one hour after
        // the call.
        notification.fireDate = System.DateTime.Now.AddSeconds(_seconds);
        notification.alertAction = _title;
        notification.alertBody = _message;
        if (_isRepeatDay)
            notification.repeatInterval = UnityEngine.iOS.CalendarUnit.Day; //每天重复
        UnityEngine.iOS.NotificationServices.ScheduleLocalNotification(notification);
    }
    public void CancelAllLocalNotifications( )
    {
        UnityEngine.iOS.NotificationServices.CancelAllLocalNotifications();
    }
}
