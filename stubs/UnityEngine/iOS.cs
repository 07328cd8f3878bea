// Stand-in for the device's local notification service as Unity's UnityEngine.iOS exposes it (NotificationServices,
// LocalNotification, CalendarUnit), not rebuilt: a scheduled notification is kept in scheduledLocalNotifications and printed
// with its fire time, title and text; CancelAllLocalNotifications drops them.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    public enum CalendarUnit { Era = 2, Year = 4, Month = 8, Day = 16, Hour = 32, Minute = 64, Second = 128, Week = 256 }

    public sealed class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertAction { get; set; }
        public string alertBody { get; set; }
        public CalendarUnit repeatInterval { get; set; }
    }

    public sealed class NotificationServices
    {
        static readonly List<LocalNotification> sScheduled = new List<LocalNotification>();

        public static LocalNotification[] scheduledLocalNotifications { get { return sScheduled.ToArray(); } }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            sScheduled.Add(notification);
            Debug.Log("local notification at " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss")
                + (notification.repeatInterval == CalendarUnit.Day ? " (every day)" : "") + ": " + notification.alertAction + " - " + notification.alertBody);
        }

        public static void CancelAllLocalNotifications() { sScheduled.Clear(); }
    }
}
