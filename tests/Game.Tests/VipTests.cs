using UnityEngine;
using Xunit;

public class VipTests
{
	const string Act = "/UiTransmit(Clone)/parentObject/Activity(Clone)/";

	[Fact]
	public void AVipRoleTakesItsLevelGift()
	{
		using (Play play = new Play())
		{
			// account 6: 30 charged ingots (6000005) make VIP 2; the VIP 1 gift is taken already
			play.ToMain("6");
			// The level comes from the account's charge; the gift panel below must show the same
			// level.
			Assert.Equal(2, RoleManager.msInst.RoleInfo.vip);
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => GameObject.Find(Act + "bntGroup/vipGiftBtn") != null));
			Play.Tap(Act + "bntGroup/vipGiftBtn");
			string gift = Act + "panels/vipGiftPanel/";
			Assert.Equal("2", Play.At<tk2dTextMesh>(gift + "vipObj").text);
			Assert.Equal("VIP2特权: 每日领取金币1000", Play.Label(gift + "descObj"));
			Play.Tap(gift + "recvBtn");
			// The reward comes back from the server, so the ingot count is polled rather than read
			// at once.
			Assert.True(Play.Until(() => BagManager.msInst.GetIngotNum() == 350));
			// the next level's gift is not reached: charge for it
			Assert.Equal("3", Play.At<tk2dTextMesh>(gift + "vipObj").text);
			// Past the reached level, the purchase button takes the receive button's place.
			Assert.NotNull(GameObject.Find(gift + "purchaseBtn"));
			Assert.Null(GameObject.Find(gift + "recvBtn"));
		}
	}
}
