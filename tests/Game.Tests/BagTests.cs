using UnityEngine;
using Xunit;

// The bag from the main screen: storage.get fills the four tabs; a cell shows its panel; a fragment short of its count can't fuse.
public class BagTests
{
	const string Bag = "/UiTransmit(Clone)/parentObject/BagUi(Clone)";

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
			// props: the equipment box (sorted first and shown), the rename card, the vitality potion
			Assert.Equal(3, Cells());
			Assert.Equal("装备箱", Play.Label(Bag + "/propItemUi/infoUi/nameObj"));
			Play.Tap(Bag + "/toggleBtnGroup/equipTab");
			Assert.Equal(2, Cells());
			Assert.Equal("铁剑", Play.Label(Bag + "/equipItemUi/infoUi/nameObj"));
			Play.Tap(Bag + "/toggleBtnGroup/runeTab");
			Assert.Equal("力量符文", Play.Label(Bag + "/runeItemUi/infoUi/nameObj"));
			// fragments: 战靴碎片 6/5 can fuse and comes first; fusing it (storage.fuse, itemchange) leaves one and adds the boots
			Play.Tap(Bag + "/toggleBtnGroup/fragmentTab");
			Assert.Equal(2, Cells());
			Assert.Equal("战靴碎片", Play.Label(Bag + "/fragmentUi/infoUi/nameObj"));
			Play.Tap(Bag + "/fragmentUi/fuseBtn");
			Assert.Equal("6/5", Play.Label(Bag + "/fuseUi/numObj"));
			Play.Tap(Bag + "/fuseUi/fuseBtn");
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(2000005) != null && BagManager.msInst.GetItemById(2000005).num == 1));
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("合成成功", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Assert.Equal(1, BagManager.msInst.GetItemById(4000012).num);
			// now neither fragment has enough: the fuse panel refuses with 100080
			Play.Tap(Bag + "/fragmentUi/fuseBtn");
			Play.Tap(Bag + "/fuseUi/fuseBtn");
			Assert.EndsWith("数量不足, 无法合成", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Tap(Bag + "/fuseUi/closeBtn");
			Play.Tap(Bag + "/toggleBtnGroup/equipTab");
			Assert.Equal(3, Cells());
		}
	}
}
