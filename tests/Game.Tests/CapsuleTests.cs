/*
 * Drives the mall's hero-draw screen by tapping UI objects and reading labels found by scene path.
 * Both tests first call ToMall, which opens the mall from the main screen and waits for the hero
 * panel. The first test does the free single draw, confirms the summon screen, then draws again to
 * see the owned hero turned into fragments. The second test checks that the ten-draw buttons raise
 * the ingot and gold shortage alerts.
 */
using UnityEngine;
using Xunit;

public class CapsuleTests
{
	const string Mall = "/UiTransmit(Clone)/parentObject/Mall(Clone)";
	/// <summary>
	/// Hero and Cell are built on Mall, so changing Mall moves both paths.
	/// </summary>
	const string Hero = Mall + "/mallHeroUi";
	const string Cell = Mall + "/capsuleUi/itemTemplate(Clone)";
	const string Summon = "/SummonHeroUI(Clone)";
	const string Alert = "/UiTransmit(Clone)/Alert";

	static void ToMall(Play play)
	{
		play.ToMain();
		Play.Tap("/Main/menuUi/objFeature/btnMall");
		// The panel appears only after some frames; asserting the Until result makes a panel that
		// never appears fail here.
		Assert.True(Play.Until(() => GameObject.Find(Hero) != null));
	}

	[Fact]
	public void TheFreeDrawShowsTheNewHeroAndDrawingAgainTurnsItToFragments()
	{
		using (Play play = new Play())
		{
			ToMall(play);
			Assert.Equal("[FEDC98]本次免费[-]", Play.Label(Hero + "/capsuleUi1/lblDesc"));
			Play.Tap(Hero + "/capsuleUi1/btnBuy");
			// the box opens (3.6 s), the card flies in and its animation event shows the hero
			Assert.True(Play.Until(() => GameObject.Find(Summon) != null));
			Assert.Equal("弓手", Play.Label(Cell + "/lblName"));
			Assert.NotNull(GameObject.Find(Summon + "/newTipObj"));
			Assert.Equal("弓手", Play.Label(Summon + "/heroName"));
			Play.Tap(Summon + "/confirmBtn");
			Assert.True(Play.Until(() => GameObject.Find(Mall + "/capsuleUi/btnContainer") != null));
			// 弓手 is in the bag now: drawn again, it comes as its fragments
			Play.Tap(Mall + "/capsuleUi/btnContainer/btnRelottery");
			// The redraw reads labels from both the summon screen and the mall cell, so it waits
			// until both exist.
			Assert.True(Play.Until(() => GameObject.Find(Summon) != null && GameObject.Find(Mall + "/capsuleUi/btnContainer") != null));
			Assert.Equal("已拥有, 转化为5个弓手碎片", Play.Label(Summon + "/descNameLabel"));
			Assert.Equal("弓手碎片", Play.Label(Cell + "/lblName"));
			Assert.Equal("5", Play.Label(Cell + "/lblNum"));
		}
	}

	[Fact]
	public void TenDrawsNeedTheirPriceInIngotsOrGold()
	{
		using (Play play = new Play())
		{
			ToMall(play);
			Play.Tap(Hero + "/capsuleUi10/btnBuy");
			Assert.Equal("元宝不足, 是否充值?", Play.Label(Alert + "/alertItem/contentObj"));
			Play.Tap(Hero + "/capsuleMoneyUi10/btnBuy");
			Assert.StartsWith("金币不足", Play.Label(Alert + "/useItemAlertUi/descObj"));
			// With capsuleUi absent, neither shortage opened the draw result.
			Assert.Null(GameObject.Find(Mall + "/capsuleUi"));
		}
	}
}
