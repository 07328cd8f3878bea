using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The hero list from the main screen: every hero of Hero_hero by tab; one whose fragments are enough is made (hero.fuse).
public class HeroTests
{
	const string Grid = "/UiTransmit(Clone)/parentObject/HeroUi(Clone)/cardInfoObj/gridViewItemContainer/gridView/content";

	static HeroInfoUI Cell(string name)
	{
		return new List<HeroInfoUI>(GameObject.Find(Grid).GetComponentsInChildren<HeroInfoUI>()).Find(c => c.heroName.text == name);
	}

	[Fact]
	public void HeroListShowsFragmentsAndFusesAHero()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnCard");
			Assert.True(Play.Until(() => GameObject.Find(Grid) != null));
			Assert.Equal(4, GameObject.Find(Grid).GetComponentsInChildren<HeroInfoUI>().Length);
			// 弓手: 12 fragments of the 10 it needs, so it can be made
			Assert.True(Cell("弓手").summonObject.activeSelf);
			Cell("弓手").GetComponent<tk2dUIItem>().SimulateClick();
			Assert.True(Play.Until(() => Cell("弓手") != null && Cell("弓手").obtainCardObject.activeSelf));
			Assert.Equal("Lv.1", Cell("弓手").heroLevel.text);
		}
	}
}
