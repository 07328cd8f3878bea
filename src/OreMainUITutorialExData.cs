public static partial class OreMainUITutorialEx
{
    public static void EnterOre(this OreMainUI ui)
    {
        // LevelAndUi is marked met for ore with the third argument false. A guide then starts
        // immediately if one exists, and the display refresh runs either way.
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.LevelAndUi, "ore", false);
        if (TutorialManager.msInst.HaveTutorialGuild("ore"))
        {
            TutorialManager.msInst.StartFirstTutorialGuide(true);
        }
        UpdateTutorialData(ui);
    }

    public static void UpdateTutorialData(this OreMainUI ui)
    {
        TutorialHook.ShowNow();
    }
}
