using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The hero list from the main screen: every hero of Hero_hero by tab; one whose fragments are enough is made (hero.fuse).
public class HeroTests
{
	const string Hero = "/UiTransmit(Clone)/parentObject/HeroUi(Clone)";
	const string Grid = Hero + "/cardInfoObj/gridViewItemContainer/gridView/content";

	// an account's hero list from the main screen
	internal static void OpenList(Play play, string account = "1")
	{
		play.ToMain(account);
		Play.Tap("/Main/menuUi/objFeature/btnCard");
		Assert.True(Play.Until(() => GameObject.Find(Grid) != null));
	}

	/// <summary>
	/// The first cell with this hero name, or null when none has it.
	/// </summary>
	internal static HeroInfoUI Cell(string name)
	{
		return new List<HeroInfoUI>(GameObject.Find(Grid).GetComponentsInChildren<HeroInfoUI>()).Find(c => c.heroName.text == name);
	}

	// the cells' names in grid order
	static string[] Names()
	{
		// Play.Cells gives the grid's order, which the sorting asserts depend on.
		return System.Array.ConvertAll(Play.Cells(Grid), c => c.GetComponent<HeroInfoUI>().heroName.text);
	}

	[Fact]
	public void HeroListShowsFragmentsAndFusesAHero()
	{
		using (Play play = new Play())
		{
			OpenList(play);
			// the screen shown, the loading mask goes (UiTransmit.OnHeroState shows it)
			Assert.Null(GameObject.Find("/UiTransmit(Clone)/Loading/uiObj"));
			// one that can be made first, then the owned by power: 剑士 (Lv5) 147, 骑士+1 (Lv3, stage 2, six equipments) 134.4, 法师 (Lv4) 126
			Assert.Equal(new[] { "弓手", "剑士", "骑士 +1", "法师" }, Names());
			// 弓手: 12 fragments of the 10 it needs, so it can be made
			Assert.True(Cell("弓手").summonObject.activeSelf);
			Cell("弓手").GetComponent<tk2dUIItem>().SimulateClick();
			// Cell is looked up again on each poll because the list is rebuilt after the fuse.
			Assert.True(Play.Until(() => Cell("弓手") != null && Cell("弓手").obtainCardObject.activeSelf));
			Assert.Equal("Lv.1", Cell("弓手").heroLevel.text);
		}
	}

	// Account 6 (剑士, 法师; 弓手碎片 12): 骑士, not owned and without fragments, comes last and opens the jump to them (0 of
	// the 10 Hero_star asks) instead of hero.fuse; the fighter tab keeps the owned of location 1 and 2 (剑士; not 法师 of 3, nor 弓手 unowned)
	[Fact]
	public void AHeroShortOfFragmentsJumpsToThem()
	{
		using (Play play = new Play())
		{
			OpenList(play, "6");
			Assert.Equal(new[] { "弓手", "剑士", "法师", "骑士" }, Names());
			Assert.True(Cell("骑士").otherCardObject.activeSelf);
			// The list writes "0 / 10" with spaces; the jump label writes "(0/10)".
			Assert.Equal("0 / 10", Cell("骑士").heroDebrisProgressLabel.text);
			Cell("骑士").GetComponent<tk2dUIItem>().SimulateClick();
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("(0/10)", Play.Label("/UiTransmit(Clone)/parentObject/ItemJumpUI(Clone)/itemNumber"));
			Play.Tap("/UiTransmit(Clone)/parentObject/ItemJumpUI(Clone)/closeBtn");
			Play.Tap(Hero + "/cardInfoObj/toggleButtonGroup/fighterBtn");
			// Only 剑士: 法师 is of location 3 and 弓手 isn't owned.
			Assert.Equal(new[] { "剑士" }, Names());
			// its detail closed, the tab's list is there again
			Cell("剑士").GetComponent<tk2dUIItem>().SimulateClick();
			Play.Tap(Hero + "/cardDetailObj/btnClose");
			// Closing the detail keeps the fighter tab's list rather than the whole one.
			Assert.Equal(new[] { "剑士" }, Names());
		}
	}
	// The detail's next hero follows the list as it is after a change: on the fighter tab a mounted equipment (an itemchange
	// that rebuilds the list) keeps the tab's heroes, and on the whole list 法师's level-up (now above 骑士) is followed by 骑士,
	// whose last hero is 法师 again
	[Fact]
	public void TheDetailsNextHeroFollowsTheListAfterAChange()
	{
		using (Play play = new Play())
		{
			OpenList(play);
			Play.Tap(Hero + "/cardInfoObj/toggleButtonGroup/fighterBtn");
			Cell("剑士").GetComponent<tk2dUIItem>().SimulateClick();
			Play.Tap(Hero + "/cardDetailObj/mainUi/slotEquipUi/slotItemContainer/slot0/backObj");
			Play.Tap(Hero + "/cardDetailObj/cardEquipItemUi/equipBtn");
			Assert.True(Play.Until(() => GameObject.Find(Hero + "/cardDetailObj/mainUi/slotEquipUi/slotItemContainer/slot0/equipedObj") != null));
			Play.Tap(Hero + "/nextHeroClick");
			// The detail's name has no space ("骑士+1"), while the list's has one ("骑士 +1").
			Assert.Equal("骑士+1", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
			Play.Tap(Hero + "/cardDetailObj/btnClose");
			Assert.Equal(new[] { "剑士", "骑士 +1" }, Names());

			Play.Tap(Hero + "/cardInfoObj/toggleButtonGroup/allBtn");
			Cell("法师").GetComponent<tk2dUIItem>().SimulateClick();
			Play.Tap(Hero + "/cardDetailObj/mainUi/levelUpBtn");
			Assert.True(Play.Until(() => Play.Label(Hero + "/cardDetailObj/mainUi/lvObj") == "5"));
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(5000001).num == 60)); // its itemchange (40 crystals spent) re-sorts the list
			Play.Tap(Hero + "/nextHeroClick");
			// At Lv5 法师 now ranks above 骑士+1, so its next hero is 骑士+1, and 骑士+1's last hero is
			// 法师.
			Assert.Equal("骑士+1", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
			Play.Tap(Hero + "/lastHeroClick");
			Assert.Equal("法师", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
		}
	}
}
