/*
 * Walks the friend screen from the main screen's badge to deletion and invite refusal. The test
 * checks the two friends' order and level, expects a refusal when deleting with nothing ticked,
 * then ticks one and deletes it. Finally it refuses the pending application and expects both the
 * list and the new-invite marker to clear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Friends from the main screen's friend button through the stand-in
public class FriendTests
{
	const string Fr = "/UiTransmit(Clone)/parentObject/Friend(Clone)/";
	const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";

	[Fact]
	public void FriendListShowsTheFriendsAndDeletesTheTickedOne()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// 好友申请的红点
			Assert.True(Play.Until(() => GameObject.Find("/Main/menuUi/objFeature/btnFriend/friendNewInviteObj") != null));
			Play.Tap("/Main/menuUi/objFeature/btnFriend");
			string list = Fr + "showList/gridView/content";
			Assert.True(Play.Until(() => GameObject.Find(list) != null && Play.Cells(list).Length == 2));
			// Order matters: 星河 first, then 流云.
			Assert.Equal(new[] { "星河", "流云" }, Play.Cells(list).Select(c => c.transform.Find("infoUi/nameObj").GetComponent<tk2dUILabel>().text));
			Assert.Equal("Lv12", Play.Cells(list)[0].transform.Find("infoUi/levelObj").GetComponent<tk2dUILabel>().text);

			// 没勾就删: 100102
			Play.Tap(Fr + "delBtn");
			Play.Tap(Fr + "delUi/delBtn");
			Assert.Equal("请先选择要删除的好友", Play.Label(Alert));
			string dels = Fr + "delUi/itemContainer/gridView/content";
			// Ticking cell 1 targets 流云, and its delObj becomes the visible tick.
			Assert.True(Play.Cells(dels)[1].GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Cells(dels)[1].transform.Find("delObj").gameObject.activeSelf);
			Play.Tap(Fr + "delUi/delBtn");
			// The delete grid is polled down to one cell before the alert and main list are
			// checked.
			Assert.True(Play.Until(() => Play.Cells(dels).Length == 1));
			Assert.Equal("删除好友成功", Play.Label(Alert));
			Play.Tap(Fr + "delUi/closeBtn");
			Assert.Equal(new[] { "星河" }, Play.Cells(list).Select(c => c.transform.Find("infoUi/nameObj").GetComponent<tk2dUILabel>().text));

			// 登录时推来的好友申请 (friends.newinvite): 申请列表里有晓月, 拒绝 (friends.refuse)
			Assert.True(GameObject.Find(Fr + "friendInviteNewObj") != null);
			Play.Tap(Fr + "applyBtn");
			string applies = Fr + "applyUi/itemContainer/gridView/content";
			Assert.Equal("晓月申请加你为好友", Play.Cells(applies)[0].transform.Find("descObj").GetComponent<tk2dUILabel>().text);
			// Play.Tap takes a path, so it is built from the first cell's own clone name.
			Play.Tap(applies + "/" + Play.Cells(applies)[0].name + "/cancelBtn");
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "已拒绝好友申请"));
			Assert.Empty(Play.Cells(applies));
			// With the last application refused, the screen's new-invite marker is gone.
			Assert.Null(GameObject.Find(Fr + "friendInviteNewObj"));
		}
	}
}
