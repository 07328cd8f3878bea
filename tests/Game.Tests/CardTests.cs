using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A hero's detail from the hero list: 弓手 made from its fragments opens; level-up (hero.lvup) spends soul crystals; its 2
// fragments left are too few for a star (100108); the next hero, 剑士, makes its second star from its 10 (hero.starup)
// and puts on the bag's sword (hero.mountequip).
public class CardTests
{
	const string Hero = "/UiTransmit(Clone)/parentObject/HeroUi(Clone)";
	const string Main = Hero + "/cardDetailObj/mainUi";

	[Fact]
	public void DetailLevelsUpAndStarsUpAHero()
	{
		using (Play play = new Play())
		{
			HeroTests.OpenList(play);
			// The first click makes 弓手 from its fragments; this waits until the cell shows it
			// obtained, and the second click opens the detail.
			HeroTests.Cell("弓手").GetComponent<tk2dUIItem>().SimulateClick();
			Assert.True(Play.Until(() => HeroTests.Cell("弓手") != null && HeroTests.Cell("弓手").obtainCardObject.activeSelf));
			HeroTests.Cell("弓手").GetComponent<tk2dUIItem>().SimulateClick();
			// A few frames for the detail to fill its labels.
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("弓手", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
			Assert.Equal("1", Play.Label(Main + "/lvObj"));
			// Crystals held over crystals needed.
			Assert.Equal("100/10", Play.Label(Main + "/expObj"));
			Play.Tap(Main + "/levelUpBtn");
			// 100 held minus 10 spent is 90; level 2 then needs 20.
			Assert.True(Play.Until(() => Play.Label(Main + "/expObj") == "90/20"));
			Assert.Equal("2", Play.Label(Main + "/lvObj"));
			Assert.Equal("2/10", Play.Label(Main + "/starObj"));
			// the gains fly up (FlyUi); the last one flown, its mask goes
			Assert.True(Play.Until(() => GameObject.Find(Hero + "/flyUi/maskObj") != null));
			Assert.True(Play.Until(() => GameObject.Find(Hero + "/flyUi/maskObj") == null));
			Play.Tap(Main + "/starUpBtn");
			// Two frames for the alert to show.
			PlayerLoop.RunFrames(2, 0.05f);
			Assert.Equal("碎片不足, 无法升星", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// the next hero: 剑士's 10 fragments make its second star
			Play.Tap(Hero + "/nextHeroClick");
			Assert.Equal("剑士", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
			Assert.Equal("10/10", Play.Label(Main + "/starObj"));
			Play.Tap(Main + "/starUpBtn");
			// The 10 fragments are spent (10/10 becomes 0/20) and the next star needs 20.
			Assert.True(Play.Until(() => GameObject.Find(Hero + "/cardDetailObj/starUpUi") != null && Play.Label(Main + "/starObj") == "0/20"));
			Assert.Equal("1.2", Play.Label(Hero + "/cardDetailObj/starUpUi/stamina2Obj"));
			// its weapon slot: the bag's 铁剑 goes on (hero.mountequip)
			Play.Tap(Hero + "/cardDetailObj/starUpUi/closeBtn");
			Play.Tap(Main + "/slotEquipUi/slotItemContainer/slot0/backObj");
			Assert.Equal("铁剑", Play.Label(Hero + "/cardDetailObj/cardEquipItemUi/nameObj"));
			Play.Tap(Hero + "/cardDetailObj/cardEquipItemUi/equipBtn");
			Assert.True(Play.Until(() => GameObject.Find(Main + "/slotEquipUi/slotItemContainer/slot0/equipedObj") != null));
			Assert.Null(GameObject.Find(Hero + "/cardDetailObj/cardEquipItemUi"));
		}
	}

	// One-key level-up: 骑士 (Lv3) takes the levels its 100 soul crystals pay for up to the role's level 5 (30 + 40), in one
	// hero.lvup; at the role's level it is refused (100051)
	[Fact]
	public void OneKeyLevelUpStopsAtTheRolesLevel()
	{
		using (Play play = new Play())
		{
			GearTests.OpenHero(play, "骑士 +1");
			Assert.Equal("3", Play.Label(Main + "/lvObj"));
			Play.Tap(Main + "/levelUpOneKeyBtn");
			Assert.True(Play.Until(() => Play.Label(Main + "/lvObj") == "5"));
			// 100 crystals less 30 and 40 for the two levels leaves 30.
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(5000001).num == 30));
			Play.Tap(Main + "/levelUpOneKeyBtn");
			PlayerLoop.RunFrames(2, 0.05f);
			Assert.Equal("不能超过角色等级", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
		}
	}

	// Evolution: 剑士 without six equipments is refused (100113); 骑士, all six on, evolves (hero.stageup) to its top stage (100145)
	[Fact]
	public void EvolutionNeedsSixEquipmentsUpToTheTopStage()
	{
		using (Play play = new Play())
		{
			GearTests.OpenHero(play, "剑士");
			Play.Tap(Main + "/evoBtn");
			Assert.Equal("装备未穿齐, 无法进阶", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Tap(Hero + "/nextHeroClick");
			Assert.Equal("骑士+1", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
			Play.Tap(Main + "/evoBtn");
			// The card in the library is checked as well as the screen.
			Assert.True(Play.Until(() => ((BagCardItem)BagManager.msInst.CardLibrary.GetItemById(1000004)).evo == 3));
			Assert.True(Play.Until(() => GameObject.Find(Hero + "/cardDetailObj/evoUpUi") != null));
			Assert.Equal("骑士+2", Play.Label(Hero + "/cardDetailObj/infoUi/lblName"));
			Play.Tap(Hero + "/cardDetailObj/evoUpUi/closeBtn");
			Play.Tap(Main + "/evoBtn");
			PlayerLoop.RunFrames(2, 0.05f);
			Assert.Equal("已进阶到最高阶段", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
		}
	}

	// The profile's head: modifyIconBtn lists the bag's heroes (cardIcon); a tapped one becomes the head (role.setpic)
	[Fact]
	public void ProfileHeadTakesATappedHero()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/modifyIconBtn");
			// The cell of card 1000002 among the listed heroes.
			SelCardIconItemUi mage = new List<SelCardIconItemUi>(GameObject.Find("/Main/personalDetailUi/cardIcon/itemContainer/gridView/content")
				.GetComponentsInChildren<SelCardIconItemUi>()).Find(c => c.mItem.id == 1000002);
			// The head before the tap is card 1000001's.
			Assert.Equal("head_1000001", Play.At<tk2dSprite>("/Main/personalDetailUi/objContent/sprHead").CurrentSprite.name);
			mage.GetComponent<tk2dUIItem>().SimulateClick();
			Assert.True(Play.Until(() => GameObject.Find("/Main/personalDetailUi/cardIcon") == null));
			Assert.Equal("head_1000002", Play.At<tk2dSprite>("/Main/personalDetailUi/objContent/sprHead").CurrentSprite.name);
		}
	}
}
