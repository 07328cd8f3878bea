public static partial class EnchantListUITutorialEx
{
	public static void UpdateTutorialData(this EnchantListUI ui)
	{
		TutorialHook.ShowNow();
	}

	static void OnUIItemClick(this EnchantListUI ui, tk2dUIItem clicked, tk2dUIItem target, string keyStep)
	{
		// The UI instance is not used; the clicked item, the expected target and the step key go
		// to TutorialHook unchanged.
		TutorialHook.ClickOne(clicked, target, keyStep);
	}
}
