/*
 * Drives the arena, treasure market, dobk, thief and credits screens by tapping scene objects
 * found by absolute hierarchy paths, then polls with Play.Until until the expected cells, labels
 * or game state appear. Each test opens its own Play in a using block, so whatever session it sets
 * up is disposed when the test ends. Cells, Named and Shown read the grid and label state the
 * assertions check. FoundBy and Battle hold the thief-list lookup and the team-up steps shared by
 * the two thief tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Arena, treasure market, dobk and thief from the main screen, through the stand-in
public class ArenaTests
{
	/// <summary>
	/// Every arena path is built by string concatenation from this root, so renaming any node along
	/// it breaks all the paths beneath.
	/// </summary>
	const string Sel = "/UiTransmit(Clone)/parentObject/PvpSelUi(Clone)";
	const string Arena = Sel + "/arenaUi/arenaObj";

	/// <summary>
	/// Counts only active children of the grid's content node, so a count of 4 means four visible
	/// cells whatever pooled cells sit inactive; when the grid is absent, GameObject.Find returns
	/// null and reading .transform throws rather than giving zero.
	/// </summary>
	static int Cells(string grid)
	{
		Transform content = GameObject.Find(grid + "/gridView/content").transform;
		int n = 0;
		// childCount includes inactive children, which is why each one is checked with activeSelf
		// before counting.
		for (int i = 0; i < content.childCount; i++)
			if (content.GetChild(i).gameObject.activeSelf) n++;
		return n;
	}

	// 网格里名字 (label 子物体) 为 name 的格子
	static Transform Named(string grid, string name, string label = "nameObj")
	{
		// Returns the first active cell whose label child's text equals name exactly, or null when
		// none does; a cell without that label child throws, and callers dereference the result
		// without a null check.
		Transform content = GameObject.Find(grid + "/gridView/content").transform;
		for (int i = 0; i < content.childCount; i++)
			if (content.GetChild(i).gameObject.activeSelf && content.GetChild(i).Find(label).GetComponent<tk2dUILabel>().text == name) return content.GetChild(i);
		return null;
	}

	/// <summary>
	/// Substring match over every active label in the scene, so a message counts as shown even when
	/// it is only part of a longer label.
	/// </summary>
	public static bool Shown(string text)
	{
		foreach (tk2dUILabel l in Object.FindObjectsOfType(typeof(tk2dUILabel)))
			if (l.gameObject.activeInHierarchy && l.text.Contains(text)) return true;
		return false;
	}

	[Fact]
	public void ArenaShowsRivalsTopTenLuckHistoryShopAndFightsARival()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/menuBtnArena");
			// The selection screen loads after the menu tap, so its arena button is polled for
			// before being tapped.
			Assert.True(Play.Until(() => GameObject.Find(Sel + "/contentObj/arenaBtn") != null));
			Play.Tap(Sel + "/contentObj/arenaBtn");
			// Waits for exactly four visible rival cells before reading any of them.
			Assert.True(Play.Until(() => Cells(Arena + "/randomUi/itemContainer") == 4));
			Assert.Equal("200", Play.At<tk2dTextMesh>(Arena + "/randomUi/rankObj").text);
			Assert.Equal("寒星", Play.Label(Arena + "/randomUi/itemContainer/gridView/content/cellTempObj(Clone)/nameObj"));
			Assert.Equal("20", Play.Label(Arena + "/randomUi/itemContainer/gridView/content/cellTempObj(Clone)/rewardList/item0/numLabel"));

			Play.Tap(Arena + "/randomUi/rankBtn");
			Assert.True(Play.Until(() => Cells(Arena + "/rankUi/itemContainer") == 3));
			Assert.Equal("霸王", Play.Label(Arena + "/rankUi/itemContainer/gridView/content/cellTempObj(Clone)/nameObj"));
			Assert.Equal("5000", Play.Label(Arena + "/rankUi/itemContainer/gridView/content/cellTempObj(Clone)/rewardItemContianer/item1/numLabel"));

			Play.Tap(Arena + "/randomUi/luckBtn");
			// The luck tab fills two separate grids, and both must reach their counts before the
			// rewards are read.
			Assert.True(Play.Until(() => Cells(Arena + "/luckUi/itemContainer") == 3 && Cells(Arena + "/luckUi/lastItemContainer") == 2));
			Assert.Equal("50", Play.Label(Arena + "/luckUi/itemContainer/gridView/content/cellTempObj(Clone)/rewardObj"));

			// The log, shop and close buttons sit under arenaUi rather than arenaObj, so these
			// paths start from Sel, not Arena.
			Play.Tap(Sel + "/arenaUi/logBtn");
			Assert.True(Play.Until(() => Cells(Arena + "/logUi/itemContainer") == 2));
			Assert.Equal("Lv5 流云", Play.Label(Arena + "/logUi/itemContainer/gridView/content/cellTempObj(Clone)/nameObj"));

			Play.Tap(Sel + "/arenaUi/shopBtn");
			Assert.True(Play.Until(() => Cells(Sel + "/arenaUi/shopUi/itemContainer") == 2));
			Assert.Equal("0", Play.Label(Sel + "/arenaUi/shopUi/pointObj"));
			Assert.Equal("金币", Play.Label(Sel + "/arenaUi/shopUi/itemContainer/gridView/content/cellTempObj(Clone)/nameObj"));
			// 已兑换的物品
			Play.Tap(Sel + "/arenaUi/shopUi/itemContainer/gridView/content/cellTempObj(Clone)");
			// Tapping an item that has already been exchanged only raises a message, which is
			// detected through Shown.
			Assert.True(Play.Until(() => Shown("该物品已兑换")));

			// 挑战流云 (第二个对手): 组队, PVP 战斗里是流云, 结果
			Play.Tap(Sel + "/arenaUi/closeBtn");
			// The SimulateClick result is asserted, so a missing or refused click on the second
			// rival's button fails here and not later in the battle wait.
			Assert.True(Play.Cells(Arena + "/randomUi/itemContainer/gridView/content")[1].transform.Find("backBtn").GetComponent<tk2dUIItem>().SimulateClick());
			// The team step has to be completed before the PVP battle scene loads.
			Play.SetTeam();
			Assert.True(Play.Until(() => GameObject.Find("/Battle/PvpUi/Parent/OppoName") != null));
			Assert.Equal("流云", Play.Label("/Battle/PvpUi/Parent/OppoName"));
			// Only the appearance of the result screen is checked, not the outcome of the fight.
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/mReturnbtn") != null));
		}
	}

	[Fact]
	public void TreasureMarketListsRefreshesExchangesAndKeepsLockedTabsShut()
	{
		const string T = "/UiTransmit(Clone)/parentObject/Treasure(Clone)";
		const string Cell = T + "/itemContainer/gridView/content/cellTempObj(Clone)";
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnTreasure");
			// The screen root is checked first so that Cells is not called before the item grid
			// exists.
			Assert.True(Play.Until(() => GameObject.Find(T) != null && Cells(T + "/itemContainer") == 2));
			Assert.Equal("小耐力药", Play.Label(Cell + "/nameObj"));
			// materialObj shows the cost figure of the first listed item.
			Assert.Equal("100", Play.Label(Cell + "/materialObj"));

			// 市场2: VIP3 或 20 级
			Play.Tap(T + "/topGroup/tab1");
			// The locked tab shows its opening condition instead of switching the list.
			Assert.True(Play.Until(() => Shown("VIP3或20级开放")));

			Play.Tap(T + "/freeRefreshBtn");
			// A free refresh replaces the two listed items with three.
			Assert.True(Play.Until(() => Cells(T + "/itemContainer") == 3));
			Assert.Equal("小体力药", Play.Label(Cell + "/nameObj"));

			// Tapping a cell opens the exchange panel, whose confirm button is tapped next.
			Play.Tap(Cell);
			Play.Tap(T + "/exchangeUi/exchangeBtn");
			// The exchanged item is found by its name and marked by its lockObj turning active.
			Assert.True(Play.Until(() => Named(T + "/itemContainer", "小体力药").Find("lockObj").gameObject.activeSelf));
			// market.exchange: 200 gold for 3 小体力药
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 11800 && BagManager.msInst.GetItemById(5000011).num == 5));
		}
	}

	[Fact]
	public void DobkShowsFragmentSlotsAndGrabsAMissingPieceThroughABattle()
	{
		const string D = "/UiTransmit(Clone)/parentObject/Dobk(Clone)";
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnDobk");
			// Slot p0 of fragment group fc2 appearing shows that the fragment data has been drawn.
			Assert.True(Play.Until(() => GameObject.Find(D + "/fragmentUi/fragmentItemUi/fc2/p0") != null));
			Assert.Equal("青铜秘籍", Play.Label(D + "/fragmentUi/fragmentItemUi/nameObj"));
			Assert.Equal(2, Cells(D + "/fragmentUi/fragmentList"));

			// 缺的碎片: 夺宝清单 (服务器时间 12:26, 10 点后可抢)
			Play.Tap(D + "/fragmentUi/fragmentItemUi/fc2/p1");
			// Tapping the missing piece p1 opens the grab list, which must hold two rivals.
			Assert.True(Play.Until(() => GameObject.Find(D + "/dobkGrabUi") != null && Cells(D + "/dobkGrabUi/itemContainer") == 2));
			Assert.Equal("100", Play.Label(D + "/dobkGrabUi/staminaObj"));
			Assert.Equal("3", Play.Label(D + "/dobkGrabUi/costStaminaObj"));
			// The rival is picked by name because the grab list's cells share one clone name.
			Transform rival = Named(D + "/dobkGrabUi/itemContainer", "铁壁");

			// 抢铁壁: 组队, PVP 战斗, 结果
			Assert.True(rival.Find("grabBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Play.SetTeam();
			// Grabbing switches the game to the PVP state before the result screen appears.
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVP));
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/mReturnbtn") != null));
			// 回到夺宝: 抢到的残页在它的格子里
			Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
			// After returning, the grabbed piece's count label appears under slot p1.
			Assert.True(Play.Until(() => GameObject.Find(D + "/fragmentUi/fragmentItemUi/fc2/p1/numObj") != null));
			Assert.Equal("x1", Play.Label(D + "/fragmentUi/fragmentItemUi/fc2/p1/numObj"));

			// 免战没有免战牌: 先花元宝买一张 (storage.buy), 再保护 (pvp.protect)
			Play.Tap(D + "/fragmentUi/fragmentItemUi/lockBtn");
			// Read right after the tap with no polling, so the purchase prompt must already be up.
			Assert.Equal("是否购买1个免战牌(20元宝)并使用?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			// The test treats the second button of the alert grid as the confirm choice; the same
			// holds at the later alert.
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Assert.True(Play.Until(() => Shown("保护成功")));

			// 保护中抢另一张残页: 先问 (抢夺解除保护), 确定后是夺宝清单
			Play.Tap(D + "/fragmentUi/fragmentItemUi/fc2/p0");
			Assert.Equal("该碎片正处于保护中, 抢夺将解除保护, 是否继续?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Assert.True(Play.Until(() => GameObject.Find(D + "/dobkGrabUi") != null && Cells(D + "/dobkGrabUi/itemContainer") == 2));
		}
	}

	/// <summary>
	/// Root of the thief screen, shared by FoundBy, Battle and both thief tests.
	/// </summary>
	const string Thief = "/UiTransmit(Clone)/parentObject/Thief(Clone)";

	// 盗贼列表里 finder 发现的那个
	static Transform FoundBy(string finder)
	{
		// Matches on friendNameObj, the name of the friend who found the thief, not the thief's
		// own label.
		return Named(Thief + "/itemContainer", finder, "friendNameObj");
	}

	// 打这个盗贼: 组队, 出战
	static void Battle(Transform thief)
	{
		// Runs two frames of 0.05 s each before clicking the thief's battle button.
		PlayerLoop.RunFrames(2, 0.05f);
		Assert.True(thief.Find("battleBtn").GetComponent<tk2dUIItem>().SimulateClick());
		// A thief battle passes through the TeamMainUI confirm button before the team is set.
		Assert.True(Play.Until(() => GameObject.Find("/TeamMainUI(Clone)/passCondition/confirmBtn") != null));
		Play.Tap("/TeamMainUI(Clone)/passCondition/confirmBtn");
		Play.SetTeam();
	}

	[Fact]
	public void ThiefListsFoundThievesAndABattleReachesItsResult()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnThief");
			Assert.True(Play.Until(() => GameObject.Find(Thief) != null && Cells(Thief + "/itemContainer") == 3));
			// GameObject.Find returns only active objects, so this asserts that the empty-list
			// placeholder is not shown.
			Assert.False(GameObject.Find(Thief + "/noThiefObj") != null);
			Assert.Equal("999", FoundBy("晨风").Find("powerObj").GetComponent<tk2dUILabel>().text);

			// 阿青发现的山贼: 组队, 战斗, 结果
			Battle(FoundBy("阿青"));
			// Unlike arena and dobk fights, a thief fight puts the game in the PVE state.
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVE));
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/mReturnbtn") != null));

		}
	}

	[Fact]
	public void AThiefGoneMeanwhileLeavesOnlyItselfOffTheList()
	{
		using (Play play = new Play())
		{
			// account 8: pve.attackThief@8 answers 12017, the thief is gone
			play.ToMain("8");
			Play.Tap("/Main/sclContent/content/btnThief");
			Assert.True(Play.Until(() => GameObject.Find(Thief) != null && Cells(Thief + "/itemContainer") == 3));
			Battle(FoundBy("阿青"));
			// Waits until the list holds fewer than three thieves, showing that the gone thief was
			// dropped.
			Assert.True(Play.Until(() => ThiefManager.msInst.Thief_ItemLibray.GetItemCount() < 3));
			// The ids are sorted before comparing, so the order of the remaining list doesn't
			// matter.
			Assert.Equal(new[] { 2, 3 }, ThiefManager.msInst.Thief_ItemLibray.mThiefList.ConvertAll(t => t.id).OrderBy(id => id));
		}
	}

	[Fact]
	public void CreditsStayShutOutsideTwentyToTwentyTwo()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// 服务器时间 12:26
			Play.Tap("/Main/sclContent/content/btnCredits");
			// The refusal message is shown and the game stays on the main screen.
			Assert.True(Play.Until(() => Shown("积分赛每天20:00-22:00开放")));
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
		}
	}

	[Fact]
	public void CreditsOpenInTheWindowAndAFightReachesItsResult()
	{
		const string C = "/UiTransmit(Clone)/parentObject/Credits(Clone)";
		using (Play play = new Play())
		{
			// 账号 3: 服务器时间 20:30
			play.Login("3");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_Main && GameObject.Find("/Main/profileUi") != null));
			PlayerLoop.RunFrames(20, 0.05f);
			Play.Tap("/Main/sclContent/content/btnCredits");
			// Waits for the score to read 8, not just for the label to exist, because the value
			// can be filled in after the label appears.
			Assert.True(Play.Until(() => GameObject.Find(C + "/team1/scoreObj") != null && Play.Label(C + "/team1/scoreObj") == "8"));
			Assert.Equal("15", Play.Label(C + "/playerScoreObj"));

			Play.Tap(C + "/team1/attackBtn");
			Play.SetTeam();
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVP));
			// The credits node under the result screen appears only for this fight's result.
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj/credits") != null));
		}
	}
}
