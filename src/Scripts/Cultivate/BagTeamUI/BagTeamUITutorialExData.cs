public static partial class BagTeamUITutorialEx
{
    /// <summary>
    /// Shows any triggered tutorial step through TutorialHook.ShowNow.
    /// </summary>
    public static void UpdateTutorialData(this BagTeamUI ui)
    {
        TutorialHook.ShowNow();
    }
}
