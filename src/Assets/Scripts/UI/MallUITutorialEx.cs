/// <summary>
/// Tutorial hooks for MallUi: clearing does nothing, and updating shows the current tutorial.
/// </summary>
public static class MallUITutorialEx
{
    public static void ClearTutorialData(this MallUi ui)
    {
    }

    public static void UpdateTutorialData(this MallUi ui)
    {
        TutorialHook.ShowNow();
    }
}
