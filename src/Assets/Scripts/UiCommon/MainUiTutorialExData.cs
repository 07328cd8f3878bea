public static partial class MainUiTutorialEx
{
    public static void ClearTutorialData(this MainUi ui)
    {
        Events.msInst.RemoveEventListener(tmp);
    }

    public static void UpdateTutorialData(this MainUi ui)
    {
        TutorialHook.ShowNow();
    }

    static void OnUIItemClickOne(MainUi ui, tk2dUIItem clicked, tk2dUIItem target, string keyStep)
    {
        TutorialHook.ClickOne(clicked, target, keyStep);
    }
}
