public static partial class HeroListUITutorialEx {

    private static int curHeroLevelIndex = 0;

    /// <summary>
    /// 清除卡牌合成事件
    /// </summary>
    public static void ClearCardCompose(this HeroListUI ui) {
        // Turns off the EnoughFragment condition for the hero tutorial, restarts the first hero
        // guide when one exists, and refreshes the screen's tutorial data.
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.EnoughFragment, "hero", false);

        if (TutorialManager.msInst.HaveTutorialGuild("hero")) {
            TutorialManager.msInst.StartFirstTutorialGuide(true);
            ui.UpdateTutorialData();
        }
        ui.UpdateTutorialData();
    }
}
