/// <summary>
/// Empty tutorial cleanup hook, called from ChapterCleanupUi's OnDisable.
/// </summary>
public static class ChapterCleanupUiTutorialEx
{
    public static void ClearTutorialData(this ChapterCleanupUi ui)
    {
    }


}
