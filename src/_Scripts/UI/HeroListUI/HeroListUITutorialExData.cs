public static partial class HeroListUITutorialEx {

    public static void ClearTutorialData(this HeroListUI ui) {
    }

    public static void UpdateTutorialData(this HeroListUI ui) {
        TutorialHook.ShowNow();
    }

    //碎片足够合成卡牌时触发合成引导, 否则清除
    public static void SetCardCompose(this HeroListUI ui, bool canCompose) {
        // Not composable: the tutorial data is cleared and the fragment condition is left
        // untouched.
        if (!canCompose) {
            ui.ClearCardCompose();
            return;
        }
        // Marks the fragment condition for "hero", then starts the first guide only if a "hero"
        // guide exists.
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.EnoughFragment, "hero", false);
        if (TutorialManager.msInst.HaveTutorialGuild("hero")) {
            TutorialManager.msInst.StartFirstTutorialGuide(true);
        }
        // Runs on every composable call, showing any triggered step.
        ui.UpdateTutorialData();
    }
}
