/*
 * Extension methods that tie ThiefUi to the "Thief_Attack" tutorial step. When a tutorial is
 * triggered and contains that step, UpdateTutorialData resumes a paused tutorial, tags the battle
 * button of the first grid cell and passes its box to TutorialManager, then shows the current
 * step. ConditionBtnClickRes moves the tutorial forward only while that step is active.
 */
using UnityEngine;

public static class ThiefUiTutorialEx 
{
	public static void ClearTutorialData(this ThiefUi ui)
	{

	}
	public static void UpdateTutorialData(this ThiefUi ui)
	{
		if (TutorialManager.msInst.HaveTriggeredTutorial ()
			&& TutorialManager.msInst.ContainTutorialStep ("Thief_Attack")) {

			if(TutorialManager.msInst.IsPause) TutorialManager.msInst.ContinueTutorial();

			var itemObj = (ui.itemContainer as GridViewItemContainer).gridView.GridCellAtPosition (0, 0) as ThiefItemUi;
			// If the cell at (0, 0) is not a ThiefItemUi, the method returns before the ShowItem
			// call at the end.
			if(itemObj == null){
				return;
			}

			tk2dUIItem item = itemObj.battleBtn;
			item.identify = "Thief_Attack";

			Vector3 vPos = Vector3.zero;
			vPos.x = item.GetBoxCenter().x;
			vPos.y = item.GetBoxCenter().y;
			// The button's box center is used for x and y, with a fixed z of -2.
			vPos.z = -2.0f;

			Vector3 vSize = new Vector3(item.GetBoxWidth(),item.GetBoxHeight(),0.0f);

			// The same vector is passed both as the position and as the last argument.
			TutorialManager.msInst.UpdateTutorialData("Thief_Attack",vPos,vSize,vPos);

		}

		// Runs whether or not the step matched, as long as the method did not return early above.
		TutorialUi tutorial = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
		tutorial.ShowItem(TutorialManager.msInst.NowTutorialStep);
	}
		
	public static void ConditionBtnClickRes(this ThiefUi ui, object param)
    {
		if(TutorialManager.msInst.isCurTutorialStep("Thief_Attack")){
			TutorialUi tutorial = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
			tutorial.ShowNext();
		}
    }
}
