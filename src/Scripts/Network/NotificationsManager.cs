/*
 * Schedules device-local notifications when the app pauses or quits, and cancels them when it
 * resumes, but only after a GE_ROLE_INFO event has arrived. Each registration first clears
 * everything pending. It then adds one notification per ore slot with a positive produce time, one
 * per fixed-time config entry, and one each for stamina and vitality recovery when those are still
 * pending. Title and text come from the PushPush config entry whose type equals the notification
 * type, and all scheduling goes through IosNotificationManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationsManager : MonoBehaviour
{
    static NotificationsManager msInst;

    /// <summary>
    /// Stays false until role info arrives, so a pause or quit before that schedules nothing;
    /// nothing here sets it back to false.
    /// </summary>
    bool isRegisterNotifications = false;

    void Awake()
    {
        msInst = this;
    }

    void Start()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, OnRoleInfo, this);
    }

    void OnRoleInfo(object msg)
    {
        isRegisterNotifications = true;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!isRegisterNotifications)
            return;

        if (pauseStatus)
        {
            RegisterLocalNotifications();
        }
        else
        {
            // Resuming cancels every pending notification; they are scheduled afresh at the next
            // pause or quit.
            CancelAllLocalNotifications();
        }
    }

    void OnApplicationQuit()
    {
        if (!isRegisterNotifications)
            return;

        RegisterLocalNotifications();
    }

    void CancelAllLocalNotifications()
    {
        IosNotificationManager.msInst.CancelAllLocalNotifications();
    }

    void RegisterLocalNotifications()
    {
        // Cancelling first means repeated pauses replace the earlier set instead of adding to it.
        CancelAllLocalNotifications();
        RegisterOre();
        RegisterTime();
        RegisterRoleInfo();
    }

    void RegisterOre()
    {
        for (int i = 0; i < OreManager.msInst.OreLib.ProduceTime.Count; i++)
        {
            int seconds = OreManager.msInst.OreLib.ProduceTime[i];
            if (seconds > 0)
            {
                ScheduleLocalNotification(GetNotificationsType(i), seconds);
            }
        }
    }

    /// <summary>
    /// Index 0 maps to Ore_One, 1 to Ore_Two, and any other index, for example 2 or 5, to
    /// Ore_Three.
    /// </summary>
    ENotificationsType GetNotificationsType(int _type)
    {
        if (_type == 0)
            return ENotificationsType.Ore_One;
        if (_type == 1)
            return ENotificationsType.Ore_Two;
        return ENotificationsType.Ore_Three;
    }

    void RegisterTime()
    {
        List<PushPushConfig> configs = PushConfigList(ENotificationsType.Time);
        if (configs == null)
        {
            Debug.LogError("tempPushPushConfig value null");
            return;
        }

        for (int i = 0; i < configs.Count; i++)
        {
            PushPushConfig config = configs[i];
            // Seconds until config.time, truncated to a whole number by the int cast.
            int seconds = (int)Utility.msInst.GetDiffDateTime(config.time).TotalSeconds;
            IosNotificationManager.msInst.ScheduleLocalNotification(config.name, config.desc, seconds, true);
        }
    }

    void RegisterRoleInfo()
    {
        if (RoleManager.msInst == null)
        {
            Debug.LogError("RoleManager value null");
            return;
        }

        int staminaSeconds = RoleManager.msInst.GetRecoverStaminaSeconds();
        int vitalitySeconds = RoleManager.msInst.GetRecoverVitalitySeconds();

        if (staminaSeconds > 0)
        {
            ScheduleLocalNotification(ENotificationsType.Stamina, staminaSeconds);
        }
        if (vitalitySeconds > 0)
        {
            ScheduleLocalNotification(ENotificationsType.Vitality, vitalitySeconds);
        }
    }

    void ScheduleLocalNotification(ENotificationsType _notificationsType, int _seconds)
    {
        // If no config entry has this type, the notification is silently skipped.
        PushPushConfig config = PushConfig(_notificationsType);
        if (config != null)
            IosNotificationManager.msInst.ScheduleLocalNotification(config.name, config.desc, _seconds);
    }

    PushPushConfig PushConfig(ENotificationsType _notificationsType)
    {
        // Returns the first match in the dictionary's value order, so when several entries share a
        // type, that order decides which one is used.
        foreach (PushPushConfig config in ConfigMgr.Instance.PushPush.configs.Values)
        {
            if (config.type == (int)_notificationsType)
                return config;
        }
        return null;
    }

    List<PushPushConfig> PushConfigList(ENotificationsType _notificationsType)
    {
        // Collects every entry of the type and returns an empty list, not null, when none match.
        List<PushPushConfig> list = new List<PushPushConfig>();
        foreach (PushPushConfig config in ConfigMgr.Instance.PushPush.configs.Values)
        {
            if (config.type == (int)_notificationsType)
                list.Add(config);
        }
        return list;
    }
}
