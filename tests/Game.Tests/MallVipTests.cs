using UnityEngine;
using Xunit;

public class MallVipTests
{
	const string Ad = "/UiTransmit(Clone)/Alert/mallPurchaseAdUi/";

	[Fact]
	public void TheChargeDialogShowsTheVipProgressAndLevels()
	{
		using (Play play = new Play())
		{
			// account 6: 30 charged (6000005) is VIP 2 of Vip_vip; VIP 3 needs 100 (shown x10); the panel shows the row's desc
			play.ToMain("6");
			Play.Tap("/Main/profileUi/titleObj/goldBtn");
			Assert.Equal("2", Play.At<tk2dTextMesh>(Ad + "payInfo/curVipObj").text);
			Assert.Equal("3", Play.At<tk2dTextMesh>(Ad + "payInfo/nextVipObj").text);
			// Shown x10: 30 charged is 300 of the 100 x10 = 1000 that VIP 3 needs, 1000 - 300 =
			// 700 left.
			Assert.Equal("300/1000", Play.Label(Ad + "payInfo/progressValueObj"));
			Assert.Equal("700", Play.Label(Ad + "payInfo/needGemObj"));
			Play.Tap(Ad + "vipContentBtn");
			Assert.Equal("2", Play.At<tk2dTextMesh>(Ad + "vipUi/vipObj").text);
			Assert.Equal("[fff8dd]VIP2[-]", Play.Label(Ad + "vipUi/contentObj"));
			// The previous button names the level below the one shown.
			Assert.Equal("1", Play.At<tk2dTextMesh>(Ad + "vipUi/preBtn/preVipObj").text);
			// the last row (VIP 3) has no next
			Play.Tap(Ad + "vipUi/nextBtn");
			Assert.Equal("3", Play.At<tk2dTextMesh>(Ad + "vipUi/vipObj").text);
			// On the last row the next button is gone.
			Assert.Null(GameObject.Find(Ad + "vipUi/nextBtn"));
			Play.Tap(Ad + "vipUi/closeBtn");
			Assert.Null(GameObject.Find(Ad + "vipUi"));
		}
	}
}
