public static partial class PveUiTutorialEx
{
	public static void ClearTutorialData(this PveUi ui)
	{
	}

	/// <summary>
	/// Shows the triggered tutorial step, if any, via TutorialHook.
	/// </summary>
	public static void UpdateTutorialData(this PveUi ui)
	{
		TutorialHook.ShowNow();
	}
}
