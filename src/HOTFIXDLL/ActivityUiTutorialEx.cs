/*
 * Extension methods on ActivityUi that tie the window to the tutorial system: Enter and Exit mark
 * the "activity" Level condition met or unmet and pass NowTutorialStep to the tutorial overlay's
 * ShowItem, and OnUIItemClick maps the current tutorial step to the control the player is expected
 * to press.
 */
using UnityEngine;

public static partial class ActivityUiTutorialEx
{
    private static string tmp = "activityuitutorailex";

    /// <summary>
    /// Has an empty body, so the call from ActivityUi.OnDisable has no effect.
    /// </summary>
    public static void ClearTutorialData(this ActivityUi ui)
    {
    }

    /// <summary>
    /// Called every second by ActivityUi.ScheduleTick, so the condition is re-set and the first
    /// guide may be started on each tick.
    /// </summary>
    public static void Enter(this ActivityUi ui)
    {
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.Level, "activity", true);
        {
            if (TutorialManager.msInst.HaveTutorialGuild("activity"))
            {
                TutorialManager.msInst.StartFirstTutorialGuide(true);
            }

            TutorialUi tutorialui = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tutorialui.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }

    public static void Exit(this ActivityUi ui)
    {
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.Level, "activity", true);
        {
            TutorialUi tutorialui = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tutorialui.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }

    /// <summary>
    /// Several step checks can match in one call; the expected item is toggle button 4 for the
    /// level-gift steps or the first novice mission cell's receive button for the task steps. When
    /// ui is null, cmtitem stays null or keeps an earlier match.
    /// </summary>
    static void OnUIItemClick(this ActivityUi ui, object obj)
    {
        tk2dUIItem item = obj as tk2dUIItem;
        tk2dUIItem cmtitem = null;

        if (TutorialManager.msInst.isCurTutorialStep("LevelGift2_List"))
        {
            if (null != ui)
            {
                cmtitem = ui.bntGroup.ToggleBtns[4].uiItem;
            }

            OnUIItemClickOne(ui, item, cmtitem, "LevelGift2_List");
        }
        
        if (TutorialManager.msInst.isCurTutorialStep("LevelGift_List"))
        {
            if (null != ui)
            {
                cmtitem = ui.bntGroup.ToggleBtns[4].uiItem;
            }

            OnUIItemClickOne(ui, item, cmtitem, "LevelGift_List");
        }

        if (TutorialManager.msInst.isCurTutorialStep("Task_Recv"))
        {
            if (null != ui)
            {
                cmtitem = (ui.panels[0].GetComponent<NoviceMissionUI>().pageItemContainer.Items[0] as NoviceMissionCellUI).recvBtn;
            }

            OnUIItemClickOne(ui, item, cmtitem, "Task_Recv");
        }

        if (TutorialManager.msInst.isCurTutorialStep("Task2_Recv"))
        {
            if (null != ui)
            {
                cmtitem = (ui.panels[0].GetComponent<NoviceMissionUI>().pageItemContainer.Items[0] as NoviceMissionCellUI).recvBtn;
            }

            OnUIItemClickOne(ui, item, cmtitem, "Task2_Recv");
        }
    }
}
