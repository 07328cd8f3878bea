using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The bag from the main screen: storage.get fills the four tabs; a cell shows its panel; sell, a box's choice (its tips),
// a fragment short of its count can't fuse, nor one short of gold (the alert offers the gold bags, used all).
public class BagTests
{
	const string Bag = "/UiTransmit(Clone)/parentObject/BagUi(Clone)";

	/// <summary>
	/// GetComponentsInChildren without includeInactive skips inactive cells, so only shown cells
	/// count.
	/// </summary>
	static int Cells()
	{
		int n = 0;
		foreach (BagItemUi c in GameObject.Find(Bag + "/itemContainer/gridView/content").GetComponentsInChildren<BagItemUi>()) n++;
		return n;
	}

	[Fact]
	public void TabsShowTheServersItemsAndTooFewFragmentsDontFuse()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnBag");
			Assert.True(Play.Until(() => GameObject.Find(Bag) != null));
			// props: the usable ones by id downwards (秘银箱 shown), then the rename card
			Assert.Equal(6, Cells());
			Assert.Equal("秘银箱", Play.Label(Bag + "/propItemUi/infoUi/nameObj"));
			Play.Tap(Bag + "/toggleBtnGroup/equipTab");
			// A stack of two swords is one cell; the second cell is another item.
			Assert.Equal(2, Cells());
			Assert.Equal("铁剑", Play.Label(Bag + "/equipItemUi/infoUi/nameObj"));
			// its attributes by name (Equip_equip hpbase, phyatk), as the battle reads them
			Assert.Equal("生命 +20\n物攻 +3", Play.Label(Bag + "/equipItemUi/infoUi/usedescObj"));
			// two swords (a stack, gid 0): max is both, one less sells one (storage.sell)
			Play.Tap(Bag + "/equipItemUi/sellBtn");
			Play.Tap(Bag + "/sellUi/maxBtn");
			Assert.Equal("2/2", Play.Label(Bag + "/sellUi/numObj"));
			// 100 per sword: two give 200, one gives 100.
			Assert.Equal("200", Play.Label(Bag + "/sellUi/priceObj"));
			Play.Tap(Bag + "/sellUi/decBtn");
			Assert.Equal("1/2", Play.Label(Bag + "/sellUi/numObj"));
			Assert.Equal("100", Play.Label(Bag + "/sellUi/priceObj"));
			Play.Tap(Bag + "/sellUi/sellBtn");
			// 12100 is the 12000 before the sale plus one sword at 100.
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 12100));
			Assert.Equal("出售成功", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// the box: its second choice pressed shows its tips, okBtn opens it with that one (storage.use)
			Play.Tap(Bag + "/toggleBtnGroup/propTab");
			Play.Tap(Bag + "/propItemUi/useBtn");
			GameObject.Find(Bag + "/boxSelUi/itemContainer/gridView/content").GetComponentsInChildren<BaseItemUi>()[1].GetComponent<tk2dUIItem>().SimulateClick();
			Assert.Equal("铁盔", Play.Label("/ItemTipsUi(Clone)/topObj/nameObj"));
			Play.Tap(Bag + "/boxSelUi/okBtn");
			// the reply (its message) comes after the item pushes
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/Alert/alertMsgItem") != null && Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh") == "获得铁盔"));
			Assert.Equal(1, BagManager.msInst.GetItemById(2000003).num);
			Assert.Equal("钱袋", Play.Label(Bag + "/propItemUi/infoUi/nameObj"));
			// Label text keeps the NGUI colour codes; only their size is ignored by the label
			// measurement.
			Assert.Equal("[533D30]拥有[-][018031] 3 [-][533D30]件[-]", Play.Label(Bag + "/propItemUi/infoUi/numObj"));
			Play.Tap(Bag + "/toggleBtnGroup/equipTab");
			// The opened 铁盔 adds one equipment cell to the two before.
			Assert.Equal(3, Cells());
			Play.Tap(Bag + "/toggleBtnGroup/runeTab");
			Assert.Equal("力量符文", Play.Label(Bag + "/runeItemUi/infoUi/nameObj"));
			// fragments: 战靴碎片 6/5 can fuse and comes first; fusing it (storage.fuse, itemchange) leaves one and adds the boots
			Play.Tap(Bag + "/toggleBtnGroup/fragmentTab");
			Assert.Equal(3, Cells());
			Assert.Equal("战靴碎片", Play.Label(Bag + "/fragmentUi/infoUi/nameObj"));
			Play.Tap(Bag + "/fragmentUi/fuseBtn");
			Assert.Equal("6/5", Play.Label(Bag + "/fuseUi/numObj"));
			Play.Tap(Bag + "/fuseUi/fuseBtn");
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(2000005) != null && BagManager.msInst.GetItemById(2000005).num == 1));
			// Five frames pass before the alert text is read.
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("合成成功", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// 6 fragments less the 5 used leave 1.
			Assert.Equal(1, BagManager.msInst.GetItemById(4000012).num);
			// now neither fragment has enough: the fuse panel refuses with 100080
			Play.Tap(Bag + "/fragmentUi/fuseBtn");
			Play.Tap(Bag + "/fuseUi/fuseBtn");
			// EndsWith because the text starts with the fragment's name.
			Assert.EndsWith("数量不足, 无法合成", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Tap(Bag + "/fuseUi/closeBtn");
			// 秘银甲碎片 (2/2, now first) needs 20000 gold: the alert offers the three gold bags, and uses them all
			GameObject.Find(Bag + "/itemContainer/gridView/content").GetComponentsInChildren<BagItemUi>()[0].GetComponent<tk2dUIItem>().SimulateClick();
			Play.Tap(Bag + "/fragmentUi/fuseBtn");
			Play.Tap(Bag + "/fuseUi/fuseBtn");
			Assert.Equal("金币不足, 使用下列物品可获得[-][FBC912]1500[-]金币", Play.Label("/UiTransmit(Clone)/Alert/useItemAlertUi/descObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/useItemAlertUi/btnsObj/confirmBtn");
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 13500));
			Play.Tap(Bag + "/toggleBtnGroup/equipTab");
			Assert.Equal(4, Cells());
		}
	}

	// the tab's cells in grid order, by their icons (the items' heads)
	static List<string> Heads()
	{
		// Sprite names identify items because icons are named by item id.
		return Play.Cells(Bag + "/itemContainer/gridView/content").Select(c => c.GetComponent<BagItemUi>().iconSprite.CurrentSprite.name).ToList();
	}

	// Each tab's order and items: props the usable ones by id downwards, then the rest; fragments (of equipment or props,
	// not heroes) those enough to fuse first, then by count; runes only those on no hero (剑士's mounted first, hero.mountrune)
	[Fact]
	public void TabsKeepTheirItemsInTheirOrder()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			const string Hero = "/UiTransmit(Clone)/parentObject/HeroUi(Clone)", Detail = Hero + "/cardDetailObj";
			Play.Tap("/Main/menuUi/objFeature/btnCard");
			Assert.True(Play.Until(() => GameObject.Find(Hero + "/cardInfoObj/gridViewItemContainer/gridView/content") != null));
			// Find gives null if no card is 剑士, and the click then throws.
			new List<HeroInfoUI>(GameObject.Find(Hero + "/cardInfoObj/gridViewItemContainer/gridView/content").GetComponentsInChildren<HeroInfoUI>()).Find(c => c.heroName.text == "剑士").GetComponent<tk2dUIItem>().SimulateClick();
			PlayerLoop.RunFrames(5, 0.05f);
			Play.Tap(Detail + "/mainUi/toggleGroup/runeTab");
			Play.Tap(Detail + "/mainUi/slotRuneUi/slotItemContainer/slot0");
			Play.Tap(Detail + "/cardRuneSlotUI/mountedRuneObj/mountBtn");
			Assert.True(Play.Until(() => GameObject.Find(Detail + "/mainUi/slotRuneUi/slotItemContainer/slot0/equipedObj") != null));
			Play.Tap(Detail + "/btnClose");
			Play.Tap(Hero + "/closeItem");
			Play.Tap("/Main/menuUi/objFeature/btnBag");
			Assert.True(Play.Until(() => GameObject.Find(Bag) != null));
			// usable: 秘银箱 5000122, 钱袋 5000120, 装备箱 5000100, 小体力药 5000011; then 改名卡 and 符文精华 (either order)
			List<string> props = Heads(), rest = props.GetRange(4, 2);
			Assert.Equal(new[] { "head_5000122", "icon_5000120", "head_5000100", "icon_5000011" }, props.GetRange(0, 4));
			rest.Sort();
			Assert.Equal(new[] { "icon_5000124", "icon_rename" }, rest);
			// 战靴碎片 6/5 and 秘银甲碎片 2/2 can fuse, 铁盔碎片 3/5 can't; 弓手碎片 and 剑士碎片 stay out
			Play.Tap(Bag + "/toggleBtnGroup/fragmentTab");
			Assert.Equal(new[] { "head_4000012", "head_5000121", "head_4000011" }, Heads());
			Play.Tap(Bag + "/toggleBtnGroup/runeTab");
			// The one rune went onto 剑士 above, so the tab is empty and its info panel is not
			// active.
			Assert.Empty(Heads());
			Assert.Null(GameObject.Find(Bag + "/runeItemUi"));
		}
	}
}
