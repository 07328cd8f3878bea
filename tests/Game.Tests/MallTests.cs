/*
 * Drives the mall through tapped paths and cell lookups by displayed name, checking quantity
 * limits, prices, charge prompts and the ingot balance. Cell finds a shop cell by its name text
 * and TapCell clicks it and runs a frame so that the quantity panel is open for the next read. The
 * tests start from 300 ingots: buys lower the balance by the price, and refused or unpaid
 * purchases leave it at 300.
 */
using UnityEngine;
using Xunit;

public class MallTests
{
	const string Mall = "/UiTransmit(Clone)/parentObject/Mall(Clone)";
	/// <summary>
	/// The quantity panel that opens after tapping a shop cell or a top-bar button.
	/// </summary>
	const string Qty = Mall + "/mallShopUi/mallQunitityUi";
	const string Alert = "/UiTransmit(Clone)/Alert";

	// the shop cell showing an item (the grid reuses cells, so by what it shows, not by child order)
	static Transform Cell(string name)
	{
		// GetComponentsInChildren skips inactive objects by default, so parked cells are not
		// matched; null comes back when no active cell shows the name, and TapCell then throws.
		foreach (MallShopCellUi c in Play.At<Transform>(Mall + "/mallShopUi/gridView/contentContainer").GetComponentsInChildren<MallShopCellUi>())
			if (c.nameTextMesh.text == name) return c.transform;
		return null;
	}

	static void TapCell(string name)
	{
		Assert.True(Cell(name).GetComponent<tk2dUIItem>().SimulateClick());
		// One frame lets the click open the quantity panel before the caller reads it.
		PlayerLoop.RunFrame(0.05f);
	}

	[Fact]
	public void ShopListsTheRowsAndBuysWithAQuantity()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnMall");
			Assert.True(Play.Until(() => GameObject.Find(Mall + "/shopBtn") != null));
			Play.Tap(Mall + "/shopBtn");
			// Exactly ten active shop cells must be present once the shop tab opens.
			Assert.Equal(10, Play.At<Transform>(Mall + "/mallShopUi/gridView/contentContainer").GetComponentsInChildren<MallShopCellUi>().Length);
			Assert.Equal("20", Cell("小体力药").Find("priceTextMesh").GetComponent<tk2dUILabel>().text);
			TapCell("小体力药");
			Assert.Equal("小体力药", Play.Label(Qty + "/lblName"));
			// no charge yet (no Vip_vip level reached): VIP 0 buys one a day, so +10 stays at 1
			Play.Tap(Qty + "/btnAdd10");
			// Adding ten is held at the daily limit of one.
			Assert.Equal("1", Play.Label(Qty + "/lblValue"));
			// One unit at 20 ingots comes to a price of 20.
			Assert.Equal("20", Play.Label(Qty + "/lblPrice"));
			Play.Tap(Qty + "/btnConfirm");
			Assert.True(Play.Until(() => GameObject.Find(Alert + "/alertMsgItem") != null));
			Assert.Equal("购买成功: 小体力药x1", Play.Label(Alert + "/alertMsgItem/txtMesh"));
			// Traced: 300 ingots minus 1 × 20 leaves 280.
			Assert.True(Play.Until(() => BagManager.msInst.GetIngotNum() == 280));
		}
	}

	// the top bar's gold, vitality and stamina buttons open the shop on the item each names (5000007, 5000016, 5000019)
	[Fact]
	public void TopBarButtonsOpenTheShopOnTheirItem()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/profileUi/titleObj/moneyBtn");
			Assert.True(Play.Until(() => GameObject.Find(Qty) != null));
			Assert.Equal("钱袋", Play.Label(Qty + "/lblName"));
			Play.Tap(Qty + "/btnConfirm");
			// Confirming without changing the quantity raises the bag count of that item to 4.
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(5000120).num == 4));
			// Each pair holds a top-bar button name and the item its panel should show; the mall
			// is closed first, and the main state is checked before the next tap.
			foreach (string[] bar in new[] { new[] { "vitalityBtn", "小体力药" }, new[] { "staminaBtn", "小耐力药" } })
			{
				Play.Tap(Mall + "/btnClose");
				Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
				Play.Tap("/Main/profileUi/titleObj/" + bar[0]);
				Assert.True(Play.Until(() => GameObject.Find(Qty) != null));
				Assert.Equal(bar[1], Play.Label(Qty + "/lblName"));
			}
		}
	}

	[Fact]
	public void TooFewIngotsAsksToChargeAndTheTestChargeEndsUnpaid()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnMall");
			Assert.True(Play.Until(() => GameObject.Find(Mall + "/shopBtn") != null));
			Play.Tap(Mall + "/shopBtn");
			// The price label carries color tags, and 500 is more than the 300 ingots held.
			Assert.Equal("[D95E51]500[-]", Cell("中体力药").Find("priceTextMesh").GetComponent<tk2dUILabel>().text);
			TapCell("中体力药");
			Play.Tap(Qty + "/btnConfirm");
			Assert.Equal("元宝不足, 是否充值?", Play.Label(Alert + "/alertItem/contentObj"));
			// The second button of the alert grid accepts the offer to charge.
			Assert.True(Play.At<Transform>(Alert + "/alertItem/grid").GetChild(1).GetComponent<tk2dUIItem>().SimulateClick());
			PlayerLoop.RunFrame(0.05f);
			// The charge options sit in a list; the first one is checked by name and bought.
			Transform pays = Play.At<Transform>(Alert + "/mallPurchaseAdUi/itemContainer/gridView/contentContainer");
			Assert.Equal("60元宝", pays.GetChild(0).Find("nameObj").GetComponent<tk2dUILabel>().text);
			Assert.True(pays.GetChild(0).Find("buyBtn").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => GameObject.Find(Alert + "/alertItem") != null && Play.Label(Alert + "/alertItem/contentObj") == "未支付, 充值未完成"));
			// The unpaid charge leaves the balance at 300.
			Assert.Equal(300, BagManager.msInst.GetIngotNum());
		}
	}

	[Fact]
	public void TheShopKeepsToTheVipLimit()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// VIP 0 buys one a day; the buy log (storage.get) has one already: the cell is sold out, the top bar's stamina button still offers one
			Play.Tap("/Main/profileUi/titleObj/staminaBtn");
			Assert.True(Play.Until(() => GameObject.Find(Qty + "/lblName") != null));
			Assert.Equal("小耐力药", Play.Label(Qty + "/lblName"));
			// The shop cell is sold out and its limit text is empty, while the top bar still
			// opened the panel.
			Assert.True(Cell("小耐力药").Find("selloutObj").gameObject.activeSelf);
			Assert.Equal("", Cell("小耐力药").GetComponent<MallShopCellUi>().limitTextMesh.text);
			Play.Tap(Qty + "/btnConfirm");
			// Confirming is refused by the VIP limit, and no ingots are spent.
			Assert.Equal("已达到VIP购买次数上限", Play.Label(Alert + "/alertItem/contentObj"));
			Assert.Equal(300, BagManager.msInst.GetIngotNum());
		}
	}

	[Fact]
	public void AChannelChargeEndsUnpaid()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// the platform a channel build (GAME_PLATFORM=UC) has from the start; the login here is the Test one
			LoginManager.msInst.mPlatform = PlatformType.UC;
			Play.Tap("/Main/menuUi/objFeature/btnMall");
			Assert.True(Play.Until(() => GameObject.Find(Mall + "/shopBtn") != null));
			Play.Tap(Mall + "/shopBtn");
			TapCell("中体力药");
			Play.Tap(Qty + "/btnConfirm");
			Assert.True(Play.At<Transform>(Alert + "/alertItem/grid").GetChild(1).GetComponent<tk2dUIItem>().SimulateClick());
			PlayerLoop.RunFrame(0.05f);
			Transform pays = Play.At<Transform>(Alert + "/mallPurchaseAdUi/itemContainer/gridView/contentContainer");
			Assert.True(pays.GetChild(0).Find("buyBtn").GetComponent<tk2dUIItem>().SimulateClick());
			// charge.open_uc gives the order, the channel's billing answers not paid: no ingots, no success alert
			Assert.True(Play.Until(() => Network.msInst.ReqQueue.RequestingMsgs.Count == 0));
			PlayerLoop.RunFrames(20, 0.05f);
			Assert.Null(GameObject.Find(Alert + "/alertItem"));
			Assert.Equal(300, BagManager.msInst.GetIngotNum());
		}
	}
	[Fact]
	public void AGiftOfTheStripIsTakenByItsLog()
	{
		using (Play play = new Play())
		{
			// account 6: its gift log (storage.giftlog) has 金币礼包 taken
			play.ToMain("6");
			Play.Tap("/Main/menuUi/objFeature/btnMall");
			// Also waits for the request queue to empty, so the gift log is in before the shop
			// opens.
			Assert.True(Play.Until(() => GameObject.Find(Mall + "/shopBtn") != null && Network.msInst.ReqQueue.RequestingMsgs.Count == 0));
			Play.Tap(Mall + "/shopBtn");
			string strip = Mall + "/mallShopUi/mallGiftUi/gridView/contentContainer";
			MallGiftCellUi[] gifts = Play.At<Transform>(strip).GetComponentsInChildren<MallGiftCellUi>();
			// Only one gift cell is left, the one not in the log.
			Assert.Single(gifts);
			Assert.Equal("超值礼包", gifts[0].nameTextMesh.text);
			Assert.Equal("50", gifts[0].priceTextMesh.text);
			// 截止 2037-01-01 00:00 (北京时间), 服务器时间 2026-12-23 12:26:40
			Assert.StartsWith("还可购买1次\n剩余时间87875:33:", gifts[0].limitTextMesh.text);
			Assert.True(gifts[0].btnBuy.SimulateClick());
			// Traced: 300 ingots minus the gift's price of 50 leaves 250.
			Assert.True(Play.Until(() => BagManager.msInst.GetIngotNum() == 250));
			// After its one allowed purchase the gift drops out of the strip.
			Assert.Empty(Play.At<Transform>(strip).GetComponentsInChildren<MallGiftCellUi>());
		}
	}
}
