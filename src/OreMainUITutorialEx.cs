/*
 * Tutorial hooks for OreMainUI: ClearTutorialData does nothing, and ExitOre sets the "ore"
 * LevelAndUi condition, then refreshes tutorial data.
 */
using UnityEngine;

public static partial class OreMainUITutorialEx
{
    public static void ClearTutorialData(this OreMainUI ui)
    {
    }

    public static void ExitOre(this OreMainUI ui)
    {
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.LevelAndUi, "ore", false);
        UpdateTutorialData(ui);

    }
}
