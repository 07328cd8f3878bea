/*
 * Extension methods that connect InstanceJumpUI to the tutorial. When a tutorial is running,
 * UpdateTutorialData finds the screen boxes of the begin button and the single-cleanup button for
 * their tutorial steps and sends them to TutorialManager. The click hooks move the tutorial UI to
 * its next item. UpdateTutorialData reads ui.beginObj and ui.cleanup1Obj, so both must be assigned
 * and carry a tk2dUIItem. InstanceJumpUI calls the click hooks only after the click has sent its
 * request.
 */
using UnityEngine;

public static class InstanceJumpUITutorialEx
{
	public static void ClearTutorialData(this InstanceJumpUI ui)
	{
		
	}
	
    public static void UpdateTutorialData(this InstanceJumpUI ui)
	{
		if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
			if (TutorialManager.msInst.ContainTutorialStep("Equip3_Battle"))
            {
                // A paused tutorial is resumed before the battle step's highlight data is sent.
                if (TutorialManager.msInst.IsPause)
                {
                    TutorialManager.msInst.ContinueTutorial();
                }
                tk2dUIItem beginObj = ui.beginObj.GetComponent<tk2dUIItem>();
                // The button is tagged with the step name before its box is reported.
                beginObj.identify = "Equip3_Battle";
                Vector3 tempPosition = Vector3.zero;
                tempPosition.x = beginObj.GetBoxCenter().x;
                tempPosition.y = beginObj.GetBoxCenter().y;
                // Only x and y come from the box centre; z is fixed at -2, and the same vector is
                // passed as both position arguments.
                tempPosition.z = -2f;
                Vector3 tempSize = new Vector3(beginObj.GetBoxWidth(), beginObj.GetBoxHeight(), 0.0f);
                TutorialManager.msInst.UpdateTutorialData("Equip3_Battle", tempPosition, tempSize, tempPosition);
            }
            if (TutorialManager.msInst.ContainTutorialStep("Equip3_Cleanup"))
            {
                tk2dUIItem temp = ui.cleanup1Obj.GetComponent<tk2dUIItem>();
                temp.identify = "Equip3_Cleanup";
                Vector3 tempPosition = Vector3.zero;
                tempPosition.x = temp.GetBoxCenter().x;
                tempPosition.y = temp.GetBoxCenter().y ;
                tempPosition.z = -2f;
                Vector3 tempSize = new Vector3(temp.GetBoxWidth(), temp.GetBoxHeight(), 0.0f);
                TutorialManager.msInst.UpdateTutorialData("Equip3_Cleanup", tempPosition, tempSize, tempPosition);
            }
        }
        // This runs whether or not a tutorial was triggered, so the tutorial UI always shows the
        // current step.
        TutorialUi tutorialUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
        tutorialUi.ShowItem(TutorialManager.msInst.NowTutorialStep);
    }

	public static void OnItemClick(this InstanceJumpUI ui)
	{
		// The tutorial UI advances only while the battle step is in the tutorial; otherwise a
		// begin click leaves it alone.
		if (TutorialManager.msInst.ContainTutorialStep("Equip3_Battle"))
		{
			TutorialUi tutorialUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
			tutorialUi.ShowNext();
		}
	}
	
	public static void OnCleanup1Click(this InstanceJumpUI ui)
	{
		if (TutorialManager.msInst.ContainTutorialStep("Equip3_Cleanup"))
		{
			TutorialUi tutorialUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
			tutorialUi.ShowNext();
		}
	}
}
