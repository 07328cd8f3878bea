/*
 * Drives the game from the main screen into the activity screen and checks its tabs by reading
 * labels and tapping buttons: novice missions and their claim, a daily mission refused while
 * unfinished, the timed power grant and its repeat refusal, level gifts, the first seven-day login
 * day and the pay-reward list. Each test opens a Play session in a using block, goes to the main
 * screen, taps the activity button, and then asserts on Play.Until conditions over game state and
 * on what the screen shows. Object paths are built from the shared Act and Alert prefixes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Missions and the activity screen from the main screen through the stand-in
public class ActivityTests
{
	/// <summary>
	/// Ends in a slash so sub-paths append directly; the grid paths built from it carry no trailing
	/// slash, so the login-day tap adds one itself.
	/// </summary>
	const string Act = "/UiTransmit(Clone)/parentObject/Activity(Clone)/";
	/// <summary>
	/// The popup text label, read for both grant and refusal messages.
	/// </summary>
	const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";

	[Fact]
	public void NoviceMissionsShowTheirProgressAndTheFinishedOneIsClaimed()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// 登录时的 mission.list, storage.giftlog 都回来了
			Assert.True(Play.Until(() => MissionManager.msInst.GetNoviceMissionList().Count == 3 && ActivityManager.msInst.LevelGift_ItemLibray.GetItemCount() == 2));
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			string cells = Act + "panels/novicePanel/pageItemContainer/";
			// The first novice cell has to exist before any of its labels are read, so the test
			// waits for it.
			Assert.True(Play.Until(() => GameObject.Find(cells + "slot0/cell") != null));
			Assert.Equal("初出茅庐", Play.Label(cells + "slot0/cell/nameLabel"));
			Assert.Equal("2/2", Play.Label(cells + "slot0/cell/missionProgressName"));
			Assert.Equal("2/5", Play.Label(cells + "slot1/cell/missionProgressName"));
			Assert.Equal("金币", Play.Label(cells + "slot0/cell/noviceMissionItem/item0/nameLabel"));

			// 没完成的领不了: 100164
			Play.Tap(cells + "slot1/cell/recvBtn");
			// There is no wait here, so the refusal text must be in place right after the tap,
			// unlike the grant below, which is awaited.
			Assert.Equal("任务还未完成", Play.Label(Alert));
			Play.Tap(cells + "slot0/cell/recvBtn");
			Assert.True(Play.Until(() => Play.Label(Alert) == "获得 金币x1000"));
			// 13000 is the gold count after the 1000 granted above, so the item held 12000 before
			// the claim.
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(6000001u).num == 13000));
			// 领过的换成同类的下一个: 第一类没有了, 那一格藏起来
			Assert.Null(GameObject.Find(cells + "slot0"));
			Assert.Equal("勇往直前", Play.Label(cells + "slot1/cell/nameLabel"));
		}
	}

	/// <summary>
	/// Throws NullReferenceException when the child is missing or has no tk2dUILabel, which fails
	/// the test at that read.
	/// </summary>
	static string Text(GameObject go, string child)
	{
		return go.transform.Find(child).GetComponent<tk2dUILabel>().text;
	}

	[Fact]
	public void ActivityTabsShowDailyMissionsAndGiveTheLevelGiftAndTheFirstLoginDay()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// 登录时的 mission.list, storage.giftlog 都回来了
			Assert.True(Play.Until(() => MissionManager.msInst.GetNoviceMissionList().Count == 3 && ActivityManager.msInst.LevelGift_ItemLibray.GetItemCount() == 2));
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => GameObject.Find(Act + "bntGroup/taskBtn") != null));
			Play.Tap(Act + "bntGroup/taskBtn");
			string daily = Act + "panels/dailyPanel/gridView/content";
			// The names are compared in order, so the two daily missions must come in this
			// sequence.
			Assert.Equal(new[] { "每日修行", "每日历练" }, Play.Cells(daily).Select(c => Text(c, "lblName")));
			Assert.Equal("(1/3)", Text(Play.Cells(daily)[1], "lblState"));
			// 每日历练还没完成: 服务器拒绝领取 (errno 10301), 界面显示原因
			Assert.True(Play.Cells(daily)[1].transform.Find("recvBtn").GetComponent<tk2dUIItem>().SimulateClick());
			// This refusal comes as alertItem with contentObj, a different popup from the
			// alertMsgItem used for the novice refusal.
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/Alert/alertItem") != null));
			Assert.Equal("任务还未完成", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));

			// 体力: 服务器时间 (北京时间) 12:26, 在 12-14 点里能领50点; 再领: 100162
			Play.Tap(Act + "bntGroup/powerBtn");
			// Vitality is read before the claim so the +50 check holds whatever the starting value
			// is.
			int vitality = RoleManager.msInst.RoleInfo.vitality;
			Play.Tap(Act + "panels/powerPanel/recvBtn");
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "获得50点体力"));
			Assert.Equal(vitality + 50, RoleManager.msInst.RoleInfo.vitality);
			Play.Tap(Act + "panels/powerPanel/recvBtn");
			Assert.Equal("这个时段的体力已经领过了", Play.Label(Alert));

			// 等级礼包: 5级的能领, 10级的还不能
			Play.Tap(Act + "bntGroup/levelGiftBtn");
			string gifts = Act + "panels/levelGiftPanel/itemContainer/gridView/content";
			Assert.Equal(new[] { "5级礼包", "10级礼包" }, Play.Cells(gifts).Select(c => Text(c, "titleObj")));
			// SimulateClick returns false when the button is inactive, disabled or has its
			// collider off, so the 10-level gift's tap never lands.
			Assert.False(Play.Cells(gifts)[1].transform.Find("recvBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Cells(gifts)[0].transform.Find("recvBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "获得 小体力药x2,中体力药x1"));
			// After its claim the 5-level cell is gone from the grid, leaving only the 10-level
			// one.
			Assert.Equal(new[] { "10级礼包" }, Play.Cells(gifts).Select(c => Text(c, "titleObj")));
			// The gift gives two small vitality potions (5000011), so a count of 4 means the bag
			// held 2 before.
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(5000011u).num == 4));

			// 七日登录: 第一天能领, 领了就显示已领
			Play.Tap(Act + "bntGroup/login7DayBtn");
			string days = Act + "panels/login7DayPanel/itemContainer/gridView/content";
			Assert.Equal(7, Play.Cells(days).Length);
			Assert.Equal("第一天", Text(Play.Cells(days)[0], "titleObj"));
			// activeSelf checks the button itself, not just a hidden parent, so day two cannot be
			// tapped yet.
			Assert.False(Play.Cells(days)[1].transform.Find("recvBtn").gameObject.activeSelf);
			// The tap goes by path through the cell's own name, because the grid path has no
			// trailing slash.
			Play.Tap(days + "/" + Play.Cells(days)[0].name + "/recvBtn");
			Assert.True(Play.Until(() => Play.Label(Alert) == "获得 小耐力药x2"));
			Assert.True(Play.Cells(days)[0].transform.Find("recvedObj").gameObject.activeSelf);
			Assert.False(Play.Cells(days)[0].transform.Find("recvBtn").gameObject.activeSelf);
		}
	}

	[Fact]
	public void PayRewardTabAsksTheListAndClaimsACell()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => GameObject.Find(Act + "bntGroup/payRewardBtn") != null));
			Play.Tap(Act + "bntGroup/payRewardBtn");
			// activity.get 的两个 id, 每格的名字和金额是第一版写死的空值
			string list = Act + "panels/payRewardPanel/itemContainer/gridView/content";
			// Both the grid object and its two cells are awaited, since the list is filled only
			// after the tab opens.
			Assert.True(Play.Until(() => GameObject.Find(list) != null && Play.Cells(list).Length == 2));
			Assert.Equal("0", Text(Play.Cells(list)[0], "needPayObj"));
			bool recv = false;
			// Registered before the tap so that a GE_Activity_PayRecv raised by the claim is
			// caught.
			Events.msInst.AddEventListener(enumGameEvent.GE_Activity_PayRecv, p => recv = true);
			Assert.True(Play.Cells(list)[1].transform.Find("recvBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => recv));
			// Unlike the level gifts, a claimed pay-reward cell stays in the list, so the count is
			// still two.
			Assert.Equal(2, Play.Cells(list).Length);
		}
	}
}
