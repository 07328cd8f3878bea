
/// <summary>
/// BagUi extension methods for tutorial data; the update hook checks TutorialManager for a
/// triggered tutorial.
/// </summary>
public static class BagUiTutorialEx
{
	public static void ClearTutorialData(this BagUi bagUi)
	{
		
	}
	
	public static void UpdateTutorialData(this BagUi bagUi)
	{
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
        }
		
	}
}
