using Xunit;

// Ore, islet, dwarf, augury and illustrations from the main screen through the stand-in
public class OreTests
{
	const string Ui = "/UiTransmit(Clone)/parentObject/";

	[Fact]
	public void AuguryShowsTheStageAndWhatAnAuguryGives()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnCapsule");
			Assert.True(Play.Until(() => RuneManager.msInst.AuguryStage == 1));
			Assert.Equal("初窥星象", Play.Label(Ui + "AuguryUI(Clone)/lblStage"));
			Assert.Equal("卜算价格: 1000金币", Play.Label(Ui + "AuguryUI(Clone)/lblPrice"));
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
			Assert.Equal(2, Play.At<tk2dUIToggleButtonGroup>(ill + "categoryScrollView/content").ToggleBtns.Length);
			Assert.Equal(1, Play.At<tk2dUIGridView>(ill + "characterGridView").numberOfCols);
			Assert.Equal("山魈王", Play.Label(ill + "characterGridView/content/cellTempObj(Clone)/lblName"));
			Play.At<tk2dUIToggleButtonGroup>(ill + "categoryScrollView/content").ToggleBtns[1].uiItem.SimulateClick();
			Assert.Equal(2, Play.At<tk2dUIGridView>(ill + "characterGridView").numberOfCols);
			Play.Tap(ill + "characterGridView/content/cellTempObj(Clone)");
			Assert.Equal("小山精", Play.Label("/UiTransmit(Clone)/Alert/monsterDetailUi/lblName"));
			Assert.Equal("单体", Play.Label("/UiTransmit(Clone)/Alert/monsterDetailUi/lblActScope"));
		}
	}
}
