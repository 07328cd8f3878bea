/*
 * Extension methods that attach tutorial handling to MissionUi; only Exit does anything, calling
 * SetNotMeetCondition for the daily-task condition with key "activity".
 */
using UnityEngine;

public static class MissionUiTutorialEx
{//每日任务
    public static void ClearTutorialData(this MissionUi ui)
    {
    }

    public static void Enter(this MissionUi ui)
    {
    }
    public static void Exit(this MissionUi ui)
    {
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.DailyTask, "activity", false);
        UpdateTutorialData(ui);
    }
    public static void UpdateTutorialData(this MissionUi ui)
    {
    }
}
