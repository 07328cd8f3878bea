/*
 * Opens the activity screen for account 6 and checks its VIP daily gift and month card rewards
 * through the coins, ingots and button states they change.
 */
using UnityEngine;
using Xunit;

public class VipDailyTests
{
	const string Act = "/UiTransmit(Clone)/parentObject/Activity(Clone)/";

	static void ToActivity(Play play)
	{
		// account 6: VIP 2, a 30-day month card last used the day before
		play.ToMain("6");
		Play.Tap("/Main/menuUi/objFeature/btnActivity");
		Assert.True(Play.Until(() => GameObject.Find(Act + "bntGroup/vipDailyBtn") != null));
	}

	[Fact]
	public void TheVipLevelTakesItsDailyGift()
	{
		using (Play play = new Play())
		{
			ToActivity(play);
			Play.Tap(Act + "bntGroup/vipDailyBtn");
			Assert.Equal("2", Play.At<tk2dTextMesh>(Act + "panels/vipDailyPanel/vipObj").text);
			Transform cells = Play.At<Transform>(Act + "panels/vipDailyPanel/itemContainer/gridView/content");
			Transform vip2 = null;
			// The cell is picked by its title text, not by its order; if no cell reads 2, vip2
			// stays null and the Find below throws, failing the test.
			foreach (VipDailyItemUi c in cells.GetComponentsInChildren<VipDailyItemUi>())
				if (c.vipTitleObj.text == "2") vip2 = c.transform;
			Assert.True(vip2.Find("recvBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 13000));
			Assert.True(Play.Until(() => vip2.Find("recvedObj").gameObject.activeSelf));
			Assert.False(vip2.Find("recvBtn").gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheMonthCardGivesItsDay()
	{
		using (Play play = new Play())
		{
			ToActivity(play);
			Play.Tap(Act + "bntGroup/monthCardBtn");
			string card = Act + "panels/monthCardPanel/";
			// The label wraps the counts in color markup: 30 of 30 days are left before today's
			// claim.
			Assert.Equal("([FF0000]30[-][FFFFFF]/30)", Play.Label(card + "leftTimeObj"));
			Assert.NotNull(GameObject.Find(card + "btnTxt1Obj"));
			Play.Tap(card + "recvBtn");
			Assert.True(Play.Until(() => BagManager.msInst.GetIngotNum() == 400));
			// Only the appearance of the second button text object is awaited; the first one is
			// not checked again.
			Assert.True(Play.Until(() => GameObject.Find(card + "btnTxt2Obj") != null));
		}
	}
}
