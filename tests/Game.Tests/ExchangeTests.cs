using UnityEngine;
using Xunit;

public class ExchangeTests
{
	/// <summary>
	/// Prefix of an exchange cell; GameObject.Find returns the first cell(Clone) it meets, so these
	/// asserts read whichever offer that cell holds at the moment.
	/// </summary>
	const string Ex = "/UiTransmit(Clone)/parentObject/Activity(Clone)/panels/exchangePanel/gridView/content/cell(Clone)/";

	[Fact]
	public void TheDailyExchangeTakesItsMaterialAndHidesAnUnreachedOne()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/parentObject/Activity(Clone)/bntGroup/exchangeBtn") != null));
			Play.Tap("/UiTransmit(Clone)/parentObject/Activity(Clone)/bntGroup/exchangeBtn");
			// storage.exchange_item at login: 小体力药 x1 for 元宝 x20
			Assert.Equal("1", Play.At<tk2dTextMesh>(Ex + "titleObj").text);
			Assert.Equal("3", Play.At<tk2dTextMesh>(Ex + "countObj").text);
			Assert.Contains("X20", Play.Label(Ex + "awardItem1/lblNum"));
			// a tapped award shows its tips
			Play.Tap(Ex + "awardItem1");
			Assert.Equal("元宝", Play.Label("/ItemTipsUi(Clone)/topObj/nameObj"));
			Play.Tap(Ex + "btnReceive");
			// 320 is the 300 元宝 shown at login plus the offer's 20.
			Assert.True(Play.Until(() => BagManager.msInst.GetIngotNum() == 320));
			// the next one needs a 兑换券 the bag doesn't have: Receive is hidden
			Assert.True(Play.Until(() => Play.At<tk2dTextMesh>(Ex + "titleObj").text == "2"));
			Assert.Null(GameObject.Find(Ex + "btnReceive"));
			// Red on both sides: 0 owned of the 1 needed, which is why Receive is gone.
			Assert.Equal("[FF0000]0/[-][FF0000]1[-]", Play.Label(Ex + "exchangeItem1/lblNum"));
		}
	}
}
