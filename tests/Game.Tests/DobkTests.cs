/*
 * Logs in as account 5 and plays the treasure-grab, arena, thief, fragment and treasure screens to
 * hit their time, stamina, vitality and refresh limits. Login5 enters with that account. Select
 * taps list cells until the detail panel names the wanted item. CloseLess waits for the use-or-buy
 * prompt, checks its text and closes it. The first test depends on the clock passing ten o'clock,
 * so it may wait up to about 40 real seconds.
 */
using UnityEngine;
using Xunit;

// 账号 5 (服务器时间 09:59:45, 耐力和体力都是 0): 夺宝的时间窗口, 耐力/体力不足, 合成与免战
public class DobkTests
{
	const string D = "/UiTransmit(Clone)/parentObject/Dobk(Clone)";
	const string Less = "/UiTransmit(Clone)/Alert/lessUseOrBuyUi";

	static void Login5(Play play)
	{
		play.ToMain("5");
	}

	// 夺宝界面里选名为 name 的物品
	static void Select(string name)
	{
		const string Item = D + "/fragmentUi/fragmentItemUi/nameObj";
		Assert.True(Play.Until(() => GameObject.Find(Item) != null));
		Transform content = GameObject.Find(D + "/fragmentUi/fragmentList/gridView/content").transform;
		// Only active cells are tapped, and the loop stops as soon as the detail name matches. If
		// the wanted item already shows, no cell is tapped.
		for (int i = 0; i < content.childCount && Play.Label(Item) != name; i++)
			if (content.GetChild(i).gameObject.activeSelf) Assert.True(content.GetChild(i).Find("backBtn").GetComponent<tk2dUIItem>().SimulateClick());
		// If no cell gives that name, the test fails here rather than later on a wrong panel.
		Assert.Equal(name, Play.Label(Item));
	}

	static void CloseLess(string desc)
	{
		// The prompt comes up some frames after the tap, so it is polled before its text is read.
		Assert.True(Play.Until(() => GameObject.Find(Less) != null));
		Assert.Equal(desc, Play.Label(Less + "/mDesc"));
		Play.Tap(Less + "/mCloseItem");
	}

	[Fact]
	public void TooLittleStaminaOrVitalityAsksToBuyAndGrabbingWaitsForTen()
	{
		using (Play play = new Play())
		{
			Login5(play);
			// 10 点前不能抢
			Play.Tap("/Main/sclContent/content/btnDobk");
			Select("青铜秘籍");
			Play.Tap(D + "/fragmentUi/fragmentItemUi/fc2/p1");
			// Before ten, tapping a missing fragment only shows the time notice and opens no grab
			// list.
			Assert.True(Play.Until(() => ArenaTests.Shown("每天10:00后才能夺宝")));
			Play.Tap(D + "/closeBtn");

			// 竞技场挑战: 耐力不足
			const string Sel = "/UiTransmit(Clone)/parentObject/PvpSelUi(Clone)";
			Play.Tap("/Main/sclContent/content/menuBtnArena");
			Assert.True(Play.Until(() => GameObject.Find(Sel + "/contentObj/arenaBtn") != null));
			Play.Tap(Sel + "/contentObj/arenaBtn");
			Assert.True(Play.Until(() => GameObject.Find(Sel + "/arenaUi/arenaObj/randomUi/itemContainer/gridView/content/cellTempObj(Clone)/backBtn") != null));
			Play.Tap(Sel + "/arenaUi/arenaObj/randomUi/itemContainer/gridView/content/cellTempObj(Clone)/backBtn");
			CloseLess("耐力不足");
			Play.Tap(Sel + "/arenaUi/closeBtn");
			Play.Tap(Sel + "/contentObj/closeBtn");

			// 盗贼: 体力不足
			const string T = "/UiTransmit(Clone)/parentObject/Thief(Clone)";
			Assert.True(Play.Until(() => GameObject.Find("/Main/sclContent/content/btnThief") != null));
			Play.Tap("/Main/sclContent/content/btnThief");
			Assert.True(Play.Until(() => GameObject.Find(T + "/itemContainer/gridView/content/cellTempObj(Clone)/battleBtn") != null));
			PlayerLoop.RunFrames(2, 0.05f);
			Play.Tap(T + "/itemContainer/gridView/content/cellTempObj(Clone)/battleBtn");
			CloseLess("体力不足");
			Play.Tap(T + "/closeBtn");

			// 10 点后: 夺宝清单, 抢: 耐力不足
			Assert.True(Play.Until(() => GameObject.Find("/Main/sclContent/content/btnDobk") != null));
			Play.Tap("/Main/sclContent/content/btnDobk");
			Select("青铜秘籍");
			// 等到 10 点 (真实时间), 再点缺的碎片
			const string Grab = D + "/dobkGrabUi/itemContainer/gridView/content/cellTempObj(Clone)/grabBtn";
			// Each round sleeps one real second, taps the fragment again, and waits for either the
			// grab list or the notice. The Until result is ignored, since either outcome lets the
			// loop continue. From the header's 09:59:45, ten o'clock comes after about 15 rounds,
			// well within 40.
			for (int i = 0; i < 40 && GameObject.Find(Grab) == null; i++)
			{
				System.Threading.Thread.Sleep(1000);
				Play.Tap(D + "/fragmentUi/fragmentItemUi/fc2/p1");
				Play.Until(() => GameObject.Find(Grab) != null || ArenaTests.Shown("每天10:00后才能夺宝"));
			}
			// If ten o'clock never arrived within the 40 rounds, the test fails here.
			Assert.True(Play.Until(() => GameObject.Find(Grab) != null));
			Play.Tap(D + "/dobkGrabUi/itemContainer/gridView/content/cellTempObj(Clone)/grabBtn");
			CloseLess("耐力不足");
		}
	}

	[Fact]
	public void ComposesAFullSetAndProtectsItsFragments()
	{
		const string Item = D + "/fragmentUi/fragmentItemUi";
		using (Play play = new Play())
		{
			Login5(play);
			Play.Tap("/Main/sclContent/content/btnDobk");
			// 疾风秘籍: 两张残页都有
			Select("疾风秘籍");

			// 免战: 有免战牌, 保护两小时
			Play.Tap(Item + "/lockBtn");
			Assert.True(Play.Until(() => ArenaTests.Shown("保护成功")));
			// Either 02:00:00 or 01:59:ss is accepted, because the countdown may tick a second
			// between the lock and the read.
			Assert.Matches(@"^(02:00:00|01:59:\d\d)$", Play.Label(Item + "/lockObj"));

			// 合成
			Play.Tap(Item + "/composeBtn");
			Assert.True(Play.Until(() => ArenaTests.Shown("获得 疾风秘籍x1")));
		}
	}

	[Fact]
	public void FragmentScreenFusesAHeroFromItsFragments()
	{
		const string F = "/UiTransmit(Clone)/parentObject/Fragment(Clone)/itemContainer/gridView/content";
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnFragment");
			Assert.True(Play.Until(() => GameObject.Find(F + "/cellTempObj(Clone)") != null));
			Transform archer = null;
			// Scans every list cell by name; if none reads 弓手碎片, archer stays null and the next
			// line throws.
			foreach (Transform c in GameObject.Find(F).transform)
				if (c.Find("nameObj").GetComponent<tk2dUILabel>().text == "弓手碎片") archer = c;
			// 12 owned against 10 needed, so fusing is allowed.
			Assert.Contains("12/10", archer.Find("needObj").GetComponent<tk2dUILabel>().text);
			Assert.True(archer.Find("fuseBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => ArenaTests.Shown("获得 弓手x1")));
		}
	}

	[Fact]
	public void TreasureRefreshesWithTokensThenGoldStopsAtTheVipLimit()
	{
		const string T = "/UiTransmit(Clone)/parentObject/Treasure(Clone)";
		using (Play play = new Play())
		{
			Login5(play);
			// 免费刷新要等 4 小时; 10 张刷新令: 用令刷新
			Play.Tap("/Main/sclContent/content/btnTreasure");
			Assert.True(Play.Until(() => GameObject.Find(T + "/tokenRefreshBtn") != null));
			// The free refresh is still cooling down, so only the token button is offered.
			Assert.Null(GameObject.Find(T + "/freeRefreshBtn"));
			Play.Tap(T + "/tokenRefreshBtn");
			Assert.True(Play.Until(() => Play.Label(T + "/itemContainer/gridView/content/cellTempObj(Clone)/nameObj") == "中体力药"));
			// 令用完: 金币刷新, VIP1 每天 0 次
			Assert.True(Play.Until(() => GameObject.Find(T + "/goldRefreshBtn") != null));
			Play.Tap(T + "/goldRefreshBtn");
			Assert.True(Play.Until(() => ArenaTests.Shown("今日金币刷新次数已用完")));
		}
	}
}
