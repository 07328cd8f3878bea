/*
 * Plays the chapter instances, the hero trial, sweeps, chapter and instance boxes, bought tries
 * and exploring. Each test runs in its own Play session, and some use particular accounts whose
 * data sets up the case. ToFirstInstance logs in, opens the chapter screen and taps the first
 * instance to open its detail. ToBattle taps that instance again, checks the detail's name,
 * begins, confirms and sends the team, then waits for the GS_PVE state. Refusals are read right
 * after their tap, while server answers are waited for with Play.Until.
 */
using UnityEngine;
using Xunit;

public class PveTests
{
	const string Chapter = "/ChapterUi(Clone)";
	/// <summary>
	/// Appended to a container path, this reaches a cell clone by name. GameObject.Find returns the
	/// first active match, so other cells are reached by child index instead.
	/// </summary>
	const string Cell = "/gridView/content/cellTempObj(Clone)";

	// 账号登录, 进章节, 点开第一关的详情
	static void ToFirstInstance(Play play, string account)
	{
		play.ToMain(account);
		Play.Tap("/Main/sclContent/content/btnPve");
		Assert.True(Play.Until(() => GameObject.Find(Chapter) != null));
		// Opens the first instance's detail, which the tests then read or act on.
		Play.Tap(Chapter + "/curChapterItemUi/instanceContainer" + Cell + "/bgBtn");
	}

	// 第一关的详情 → 开始 → 出战 (队伍 1000001, 1000002) → 战斗
	static void ToBattle()
	{
		// Taps the first cell itself, so it works on a fresh chapter screen and also when a battle
		// has just returned to the screen.
		Play.Tap(Chapter + "/curChapterItemUi/instanceContainer" + Cell + "/bgBtn");
		Assert.Equal("林间小道", Play.Label(Chapter + "/instanceDetailUi/nameObj"));
		Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/beginObj");
		Play.Tap("/TeamMainUI(Clone)/passCondition/confirmBtn");
		// Unlike Play.SetTeam, no hero cell is tapped before setBtn, so the team the screen
		// already holds is the one sent.
		Play.Tap("/TeamMainUI(Clone)/bagTeam/teamHero/setBtn");
		// Waits for the state change, which shows the fight's start answer arrived.
		Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVE));
	}

	[Fact]
	public void ChapterInstanceBattleWonThenGivenUpAndBackToTheMainScreen()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnPve");
			Assert.True(Play.Until(() => GameObject.Find(Chapter) != null));
			Assert.Equal("第一章 迷雾森林", Play.Label(Chapter + "/curChapterItemUi/chapterNameObj"));
			// 第二关要先通关第一关
			Assert.True(Play.Cells(Chapter + "/curChapterItemUi/instanceContainer/gridView/content")[1].transform.Find("bgBtn").GetComponent<tk2dUIItem>().SimulateClick());
			// The locked second instance is refused in the tap's own frame, with no request.
			Assert.Equal("请先通关前置关卡", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			ToBattle();
			// the heroes fight the two monsters on the player loop; pve.finIns answers the win with 3 stars and the rewards
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj/pve") != null));
			// The result effect's animation and the reward's 150 are read from the win screen that
			// pve.finIns brings up.
			Assert.Equal("3kexing", Play.At<SkeletonAnimation>("/BattleResultUi(Clone)/effObj/zhandoushengli/zhandoushengli(Clone)").AnimationName);
			Assert.Equal("冒险胜利", Play.Label("/BattleResultUi(Clone)/contentObj/pve"));
			Assert.Equal("150", Play.Label("/BattleResultUi(Clone)/contentObj/rewardItemContainer" + Cell + "/numLabel"));
			Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
			// Back from the result, the game returns to the chapter screen's GS_ISel state, not to
			// the main screen.
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_ISel && GameObject.Find(Chapter) != null));
			// won once, the battle offers its pause: give up, a loss opens the reinforcement screen
			ToBattle();
			Assert.True(Play.Until(() => GameObject.Find("/Battle/PveUi/Parent/Return") != null));
			Assert.NotNull(GameObject.Find("/Battle/PveUi/Parent/EsOps/Unit1/Item")); // the heroes' skill buttons
			Play.Tap("/Battle/PveUi/Parent/Return");
			Play.Tap("/Battle/PveUi/Parent/Pause/GiveupBtn");
			Assert.True(Play.Until(() => GameObject.Find("/Strengthen(Clone)/retnBtn") != null));
			// A give-up loss brings up the reinforcement screen and no result content.
			Assert.Null(GameObject.Find("/BattleResultUi(Clone)/contentObj"));
			Play.Tap("/Strengthen(Clone)/retnBtn");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_ISel && GameObject.Find(Chapter) != null));
			Play.Tap(Chapter + "/closeBtn");
			// closeBtn returns to GS_Main within the tap's frame, so no wait is needed before the
			// chapter is checked gone.
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
			Assert.Null(GameObject.Find(Chapter));
			Assert.NotNull(GameObject.Find("/Main/sclContent/content/btnPve"));
			// lost again: the reinforcement screen's hero button opens the hero list, closing it returns to the main screen
			Play.Tap("/Main/sclContent/content/btnPve");
			Assert.True(Play.Until(() => GameObject.Find(Chapter) != null));
			ToBattle();
			Assert.True(Play.Until(() => GameObject.Find("/Battle/PveUi/Parent/Return") != null));
			Play.Tap("/Battle/PveUi/Parent/Return");
			Play.Tap("/Battle/PveUi/Parent/Pause/GiveupBtn");
			Assert.True(Play.Until(() => GameObject.Find("/Strengthen(Clone)/heroBtn") != null));
			Play.Tap("/Strengthen(Clone)/heroBtn");
			// The hero list opens under the main screen's parent, and its closeItem returns the
			// state to GS_Main.
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/parentObject/HeroUi(Clone)/closeItem") != null));
			Play.Tap("/UiTransmit(Clone)/parentObject/HeroUi(Clone)/closeItem");
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
		}
	}

	/// <summary>
	/// Reaches a cell by transform child index, so child order decides which trial is tapped. One
	/// frame runs after the click so the alert or screen it opens is in place.
	/// </summary>
	static void TapCell(Transform cells, int i)
	{
		Assert.True(cells.GetChild(i).Find("bgBtn").GetComponent<tk2dUIItem>().SimulateClick());
		PlayerLoop.RunFrame(0.05f);
	}

	[Fact]
	public void HeroTrialRefusesALockedOrSpentTrialThenFightsOneToItsResult()
	{
		const string Trial = "/UiTransmit(Clone)/parentObject/SpecialinsUI(Clone)";
		const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnHeroTrial");
			Assert.True(Play.Until(() => GameObject.Find(Trial + "/itemContainer" + Cell) != null));
			Transform cells = GameObject.Find(Trial + "/itemContainer/gridView/content").transform;
			// The first trial shows 2 tries left; after the fight it reads 1.
			Assert.Equal("2", Play.Label(Trial + "/itemContainer" + Cell + "/numberLabel"));
			// Child 1 is refused for level and child 2 for spent tries, and both alerts are read
			// without waiting.
			TapCell(cells, 1);
			Assert.Equal("等级达到10级开启", Play.Label(Alert));
			TapCell(cells, 2);
			Assert.Equal("今日次数已用完", Play.Label(Alert));
			// the team screen closes without a fight, then the trial is chosen again
			TapCell(cells, 0);
			Play.Tap("/TeamMainUI(Clone)/closeBtn");
			Assert.Null(GameObject.Find("/TeamMainUI(Clone)"));
			// Closing the team screen without a fight keeps the hero trial state, so the same cell
			// can be tapped again.
			Assert.Equal(enumGameState.GS_HeroTrial, State.msInst.GetGameState());
			TapCell(cells, 0);
			Play.Tap("/TeamMainUI(Clone)/passCondition/confirmBtn");
			// Here a hero cell is tapped before setBtn, as in Play.SetTeam.
			Play.Tap("/TeamMainUI(Clone)/bagTeam/gridViewItemContainer" + Cell);
			Play.Tap("/TeamMainUI(Clone)/bagTeam/teamHero/setBtn");
			// pve.startSpecialIns → the battle → pve.finSpecialIns → the result
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj") != null));
			Assert.Equal("100", Play.Label("/BattleResultUi(Clone)/contentObj/rewardItemContainer" + Cell + "/numLabel"));
			Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_HeroTrial && GameObject.Find(Trial + "/itemContainer" + Cell) != null));
			// Five more frames run after the list is back before its count is read.
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("1", Play.Label(Trial + "/itemContainer" + Cell + "/numberLabel"));
			Play.Tap(Trial + "/closeBtn");
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
		}
	}
	[Fact]
	public void CleanupRefusedUnderThreeStarsThenSweepsAndTheChapterBoxOpensOnce()
	{
		const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";
		const string Box = Chapter + "/curChapterItemUi/rewardUi/itemContainer" + Cell;
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnPve");
			Assert.True(Play.Until(() => GameObject.Find(Chapter) != null));
			// not won yet: no stars, no sweep
			Play.Tap(Chapter + "/curChapterItemUi/instanceContainer" + Cell + "/bgBtn");
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/cleanup1Obj");
			// Before a win, the sweep button only shows the three-stars-first alert, within the
			// tap's frame.
			Assert.Equal("三星通关后才能扫荡", Play.Label(Alert));
			ToBattle();
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj/pve") != null));
			Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_ISel && GameObject.Find(Chapter) != null));
			// the detail left open reads the won instance: a try spent, three stars; pve.quickFin, one sweep with its exp, gold and drop; a sweep token spent
			Assert.Equal("4/5", Play.Label(Chapter + "/instanceDetailUi/battleObj"));
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/cleanup1Obj");
			// The first sweep row's gold label appearing marks the pve.quickFin answer.
			Assert.True(Play.Until(() => GameObject.Find("/CleanUpUi(Clone)/itemContainer" + Cell + "/mGold") != null));
			Assert.Equal("第1次", Play.Label("/CleanUpUi(Clone)/itemContainer" + Cell + "/exploreIndexObj"));
			Assert.Equal("150", Play.Label("/CleanUpUi(Clone)/itemContainer" + Cell + "/mGold"));
			Assert.Equal(4, BagManager.msInst.GetSpcialItemById(EItemSpecialId.TreasureToken).num);
			Play.Tap("/CleanUpUi(Clone)/closeBtn");
			// the chapter's 3-star box: pve.openChapBox once, then only its preview
			Transform boxes = GameObject.Find(Chapter + "/curChapterItemUi/rewardUi/itemContainer/gridView/content").transform;
			Play.Tap(Box + "/backBtn");
			// state2 turning active on the first box marks the openChapBox answer, which also
			// shows the gold alert.
			Assert.True(Play.Until(() => boxes.GetChild(0).Find("state2").gameObject.activeSelf));
			Assert.Equal("获得 金币x1000", Play.Label(Alert));
			Assert.Null(GameObject.Find(Chapter + "/rewardPreview"));
			// A second press on the opened box only brings up rewardPreview, which the first press
			// did not open.
			Assert.True(boxes.GetChild(0).Find("backBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.NotNull(GameObject.Find(Chapter + "/rewardPreview"));
		}
	}
	// 账号 5 (体力 0): 开始 → 体力不足, 买或用药
	[Fact]
	public void TooLittleVitalityAsksToBuyBeforeTheTeam()
	{
		using (Play play = new Play())
		{
			ToFirstInstance(play, "5");
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/beginObj");
			Assert.Equal("体力不足", Play.Label("/UiTransmit(Clone)/Alert/lessUseOrBuyUi/mDesc"));
			// With no vitality, begin stops at the buy-or-use panel and no team screen opens.
			Assert.Null(GameObject.Find("/TeamMainUI(Clone)"));
		}
	}

	// 章节里亮着的副本宝箱 (格子按刷新重排, 取显示着 boxBtn 的那格)
	static Transform BoxBtn()
	{
		// Returns the first shown cell whose boxBtn is active. It returns null when none is, and
		// the callers' Find on null then throws.
		foreach (Transform c in GameObject.Find(Chapter + "/curChapterItemUi/instanceContainer/gridView/content").transform)
			if (c.gameObject.activeSelf && c.Find("boxBtn").gameObject.activeSelf) return c.Find("boxBtn");
		return null;
	}

	// 账号 10: 10001-10003 三星, 10001 今日次数用完; 10001 花元宝重置次数, 副本宝箱 10004 开一次
	[Fact]
	public void SpentTriesAreBoughtAndTheInstanceBoxOpensOnce()
	{
		using (Play play = new Play())
		{
			ToFirstInstance(play, "10");
			// This account's first instance has 0 of 5 tries, so begin offers the paid reset
			// instead of the team screen.
			Assert.Equal("0/5", Play.Label(Chapter + "/instanceDetailUi/battleObj"));
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/beginObj");
			Assert.Equal("今日次数已用完, 是否花费20元宝重置次数?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			// item1 accepts the reset; the tries go to 5/5 and the ingots to 280 after the 20
			// spent.
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Assert.True(Play.Until(() => Play.Label(Chapter + "/instanceDetailUi/battleObj") == "5/5"));
			Assert.True(ArenaTests.Shown("购买成功"));
			Assert.True(Play.Until(() => BagManager.msInst.GetSpcialItemById(EItemSpecialId.Ingot).num == 280));

			// 宝箱 10004 (10003 已胜): pve.openInsBox, 扣 6 体力; 开过后再点不再请求
			int vitality = RoleManager.msInst.RoleInfo.vitality;
			Assert.True(BoxBtn().Find("boxCanOpenObj").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => ArenaTests.Shown("消耗体力6, 获得 元宝x20,森林药草x1")));
			Assert.True(Play.Until(() => BoxBtn().Find("boxOpenedObj").gameObject.activeSelf));
			Assert.False(BoxBtn().Find("boxCanOpenObj").gameObject.activeSelf);
			Assert.Equal(vitality - 6, RoleManager.msInst.RoleInfo.vitality);
			// The opened box sends nothing when pressed: the request queue stays empty and
			// vitality is unchanged.
			Assert.True(BoxBtn().Find("boxOpenedObj").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.Equal(0, Network.msInst.ReqQueue.RequestingMsgs.Count);
			Assert.Equal(vitality - 6, RoleManager.msInst.RoleInfo.vitality);
		}
	}

	// 账号 10: 第一关 10001 的探索 (Chapter_search): PVE.search 扣 3 体力, 次数 3/3 → 2/3
	[Fact]
	public void ExploreOfTheFirstInstanceSpendsVitalityAndATry()
	{
		const string Explore = Chapter + "/exploreUi";
		using (Play play = new Play())
		{
			ToFirstInstance(play, "10");
			// 先开关一次探索再关掉章节 (ChapterUi 销毁), 重进: 旧的探索界面不再收探索令的事件
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/exploreObj");
			Play.Tap(Explore + "/closeBtn");
			Play.Tap(Chapter + "/closeBtn");
			// Waiting for the chapter to be gone makes sure it is destroyed before it is opened
			// again.
			Assert.True(Play.Until(() => GameObject.Find(Chapter) == null));
			Play.Tap("/Main/sclContent/content/btnPve");
			Assert.True(Play.Until(() => GameObject.Find(Chapter) != null));
			Play.Tap(Chapter + "/curChapterItemUi/instanceContainer" + Cell + "/bgBtn");
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/exploreObj");
			Assert.Equal("探索 林间小道", Play.Label(Explore + "/nameObj"));
			// The explore screen shows a cost of 3 and 3 of 3 tries; exploring once leaves 2/3 and
			// 3 less vitality.
			Assert.Equal("3", Play.Label(Explore + "/powerObj"));
			Assert.Equal("3/3", Play.Label(Explore + "/leftTimeObj"));
			Assert.Equal("森林药草", Play.Label(Explore + "/itemContainer" + Cell + "/nameLabel"));
			int vitality = RoleManager.msInst.RoleInfo.vitality;
			Play.Tap(Explore + "/exploreBtn");
			Assert.True(Play.Until(() => Play.Label(Explore + "/leftTimeObj") == "2/3"));
			Assert.Equal(vitality - 3, RoleManager.msInst.RoleInfo.vitality);
			// The next explore is tapped only after rightObj has settled at x 400.
			Assert.True(Play.Until(() => GameObject.Find(Explore + "/rightObj").transform.localPosition.x == 400));

			// 次数用完: 没有探索令时先买一个 (storage.buy), 再用掉它 (PVE.addsearchtimes) 加一次
			Play.Tap(Explore + "/exploreBtn");
			Assert.True(Play.Until(() => Play.Label(Explore + "/leftTimeObj") == "1/3"));
			Play.Tap(Explore + "/exploreBtn");
			Assert.True(Play.Until(() => Play.Label(Explore + "/leftTimeObj") == "0/3"));
			// At 0 of 3 with no explore token, the tap asks to buy one. item1 accepts, and the buy
			// and its use together bring the count back to 1/3.
			Play.Tap(Explore + "/exploreBtn");
			Assert.StartsWith("是否购买1个探索令", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Assert.True(Play.Until(() => Play.Label(Explore + "/leftTimeObj") == "1/3"));
			// The account is left with 280 ingots after the buy.
			Assert.Equal(280, BagManager.msInst.GetSpcialItemById(EItemSpecialId.Ingot).num);
		}
	}
}
