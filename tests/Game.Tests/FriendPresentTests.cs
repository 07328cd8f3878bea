/*
 * Covers three flows on the friend and activity screens, each in a fresh Play. The first takes and
 * returns a present, sends a mail after an empty one is refused, accepts an application, then
 * searches and invites. The second claims the single open check-in day. The third, on account 7,
 * is refused the power reward. Cells, Click and AlertIs wrap the grid, the click with frames
 * around it, and the polled alert text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Friends: presents, a mail, accept, find and invite; activity: day check-in, power out of its hours
public class FriendPresentTests
{
	const string Fr = "/UiTransmit(Clone)/parentObject/Friend(Clone)/";
	const string Act = "/UiTransmit(Clone)/parentObject/Activity(Clone)/";
	const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";

	/// <summary>
	/// Converts Play.Cells' objects to transforms so callers can Find children directly.
	/// </summary>
	static Transform[] Cells(string content)
	{
		return Play.Cells(content).Select(c => c.transform).ToArray();
	}

	/// <summary>
	/// A frame before the click lets the cell settle before its button is hit; a frame after lets
	/// the click's handlers run before the caller asserts. The child name is the assert message, so
	/// a failed click names its button.
	/// </summary>
	static void Click(Transform cell, string child)
	{
		PlayerLoop.RunFrame(0.05f);
		Assert.True(cell.Find(child).GetComponent<tk2dUIItem>().SimulateClick(), child);
		PlayerLoop.RunFrame(0.05f);
	}

	/// <summary>
	/// The object is checked before its label is read; the bool from Play.Until is returned so each
	/// caller asserts it.
	/// </summary>
	static bool AlertIs(string text)
	{
		return Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == text);
	}

	[Fact]
	public void PresentsMailAcceptAndInvite()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnFriend");
			string list = Fr + "showList/gridView/content";
			// Exactly two friends are expected, so indexes 0 and 1 below refer to fixed cells.
			Assert.True(Play.Until(() => GameObject.Find(list) != null && Cells(list).Length == 2));
			// 星河送来的体力: 领取 (friends.pickpresent), 回赠 (friends.sendpresent)
			Click(Cells(list)[0], "recvStaminaBtn");
			Assert.True(AlertIs("领取1点体力, 今日已领1次, 还可领19次"));
			// After one pickup the receive button of that friend is hidden.
			Assert.False(Cells(list)[0].Find("recvStaminaBtn").gameObject.activeSelf);
			Click(Cells(list)[0], "sendStaminaBtn");
			Assert.True(AlertIs("已向星河赠送1点体力"));

			// 给好友写信 (mail.send); 空的不发: 100044
			Click(Cells(list)[1], "mailBtn");
			string send = "/UiTransmit(Clone)/Alert/friendmailSendUi/";
			Assert.Equal("流云", Play.Label(send + "nameObj"));
			Play.Tap(send + "sendBtn");
			// Read without polling, so the empty-content refusal must show right after the tap.
			Assert.Equal("邮件内容不能为空", Play.Label(Alert));
			Play.Type(send + "contentObj", "周末一起打副本");
			Play.Tap(send + "sendBtn");
			Assert.True(AlertIs("邮件已发送"));

			// 有好友时也能接受申请 (上限 Role_role.friendmax, 5级 15)
			Assert.Equal("2/15", Play.Label(Fr + "numObj"));
			Play.Tap(Fr + "applyBtn");
			string applies = Fr + "applyUi/itemContainer/gridView/content";
			Click(Cells(applies)[0], "recvBtn");
			Assert.True(AlertIs("已添加好友"));
			Play.Tap(Fr + "friendBtn");
			// Switching back to the friend tab must rebuild the list to three cells, matching the
			// 3/15 count.
			Assert.True(Play.Until(() => Cells(list).Length == 3));
			Assert.Equal("3/15", Play.Label(Fr + "numObj"));

			// 查找 (friends.find) 并邀请 (friends.invite)
			Play.Tap(Fr + "addBtn");
			Play.Type(Fr + "addUi/searchTextObj", "青岚");
			Play.Tap(Fr + "addUi/searchBtn");
			string found = Fr + "addUi/itemContainer/gridView/content";
			Assert.True(Play.Until(() => Cells(found).Length == 1 && Cells(found)[0].Find("infoUi/nameObj").GetComponent<tk2dUILabel>().text == "青岚"));
			Click(Cells(found)[0], "addBtn");
			Assert.True(AlertIs("好友邀请已发送"));
			// addObj turns active on the found cell once the invite went out.
			Assert.True(Cells(found)[0].Find("addObj").gameObject.activeSelf);
			// 查找开关: 再点一次收起查找, 回到推荐 (没有推荐)
			Play.Tap(Fr + "addUi/showSearchBtn");
			// A second tap closes the search again, so the input disappears and the result grid is
			// emptied.
			Play.Tap(Fr + "addUi/showSearchBtn");
			Assert.Null(GameObject.Find(Fr + "addUi/searchTextObj"));
			Assert.Empty(Cells(found));
		}
	}

	[Fact]
	public void DayCheckinTakesTheDay()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => GameObject.Find(Act + "bntGroup/checkinBtn") != null));
			Play.Tap(Act + "bntGroup/checkinBtn");
			string days = Act + "panels/checkinPanel/itemContainer/gridView/content";
			Assert.Equal("12", Play.Label(Act + "panels/checkinPanel/monthObj"));
			// Month 12 has 31 day cells.
			Assert.Equal(31, Cells(days).Length);
			// 登录了本月第1天 (signdays [0]): 只有第1天 (金币200) 可领, 其余30天还不行
			Transform[] open = Cells(days).Where(c => c.Find("norecvObj").gameObject.activeSelf).ToArray();
			Assert.Single(open);
			Assert.Equal("200", open[0].Find("baseItemUi/numLabel").GetComponent<tk2dUILabel>().text);
			// The other thirty are marked as not yet reachable.
			Assert.Equal(30, Cells(days).Count(c => c.Find("noConditonObj").gameObject.activeSelf));
			Click(open[0], "backBtn");
			Assert.True(AlertIs("获得 金币x200"));
			// Assert.Single with a predicate returns the only checked cell, which must be the
			// 200-coin day just claimed.
			Transform done = Assert.Single(Cells(days), c => c.Find("checkedObj").gameObject.activeSelf);
			Assert.Equal("200", done.Find("baseItemUi/numLabel").GetComponent<tk2dUILabel>().text);
		}
	}

	[Fact]
	public void PowerOutsideItsHoursIsRefused()
	{
		using (Play play = new Play())
		{
			// 账号7: 服务器时间 09:26
			play.ToMain("7");
			Play.Tap("/Main/menuUi/objFeature/btnActivity");
			Assert.True(Play.Until(() => GameObject.Find(Act + "bntGroup/powerBtn") != null));
			Play.Tap(Act + "bntGroup/powerBtn");
			Assert.True(Play.Until(() => GameObject.Find(Act + "panels/powerPanel/recvBtn") != null));
			Play.Tap(Act + "panels/powerPanel/recvBtn");
			// The refusal is read immediately, without waiting for a reply.
			Assert.Equal("现在不是领取体力的时间(12:00-14:00, 20:00-22:00)", Play.Label(Alert));
		}
	}
}
