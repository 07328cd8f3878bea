public partial class MainLevelupUi
{
	//升级动画播完, 内容显示出来后检查升级引导
	void UpdateTutorial()
	{
		this.Enter();
	}
}

public static partial class MainLevelupUiTutorialEx
{
	public static void UpdateTutorialData(this MainLevelupUi ui)
	{
		// Extension form: the panel argument is not used; only the hook is shown.
		TutorialHook.ShowNow();
	}
}
