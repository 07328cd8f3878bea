public static partial class ExchangeUiTutorialEx
{
    /// <summary>
    /// Shows the triggered tutorial step, if any, through TutorialHook.
    /// </summary>
    public static void UpdateTutorialData(this ExchangeUi ui)
    {
        TutorialHook.ShowNow();
    }
}
