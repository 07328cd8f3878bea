/*
 * Tutorial extensions for TutorialBattleCondition: ClearTutorialData does nothing, and
 * UpdateTutorialData has TutorialUi display the manager's current step.
 */
using UnityEngine;

public static class TutorialBattleConditionTutorialEx
{
	public static void ClearTutorialData(this TutorialBattleCondition ui)
	{
	
	}

	public static void UpdateTutorialData(this TutorialBattleCondition ui)
	{
		if (TutorialManager.msInst.HaveTriggeredTutorial())
		{
		}
		TutorialUi tui = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
		tui.ShowItem(TutorialManager.msInst.NowTutorialStep);
	}
}
