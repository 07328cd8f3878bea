public static partial class ActivityUiTutorialEx
{
    /// <summary>
    /// Shows the current tutorial; the activity UI itself is not read.
    /// </summary>
    public static void UpdateTutorialData(this ActivityUi ui)
    {
        TutorialHook.ShowNow();
    }

    static void OnUIItemClickOne(ActivityUi ui, tk2dUIItem clicked, tk2dUIItem target, string keyStep)
    {
        TutorialHook.ClickOne(clicked, target, keyStep);
    }
}
