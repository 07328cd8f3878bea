public static partial class LevelGiftUiTutorialEx
{
	/// <summary>
	/// Shows any triggered tutorial step.
	/// </summary>
	public static void UpdateTutorialData(this LevelGiftUi ui)
	{
		TutorialHook.ShowNow();
	}

	/// <summary>
	/// Advances only when the click hit target; otherwise the step ends.
	/// </summary>
	static void OnUIItemClickOne(LevelGiftUi ui, tk2dUIItem clicked, tk2dUIItem target, string keyStep)
	{
		TutorialHook.ClickOne(clicked, target, keyStep);
	}
}
