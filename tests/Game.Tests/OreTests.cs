/*
 * Plays the ore, islet, dwarf, augury and illustration screens end to end from the main screen.
 * Each test runs in its own Play session with the in-process game server. Most tests log in with
 * the default account, tap a screen open and wait with Play.Until for the server's answer before
 * reading labels, so the asserted values come from the data served for that account. Shown gives
 * an order-independent view of a grid's labels, and Help checks that a screen's help panel opens
 * and closes. Fights are entered through Play.SetTeam and then run on the player loop until the
 * result screen appears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Ore, islet, dwarf, augury and illustrations from the main screen through the stand-in
public class OreTests
{
	/// <summary>
	/// Screens opened from the main screen are parented here, so every screen path below starts
	/// with it.
	/// </summary>
	const string Ui = "/UiTransmit(Clone)/parentObject/";

	// the labels of a grid's shown cells (reused cells come back in any order)
	static string Shown(string content, string label)
	{
		// Collects the label text of each active child only, so hidden cells kept under the
		// content do not count.
		var shown = new System.Collections.Generic.List<string>();
		foreach (Transform t in GameObject.Find(content).transform)
			if (t.gameObject.activeSelf) shown.Add(t.Find(label).GetComponent<tk2dUILabel>().text);
		// An ordinal sort makes the joined string stable however the grid has placed its cells. An
		// empty grid gives the empty string, and a shown cell without the named label child throws
		// a NullReferenceException on GetComponent.
		shown.Sort(string.CompareOrdinal);
		return string.Join(",", shown);
	}

	// a screen's help panel opens and closes
	static void Help(string screen)
	{
		// Tap itself asserts that the button is active and tappable. After closeBtn, Find returns
		// null because GameObject.Find only reaches active objects, so a panel that is hidden or
		// destroyed both pass.
		Play.Tap(screen + "helpBtn");
		Assert.NotNull(GameObject.Find(screen + "helpObj"));
		Play.Tap(screen + "helpObj/closeBtn");
		Assert.Null(GameObject.Find(screen + "helpObj"));
	}

	[Fact]
	public void AuguryShowsTheStageAndWhatAnAuguryGives()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnCapsule");
			// The stage reaching 1 means the augury data has loaded; reading the labels before
			// that would see the screen's initial text.
			Assert.True(Play.Until(() => RuneManager.msInst.AuguryStage == 1));
			Assert.Equal("初窥星象", Play.Label(Ui + "AuguryUI(Clone)/lblStage"));
			Assert.Equal("卜算价格: 1000金币", Play.Label(Ui + "AuguryUI(Clone)/lblPrice"));
			// One augury moves the stage on and costs the shown 1000 gold. 11000 is 1000 below the
			// 12000 that the gather test implies (15960 - 3960).
			Play.Tap(Ui + "AuguryUI(Clone)/btnAugury");
			Assert.True(Play.Until(() => Play.Label(Ui + "AuguryUI(Clone)/lblGain") == "星辰碎片"));
			Assert.Equal("紫微斗数", Play.Label(Ui + "AuguryUI(Clone)/lblStage"));
			Assert.Equal(11000, BagManager.msInst.GetMoneyNum());
		}
	}

	[Fact]
	public void IllustrationsShowTheCategoriesTheirMonstersAndADetail()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/btnSystem");
			Play.Tap(Ui + "System(Clone)/btnIllustrate");
			string ill = Ui + "System(Clone)/illustrateUi/";
			// The category bar has two toggles. The first category lays its monsters out in one
			// column, and switching to the second rebuilds the grid with two columns.
			Assert.Equal(2, Play.At<tk2dUIToggleButtonGroup>(ill + "categoryScrollView/content").ToggleBtns.Length);
			Assert.Equal(1, Play.At<tk2dUIGridView>(ill + "characterGridView").numberOfCols);
			Assert.Equal("山魈王", Play.Label(ill + "characterGridView/content/cellTempObj(Clone)/lblName"));
			// The toggle is clicked through the group's ToggleBtns array, and the next assert
			// reads the grid right away, so the switch takes effect within the click.
			Play.At<tk2dUIToggleButtonGroup>(ill + "categoryScrollView/content").ToggleBtns[1].uiItem.SimulateClick();
			Assert.Equal(2, Play.At<tk2dUIGridView>(ill + "characterGridView").numberOfCols);
			// Tapping the first cell of the rebuilt grid opens the detail for that category's
			// monster, not the one shown before the switch.
			Play.Tap(ill + "characterGridView/content/cellTempObj(Clone)");
			Assert.Equal("小山精", Play.Label("/UiTransmit(Clone)/Alert/monsterDetailUi/lblName"));
			Assert.Equal("单体", Play.Label("/UiTransmit(Clone)/Alert/monsterDetailUi/lblActScope"));
			// 关闭: the hide clip's event closes the detail
			Play.Tap("/UiTransmit(Clone)/Alert/monsterDetailUi/btnClose");
			// Until is needed because the detail closes from an animation event on a later frame,
			// not in the tap's own frame.
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/Alert/monsterDetailUi") == null));
		}
	}

	[Fact]
	public void OreShowsTheMinesGathersAndRefreshesTheRivalsUntilNoneLeft()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnOre");
			string ore = Ui + "OreMainUI(Clone)/";
			string cell = ore + "oreObject/itemContainer/gridView/content/cellTempObj(Clone)/";
			// Two caves in the ore library mean the ore list answer has been applied, and only
			// then are the cell labels filled in.
			Assert.True(Play.Until(() => OreManager.msInst.OreLib.CavesList.Count == 2));
			Assert.Equal("每小时3960金币", Play.Label(cell + "efficiencyLabel"));
			Play.Tap(cell + "btnGather");
			// Gathering adds the cell's hourly 3960 to the account's gold: 12000 + 3960 = 15960.
			// The tip box then shows the gathered 3960.
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 15960));
			Assert.Equal("3960", Play.Label(ore + "oreObject/oreTipBox/moneyTrans/moneyLabel"));
			Help(ore + "oreObject/");
			Play.Tap(ore + "grabBtn");
			string rival = ore + "snatchObject/itemContainer/gridView/content/cellTempObj(Clone)/nameLabel";
			// The rival list only appears after grabBtn and its own answer, so the test waits for
			// the first rival's name label to exist.
			Assert.True(Play.Until(() => GameObject.Find(rival) != null));
			Assert.Equal("矿工老张", Play.Label(rival));
			// The count reads as refreshes left of the daily total: (1/1) before, and (0/1) after
			// the one refresh swaps the rival.
			Assert.Equal("(1/1)", Play.Label(ore + "snatchObject/refreshperyNumber"));
			Help(ore + "snatchObject/");
			Play.Tap(ore + "snatchObject/btnRefresh");
			Assert.True(Play.Until(() => Play.Label(rival) == "矿主小李"));
			Assert.Equal("(0/1)", Play.Label(ore + "snatchObject/refreshperyNumber"));
			// With none left, the refusal alert is read straight after the tap with no Until, so
			// it is shown within the tap's frame.
			Play.Tap(ore + "snatchObject/btnRefresh");
			Assert.Equal("今日刷新次数已用完", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
		}
	}

	[Fact]
	public void IsletShowsTheDifficultiesResetsAndItsShops()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnIslet");
			string islet = Ui + "IsletUI(Clone)/";
			// A reset count of 1 marks the islet answer as applied; the difficulty grid and the
			// buff list are read only after it.
			Assert.True(Play.Until(() => Play.Label(islet + "mainObj/resetNumberLabel") == "1"));
			Assert.Equal("简单", Shown(islet + "mainObj/itemContainer/gridView/content", "difficultyDescLabel"));
			Help(islet);
			// the buff list comes with islet.getbuffshop, asked after the log
			Assert.True(Play.Until(() => IsletManager.msInst.GetIsletBuffBuyInfoList().Length == 2));
			Play.Tap(islet + "mainObj/btnBuffShop");
			// The only shown buff reads +0% before anything is bought.
			Assert.Equal("力量+0%", Play.Label(islet + "buffShopObj/itemContainer/gridView/content/cellTempObj(Clone)/buyInfoLabel"));
			// buy the buff (islet.buybuff): 2 of the 10 points, before the reset takes them
			Play.Tap(islet + "buffShopObj/itemContainer/gridView/content/cellTempObj(Clone)");
			Play.Tap(islet + "buffShopObj/exchangeObj/btnBuy");
			// The point label dropping from 10 to 8 is the sign that the buy answer arrived. The
			// alert then names the bought buff, and the sorted labels show it at +10% with the
			// other still at +0%.
			Assert.True(Play.Until(() => Play.Label(islet + "buffShopObj/pointLabel") == "8"));
			Assert.Equal("购买成功: 力量+10%", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Assert.Equal("力量+10%,魔力+0%", Shown(islet + "buffShopObj/itemContainer/gridView/content", "buyInfoLabel"));
			Play.Tap(islet + "mainObj/btnReset");
			// Here item0 of the confirm alert's buttons accepts the reset. In the chapter tests'
			// alerts, item1 is the one that accepts.
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item0");
			// The reset count going from 1 to 0 confirms the reset answer.
			Assert.True(Play.Until(() => Play.Label(islet + "mainObj/resetNumberLabel") == "0"));
			Play.Tap(islet + "mainObj/btnReset");
			// A second reset tap is refused at once with an alert and no wait; the test checks the
			// alert text, not the count.
			Assert.Equal("请先选择难度", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Tap(islet + "mainObj/btnShop");
			string shop = islet + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)/nameLabel";
			Assert.True(Play.Until(() => GameObject.Find(shop) != null));
			Assert.Equal("猎龙宝箱", Play.Label(shop));
		}
	}

	[Fact]
	public void DwarfShowsTheResetsTheFloorsCardsAndItsShop()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnDwarf");
			string dwarf = Ui + "DwarfUI(Clone)/";
			// A reset count of 1 marks the dwarf data as loaded. The key label reads 2 of 3 keys
			// before anything is spent.
			Assert.True(Play.Until(() => Play.Label(dwarf + "resetNumberLabel") == "1"));
			Assert.Equal("2/3", Play.Label(dwarf + "cardUi/keyNumberLabel"));
			Help(dwarf);
			Play.Tap(dwarf + "btnReset");
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item0");
			Assert.True(Play.Until(() => Play.Label(dwarf + "resetNumberLabel") == "0"));
			string cards = dwarf + "cardUi/pageItemContainer/cards/";
			// The two card sprite names are sorted ordinally, so the check holds in whichever
			// order the reset dealt the cards.
			Assert.Equal("icon_5000502,icon_5000503", string.Join(",", new[] { Play.At<tk2dSprite>(cards + "item0/cardsSprite").spriteName, Play.At<tk2dSprite>(cards + "item1/cardsSprite").spriteName }.OrderBy(n => n, System.StringComparer.Ordinal)));
			Play.Tap(dwarf + "btnReset");
			// With the count at 0, the next reset tap gives the daily-limit alert in the same
			// frame.
			Assert.Equal("今日次数已用完", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Tap(dwarf + "btnShop");
			// The shop grid fills from its own answer, so the first cell's name is waited for
			// before it is read.
			Assert.True(Play.Until(() => GameObject.Find(dwarf + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)/nameLabel") != null));
			Assert.Equal("矮人宝石", Play.Label(dwarf + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)/nameLabel"));
		}
	}

	[Fact]
	public void IsletFightsItsFirstLevelToTheResult()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnIslet");
			string islet = Ui + "IsletUI(Clone)/";
			Assert.True(Play.Until(() => Play.Label(islet + "mainObj/resetNumberLabel") == "1"));
			Play.Tap(islet + "mainObj/itemContainer/gridView/content/cellTempObj(Clone)");
			// Choosing the first difficulty opens the level page, which shows 10 points for this
			// account.
			Assert.Equal("10", Play.Label(islet + "isletLevel/pointLabel"));
			Play.Tap(islet + "isletLevel/pageItemContainer/levels/item0");
			Play.Tap("/TeamMainUI(Clone)/passCondition/confirmBtn");
			Play.SetTeam();
			// SetTeam's button sends the team and the fight request. The state turning to GS_PVE
			// and the battle type being Islet show which fight started.
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVE));
			Assert.Equal(EBattleType.Islet, PveManager.msInst.GetBattleType());
			// the fight runs on the player loop to its end; islet.finbattle answers and the result shows
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/mReturnbtn") != null));
		}
	}

	[Fact]
	public void DwarfStartsAFloorOpensABattleCardAndFightsItsRival()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnDwarf");
			string card = Ui + "DwarfUI(Clone)/cardUi/";
			Assert.True(Play.Until(() => Play.Label(Ui + "DwarfUI(Clone)/resetNumberLabel") == "1"));
			Play.Tap(Ui + "DwarfUI(Clone)/btnReset");
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item0");
			// The start button appears only once the reset answer has been applied.
			Assert.True(Play.Until(() => GameObject.Find(card + "startButtonObj") != null));
			// dwarf.start: the cards turn over and are shuffled (the cover lifts), then one is picked (dwarf.open)
			Play.Tap(card + "startButtonObj");
			// pressed while the cards show, a card says what it is (Item_item)
			Assert.True(Play.Until(() => GameObject.Find(card + "closeColliderObj") != null));
			Play.Tap(card + "pageItemContainer/cards/item0");
			// The expected tip name depends on whether the first shuffled card is a battle card
			// (battle > 0), so the check holds for either shuffle.
			Assert.Equal(DwarfManager.msInst.RandomCardList[0].battle > 0 ? "矮人守卫" : "矮人宝石", Play.Label("/ItemTipsUi(Clone)/topObj/nameObj"));
			// The next tap waits for closeColliderObj to go, so that it opens a card (item1)
			// instead of showing another tip.
			Assert.True(Play.Until(() => GameObject.Find(card + "closeColliderObj") == null));
			Play.Tap(card + "pageItemContainer/cards/item1");
			Assert.True(Play.Until(() => GameObject.Find(card + "battleState/name") != null));
			Assert.Equal("遭遇矮人守卫, 击败他才能前进", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Assert.Equal("矮人守卫", Play.Label(card + "battleState/name"));
			// The opened floor is a fight: the alert, the rival's name and its force of 600 come
			// from the open answer.
			Assert.Equal("600", Play.Label(card + "battleState/forceLabel"));
			// the rival's team: dwarf.startbattle, the PVP battle, dwarf.finbattle
			Play.Tap(card + "battleState/btnFight");
			Play.SetTeam();
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj/dwarf") != null));
			Assert.Equal("挑战胜利", Play.Label("/BattleResultUi(Clone)/contentObj/dwarf"));
			// dwarf.finbattle reports every rival dead, the last one killed too
			Assert.All(PvpManager.msInst.CurrentRankData.oppos, o => Assert.Equal(1, o.dead));
			// Floor 0 is marked ended by the win, before the result screen is left.
			Assert.Equal(EDwarfFloorState.End, DwarfManager.msInst.GetFloorState(0));
			// back from the result: the won floor opens the next one (the box floor)
			Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
			Assert.True(Play.Until(() => GameObject.Find(card + "boxState/btnOpenBox") != null));
			// Winning the floor spends no key: the count is still 2 of 3.
			Assert.Equal("2/3", Play.Label(card + "keyNumberLabel"));
		}
	}

	[Fact]
	public void DwarfJumpsWithAKeyToTheBoxFloorOpensItAndExchangesItsCoins()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnDwarf");
			string card = Ui + "DwarfUI(Clone)/cardUi/";
			// Keys at 2 of 3 mark the dwarf data as loaded before the jump.
			Assert.True(Play.Until(() => Play.Label(card + "keyNumberLabel") == "2/3"));
			// dwarf.jump spends a key; the next floor is the box floor
			Play.Tap(card + "jumpButtonObj");
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item0");
			Assert.True(Play.Until(() => GameObject.Find(card + "boxState/btnOpenBox") != null));
			// The confirmed jump takes the count from 2 of 3 to 1 of 3 and lands on the box floor.
			Assert.Equal("1/3", Play.Label(card + "keyNumberLabel"));
			Play.Tap(card + "boxState/btnOpenBox");
			Assert.True(Play.Until(() => GameObject.Find(card + "dwarfAnimUI/dwarfBoxItem/closeItemObj") != null));
			Assert.Equal("3", Play.Label(card + "dwarfAnimUI/dwarfBoxItem/item0/numLabel"));
			// The box's first item label and the bag both report 3 of item 5000502 once the open
			// answer is applied.
			Assert.Equal(3, BagManager.msInst.GetItemById(5000502).num);
			// closed, the box floor stays ended (dwarf.get)
			Play.Tap(card + "dwarfAnimUI/dwarfBoxItem/closeItemObj");
			// Once boxEndState is up, boxState's open button can no longer be found, so the floor
			// cannot be opened twice.
			Assert.True(Play.Until(() => GameObject.Find(card + "boxEndState") != null));
			Assert.Null(GameObject.Find(card + "boxState/btnOpenBox"));
			// the box gave 40 dwarf coins (6000007): the shop's 矮人宝石 for 30 (dwarf.exchange)
			Play.Tap(Ui + "DwarfUI(Clone)/btnShop");
			string cell = Ui + "DwarfUI(Clone)/shopObj/itemContainer/gridView/content/cellTempObj(Clone)";
			Assert.True(Play.Until(() => GameObject.Find(cell) != null));
			Play.Tap(cell);
			Play.Tap(Ui + "DwarfUI(Clone)/shopObj/exchangeObj/btnBuy");
			// The point label reading 10 (40 coins - 30) marks the exchange answer; the alert
			// names the item and count bought.
			Assert.True(Play.Until(() => Play.Label(Ui + "DwarfUI(Clone)/shopObj/pointLabel") == "10"));
			Assert.Equal("购买成功: 矮人宝石x1", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
		}
	}

	[Fact]
	public void IsletOpensTheBoxOfAWonLevelAndExchangesItsTokens()
	{
		using (Play play = new Play())
		{
			// account 8: role 8 has won the islet's first level, its box is next
			play.Login("8");
			// Login is used instead of ToMain, and the wait leaves out ToMain's check that the
			// request queue is empty. Twenty frames then let the main screen settle before the
			// islet is tapped.
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_Main && GameObject.Find("/Main/profileUi") != null));
			PlayerLoop.RunFrames(20, 0.05f);
			Play.Tap("/Main/sclContent/content/btnIslet");
			string islet = Ui + "IsletUI(Clone)/";
			Assert.True(Play.Until(() => Play.Label(islet + "mainObj/resetNumberLabel") == "1"));
			Play.Tap(islet + "mainObj/itemContainer/gridView/content/cellTempObj(Clone)");
			string box = islet + "isletLevel/pageItemContainer/levels/item1/";
			// Tapping the locked box of level item1 opens it, and openObject replacing
			// unlockObject marks the answer.
			Play.Tap(box + "unlockObject");
			Assert.True(Play.Until(() => GameObject.Find(box + "openObject") != null));
			Assert.Equal("获得奖励", Play.Label("/UiTransmit(Clone)/Alert/showItemsUi/descObj"));
			// Opening the box raises this account's islet points to 12 and its tokens to 30; the
			// tokens are waited for separately.
			Assert.Equal("12", Play.Label(islet + "isletLevel/pointLabel"));
			Assert.True(Play.Until(() => BagManager.msInst.GetIsletTokenNum() == 30));
			// the opened box shows what it gives (IsletRewardUI)
			Play.Tap(box + "openObject");
			string rewards = islet + "isletLevel/isletRewardUI/sliderItemContainer/items/";
			// The reward lines keep their label spacing and an xN count. Item1 and item3 are
			// checked, not item0.
			Assert.Equal("金币    x100", Play.Label(rewards + "item1/itemInfoLabel"));
			Assert.Equal("寻宝令    x30", Play.Label(rewards + "item3/itemInfoLabel"));
			// the shop: 猎龙宝箱 for 20 tokens (islet.exchange)
			Play.Tap(islet + "isletLevel/btnBack");
			Play.Tap(islet + "mainObj/btnShop");
			string cell = islet + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)";
			Assert.True(Play.Until(() => GameObject.Find(cell) != null));
			Play.Tap(cell);
			Assert.Equal("猎龙宝箱", Play.Label(islet + "shopObj/exchangeObj/infoUi/nameObj"));
			// The price label keeps its colour prefix, so the check compares the full markup
			// string.
			Assert.Equal("[FFFFFF]20", Play.Label(islet + "shopObj/exchangeObj/priceObj"));
			Play.Tap(islet + "shopObj/exchangeObj/btnBuy");
			// 30 tokens - 20 = 10 on the point label marks the exchange answer.
			Assert.True(Play.Until(() => Play.Label(islet + "shopObj/pointLabel") == "10"));
			Assert.Equal("购买成功: 猎龙宝箱x1", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// 兑换过的: 100141
			Assert.True(Play.Until(() => IsletManager.msInst.ShopList[0].exchanged == 1));
			// Once the first shop entry reads exchanged == 1, tapping the cell again gives the
			// sold-out alert at once instead of a second exchange.
			Play.Tap(cell);
			Assert.Equal("该物品已兑换完", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
		}
	}

	[Fact]
	public void ShopsSayWhenTheTokensAreShort()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnIslet");
			string islet = Ui + "IsletUI(Clone)/";
			Play.Tap(islet + "mainObj/btnShop");
			Assert.True(Play.Until(() => GameObject.Find(islet + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)") != null));
			Play.Tap(islet + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)");
			Play.Tap(islet + "shopObj/exchangeObj/btnBuy");
			// With too few islet tokens, buy is refused in the same frame with the token shortage
			// alert and no wait.
			Assert.Equal("猎龙币不足", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// The islet screen is closed first, so the dwarf button is tapped from the main
			// screen.
			Play.Tap(islet + "btnClose");
			Play.Tap("/Main/sclContent/content/btnDwarf");
			string dwarf = Ui + "DwarfUI(Clone)/";
			Play.Tap(dwarf + "btnShop");
			Assert.True(Play.Until(() => GameObject.Find(dwarf + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)") != null));
			Play.Tap(dwarf + "shopObj/itemContainer/gridView/content/cellTempObj(Clone)");
			Play.Tap(dwarf + "shopObj/exchangeObj/btnBuy");
			// The dwarf shop refuses in the same way, with its own coin shortage alert.
			Assert.Equal("矮人币不足", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
		}
	}

	[Fact]
	public void OreProducesInACaveWithATeam()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnOre");
			string ore = Ui + "OreMainUI(Clone)/oreObject/itemContainer/gridView/content";
			Assert.True(Play.Until(() => OreManager.msInst.OreLib.CavesList.Count == 2));
			Play.Tap(ore + "/cellTempObj(Clone)/btnProduce");
			// The produce button opens the team screen, and SetTeam's first hero is the team sent
			// to the cave.
			Play.SetTeam();
			// The first cave's force reaching 1500 marks the produce answer. Its efficiency label
			// then shows a higher hourly rate, 5760 against 3960 before.
			Assert.True(Play.Until(() => OreManager.msInst.OreLib.CavesList[0].force == 1500));
			Assert.Equal("产量较高,每小时5760金币", Shown(ore, "efficiencyLabel"));
		}
	}

	[Fact]
	public void OreFightsARivalToTheResult()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnOre");
			string ore = Ui + "OreMainUI(Clone)/";
			Play.Tap(ore + "grabBtn");
			string snatch = ore + "snatchObject/itemContainer/gridView/content/cellTempObj(Clone)/btnSnatch";
			Assert.True(Play.Until(() => GameObject.Find(snatch) != null));
			Play.Tap(snatch);
			Play.SetTeam();
			// The state turning to GS_PVP shows the ore rival fight started after the team was
			// sent.
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVP));
			// ore.startBattle, the PVP battle on the player loop, ore.finBattle
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/contentObj/ore") != null));
			Assert.Equal("矿山胜利", Play.Label("/BattleResultUi(Clone)/contentObj/ore"));
			// After the win the gold is 13500, which is 1500 above the 12000 the gather test
			// implies.
			Assert.Equal(13500, BagManager.msInst.GetMoneyNum());
		}
	}

	[Fact]
	public void ALockedSystemShowsItsLevel()
	{
		using (Play play = new Play())
		{
			// account 4: role 4 at level 2, below the systems' level 3
			play.Login("4");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_Main && GameObject.Find("/Main/profileUi") != null));
			// As in the islet box test, twenty frames settle the main screen before the ore button
			// is tapped.
			PlayerLoop.RunFrames(20, 0.05f);
			Play.Tap("/Main/sclContent/content/btnOre");
			// Role level 2 is below the required 3, so the tap only shows the level alert.
			Assert.Equal("需要等级:3", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// The state staying GS_Main shows that no ore screen opened.
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
		}
	}
}
