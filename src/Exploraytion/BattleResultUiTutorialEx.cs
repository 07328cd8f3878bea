/// <summary>
/// Tutorial hooks for BattleResultUi: an empty cleanup run on disable, and a return click that
/// advances the continue step.
/// </summary>
public static class BattleResultUiTutorialEx
{
    public static void ClearTutorialData(this BattleResultUi pveBlanceUi)
    {
    }

    //第二关胜利后点了返回: 推进"继续"这一步
    public static void Instance2WinClick(this BattleResultUi ui, tk2dUIItem btn)
    {
        TutorialHook.ClickOne(btn, btn, "Instance_2_Win_Continue");
    }


}
