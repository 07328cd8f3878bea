/*
 * Extension methods on PveUi that drive the scripted battle tutorial. EnterBattleTutorial pauses
 * the battle, hides the intelligence and return controls, and adds a PveTutorial component if
 * absent. It also routes tutorial message clicks to OnTutorialMsgClick. Each click is matched by
 * step identifier and may resume the battle, pause the tutorial, show or hide a tutorial picture,
 * or run step-specific setup. ArriveEdge and ShowNextSkill go the other way, pausing the battle
 * and advancing the tutorial.
 */
using UnityEngine;

public static partial class PveUiTutorialEx
{
	public static void ArriveEdge(this PveUi ui, object param)
	{
		// Only applies in instance 10001 while the Instance_2_Intelligent step is present.
		if (TutorialManager.msInst.ContainTutorialStep("Instance_2_Intelligent") && PveManager.msInst.LastDoingInstanceId == 10001)
		{
			int th = ui.TutorialGetWave();
			// Acts only on wave 1: shows the intelligence control, advances and refreshes the
			// tutorial, and pauses the battle.
			if (th == 1)
			{
				ui.mIntBl.gameObject.SetActive(true);
				TutorialManager.msInst.ContinueTutorial();
				UpdateTutorialData(ui);
				Battle.msInst.Pause();
			}
		}
	}
	
	public static void PassOver(this PveUi ui)
	{
		if (TutorialManager.msInst.ContainTutorialStep("Instance_2_Intelligent") && PveManager.msInst.LastDoingInstanceId == 10001)
		{
			// Hides the control that ArriveEdge showed, under the same instance and step
			// condition.
			ui.mIntBl.gameObject.SetActive(false);
		}
	}

	public static void ShowNextSkill(this PveUi ui)
	{
		// The battle is paused before the tutorial advances, so it stays frozen while TutorialUi
		// shows the next item.
		Battle.msInst.Pause();
		TutorialManager.msInst.ContinueTutorial();
		TutorialUi tui = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
		tui.ShowNext();
	}
	
	public static void OnTutorialWillMsgShow(this PveUi ui, TutorialUi tutorial, TutorialStep item)
	{
		
	}

	public static void OnTutorialMsgClick(this PveUi ui, TutorialUi tutorial, TutorialStep item)
	{
		// A null step is ignored, and identifiers not listed below fall through with no effect.
		if (item == null)
			return;
		if (item.Identify == "New_Battle1_Begin")
		{
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
		}
		else if (item.Identify == "New_Battle1_Continue2")
		{
			UiTransmit.msInst.HideTutorialBattlePic();
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
		}
		else if (item.Identify == "New_Battle1_Bird")
		{
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
		}
		else if (item.Identify == "New_Battle1_Wave2_1")
		{
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
			// PveTutorial is the component EnterBattleTutorial adds; if it was never added,
			// GetComponent returns null here.
			ui.gameObject.GetComponent<PveTutorial>().StopCamp();
		}
		else if (item.Identify == "New_Battle1_Skill1")
		{
			UpdateTutorialData(ui);
		}
		else if (item.Identify == "New_Battle2_Begin_2")
		{
			UiTransmit.msInst.HideTutorialBattlePic();
		}
		else if (item.Identify == "New_Battle2_Continue")
		{
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
		}
		else if (item.Identify == "New_Battle2_Pic1")
		{
			UiTransmit.msInst.HideTutorialBattlePic();
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
		}
		else if (item.Identify == "New_Battle2_Wave2_1")
		{
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
			// Besides resuming, this turns all heroes on and hides the map's block object.
			ui.TutorialAllHerosOn();
			Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(false);
		}
		else if (item.Identify == "New_Battle2_Wave2_3")
		{
			// Shows a picture without resuming, so the battle stays paused until a later step
			// resumes it.
			UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/NewBattle_3", null);
		}
		else if (item.Identify == "New_Battle2_Pic2")
		{
			UiTransmit.msInst.HideTutorialBattlePic();
			TutorialManager.msInst.PauseTutorial();
			Battle.msInst.Resume();
		}
		else if (item.Identify == "New_Battle2_Pic3")
		{
			// Unlike most resuming branches, this one does not pause the tutorial.
			UiTransmit.msInst.HideTutorialBattlePic();
			Battle.msInst.Resume();
		}
		else if (item.Identify == "New_Battle3_Begin")
		{
			UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/NewBattle_5", null);
		}
		else if (item.Identify == "New_Battle3_Continue")
		{
			Battle.msInst.Resume();
			UiTransmit.msInst.HideTutorialBattlePic();
		}
		else if (item.Identify == "New_Battle2_Wave3_2")
		{
			Battle.msInst.Resume();
			TutorialManager.msInst.PauseTutorial();
		}
		else if (item.Identify == "New_Battle4_Begin")
		{
			UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/NewBattle_1", null);
		}
		else if (item.Identify == "New_Battle4_Continue")
		{
			Battle.msInst.Resume();
			UiTransmit.msInst.HideTutorialBattlePic();
		}
	}

	public static void EnterBattleTutorial(this PveUi ui)
	{
		// Instance 1 shows no picture; instance 2 passes the UI_bg path with index 100 and false.
		if (PveManager.msInst.LastDoingInstanceId == 1)
		{
			// 暂时取消第一关的大黑边，为了ppt演示
		}
		else if (PveManager.msInst.LastDoingInstanceId == 2)
		{
			UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/UI_bg", null, 100, false);
		}
		Battle.msInst.Pause();
		// Assignment replaces any earlier click handler rather than adding to it.
		UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>().clickDelegate = ui.OnTutorialMsgClick;	// 点引导消息时由战斗继续
		ui.mIntBl.gameObject.SetActive(false);
		ui.mReturn.gameObject.SetActive(false);
		// Added only when missing, so repeated entry never stacks PveTutorial components.
		if (ui.gameObject.GetComponent<PveTutorial>() == null)
		{
			ui.gameObject.AddComponent<PveTutorial>();
		}
	}
}
