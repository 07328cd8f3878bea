/*
 * Drives a new account through its two tutorial battles, the naming screen and the first
 * main-screen guide, checking labels and game state at each step.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	const string Tut = "/UiTransmit(Clone)/Tutorial/";
	const string RoleNew = "/Login/objRoleNew/objContent/";

	/// <summary>
	/// Waits for the tutorial message button, checks its text and dismisses it, then waits for the
	/// victory banner and leaves the result screen, so each call finishes one battle.
	/// </summary>
	static void WinTutorialBattle(string msg)
	{
		Assert.True(Play.Until(() => GameObject.Find(Tut + "msg1Btn") != null));
		Assert.Equal(msg, Play.Label(Tut + "objMsg1/lblMsg1"));
		Play.Tap(Tut + "msg1Btn");
		Assert.Null(GameObject.Find("/TutorialBattlePic(Clone)")); // 第二关的黑边随消息收起
		Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj/pveTutorial") != null));
		Assert.Equal("战斗胜利", Play.Label("/BattleResultUi(Clone)/contentObj/pveTutorial"));
		Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
	}

	[Fact]
	public void NewRoleWinsTheTutorialBattlesNamesItselfAndReachesTheMainScreen()
	{
		using (Play play = new Play())
		{
			play.Login("2");
			WinTutorialBattle("山贼拦路! 点击继续, 消灭他们");
			WinTutorialBattle("又有山贼来袭, 点击继续");
			Assert.True(Play.Until(() => GameObject.Find(RoleNew + "btnConfirm") != null));
			// Before naming, the role already carries a placeholder name, and an empty entry is
			// refused with an alert before a real name is accepted.
			Assert.Equal("_P_2", RoleManager.msInst.RoleInfo.Name);
			Play.Type(RoleNew + "mInputText", "");
			Play.Tap(RoleNew + "btnConfirm");
			Assert.Equal("名字不能为空", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Type(RoleNew + "mInputText", "林远");
			Play.Tap(RoleNew + "btnConfirm");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_Main && GameObject.Find("/Main/profileUi") != null));
			PlayerLoop.RunFrames(20, 0.05f);
			Assert.Equal("林远", Play.Label("/Main/profileUi/titleObj/lblName"));
			Assert.Equal("1", Play.Label("/Main/profileUi/titleObj/lblLevel"));
			// 1级的主界面引导: 手指在活动按钮上, 点中它引导完成, 活动界面打开
			Assert.Equal("新手任务开放了! 点击活动, 领取任务奖励", Play.Label(Tut + "objMsg/msg0"));
			// Forty frames of 0.05 s let 2 s pass before the finger's position is read and
			// compared with the button's box center, in x and y only.
			PlayerLoop.RunFrames(40, 0.05f);
			Vector3 finger = GameObject.Find(Tut + "objFinger").transform.localPosition;
			Vector3 target = Play.At<tk2dUIItem>("/Main/menuUi/objFeature/btnActivity").GetBoxCenter();
			Assert.Equal(new Vector2(target.x, target.y), new Vector2(finger.x, finger.y));
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_Activity));
			Assert.Null(GameObject.Find("/UiTransmit(Clone)/Tutorial"));
			Assert.True(TutorialManager.msInst.isFinished(4));
		}
	}
}
