public static partial class ChapterUiTutorialEx
{
    public static void UpdateTutorialData(this ChapterUi ui)
    {
        TutorialHook.ShowNow();
    }

    //进入冒险(或开完关卡/章节宝箱)时检查冒险引导
    public static void Enter(this ChapterUi ui, bool immediately)
    {
        // ChapterPass is set before HaveTutorialGuild is asked, and the display refresh below runs
        // whether or not a guide starts.
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.ChapterPass, "chapter", true);
        if (TutorialManager.msInst.HaveTutorialGuild("chapter"))
        {
            TutorialManager.msInst.StartFirstTutorialGuide(immediately);
        }
        ui.UpdateTutorialData();
    }

    /// <summary>
    /// Opening an instance box reruns the entry check without the immediate flag; param is not
    /// read.
    /// </summary>
    public static void OpenInstanceBox(this ChapterUi ui, object param)
    {
        ui.Enter(false);
    }
}
