/*
 * Drives the mail, mail friend tab and chat screens and compares cell titles and toast text,
 * polling with Play.Until for each server answer. Text reads a named child label of a cell, and
 * ToMailFriendTab logs in, opens mail's friend tab and returns the request list path. Toasts are
 * read through the single Alert path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Friends, mail, chat, activity, missions, notifications from the main screen through the stand-in
public class SocialTests
{
	/// <summary>
	/// Ends with a slash, so a screen name is appended directly.
	/// </summary>
	const string Screens = "/UiTransmit(Clone)/parentObject/";
	/// <summary>
	/// Path of the short message label that every toast assertion reads.
	/// </summary>
	const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";

	/// <summary>
	/// Reads the label of a named child and throws when the child or its label is missing.
	/// </summary>
	static string Text(GameObject go, string child)
	{
		return go.transform.Find(child).GetComponent<tk2dUILabel>().text;
	}

	[Fact]
	public void MailReadsTheGiftMailAndDeletesTheMarkedOne()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnMail");
			string list = Screens + "Mail(Clone)/systemUi/itemContainer/gridView/content";
			// Waits for the list to exist and then for exactly three mails.
			Assert.True(Play.Until(() => GameObject.Find(list) != null && Play.Cells(list).Length == 3));
			// 未读在前: 开服礼物, mail.new 推来的信, 已读的公告
			Assert.Equal(new[] { "欢迎来到晨曦", "好友来信", "维护公告" }, Play.Cells(list).Select(c => Text(c, "titleObj")));
			// Opening the gift mail shows its reward toast and its detail view.
			Assert.True(Play.Cells(list)[0].GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null));
			Assert.Equal("获得 金币x500", Play.Label(Alert));
			Assert.Equal("欢迎来到晨曦", Play.Label(Screens + "Mail(Clone)/systemUi/detailUi/titleObj"));
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(6000001u).num == 12500));
			Play.Tap(Screens + "Mail(Clone)/systemUi/detailUi/closeBtn");

			// 没选就删: 100100
			Play.Tap(Screens + "Mail(Clone)/systemUi/delBtn");
			Assert.Equal("请先选择要删除的邮件", Play.Label(Alert));
			Play.Tap(Screens + "Mail(Clone)/systemUi/delTopBtn");
			// The opened gift mail now sorts after the unread mail.
			Assert.Equal(new[] { "好友来信", "欢迎来到晨曦", "维护公告" }, Play.Cells(list).Select(c => Text(c, "titleObj")));
			// The third cell, the read notice, is selected for deletion.
			Assert.True(Play.Cells(list)[2].GetComponent<tk2dUIItem>().SimulateClick());
			Play.Tap(Screens + "Mail(Clone)/systemUi/delBtn");
			Assert.True(Play.Until(() => Play.Cells(list).Length == 2));
			Play.Tap(Screens + "Mail(Clone)/systemUi/cancelBtn");
			// Cancel leaves the remaining two mails in their order.
			Assert.Equal(new[] { "好友来信", "欢迎来到晨曦" }, Play.Cells(list).Select(c => Text(c, "titleObj")));
		}
	}

	// 邮件的好友页, 返回申请列表的路径
	static string ToMailFriendTab(Play play)
	{
		// Each caller starts from login, so this helper begins with ToMain.
		play.ToMain();
		Play.Tap("/Main/menuUi/objFeature/btnMail");
		Assert.True(Play.Until(() => GameObject.Find(Screens + "Mail(Clone)") != null));
		Play.Tap(Screens + "Mail(Clone)/friendBtn");
		return Screens + "Mail(Clone)/friendUi/itemContainer/gridView/content";
	}

	[Fact]
	public void MailFriendTabAcceptsTheRequest()
	{
		using (Play play = new Play())
		{
			// 登录时推来的晓月的申请
			string list = ToMailFriendTab(play);
			// Single also asserts that exactly one request is listed.
			Assert.Equal("晓月申请加你为好友", Text(Play.Cells(list).Single(), "descObj"));
			// The accept button path is built from the cell's own name, since the cells are
			// clones.
			Play.Tap(list + "/" + Play.Cells(list)[0].name + "/recvBtn");
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "已添加好友"));
			Assert.Empty(Play.Cells(list));
		}
	}

	[Fact]
	public void MailFriendTabDeletesATickedRequestByRefusingIt()
	{
		using (Play play = new Play())
		{
			string list = ToMailFriendTab(play);
			// Select mode is turned on first, and tapping a cell then ticks its selObj.
			Play.Tap(Screens + "Mail(Clone)/friendUi/delTopBtn");
			Play.Tap(list + "/" + Play.Cells(list)[0].name);
			Assert.True(Play.Cells(list)[0].transform.Find("selObj").gameObject.activeSelf);
			Play.Tap(Screens + "Mail(Clone)/friendUi/delBtn");
			// Deleting a ticked request goes through refusing it, after which the list is empty.
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "成功移除记录"));
			Assert.Empty(Play.Cells(list));
		}
	}

	[Fact]
	public void ChatLoadsTheHistorySendsWhatWasTypedAndInvitesASender()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnChat");
			string list = "/Chat(Clone)/gridView/content";
			// Two history messages load before anything is sent.
			Assert.True(Play.Until(() => GameObject.Find(list) != null && Play.Cells(list).Length == 2));
			Assert.StartsWith("[00AAE7]星河[-][5F453A]:有人一起打副本吗[-]", Text(Play.Cells(list)[0], "lblMessage"));

			// 超过120个字: 100103, 不发
			Play.Type("/Chat(Clone)/txtInput", new string('a', 121));
			Play.Tap("/Chat(Clone)/sendBtn");
			Assert.Equal("聊天内容不能超过120个字", Play.Label(Alert));
			Play.Type("/Chat(Clone)/txtInput", "晚上八点集合");
			Play.Tap("/Chat(Clone)/sendBtn");
			// 星河把打的字说回来 (chat.post 之后 chat.newmsg, chat.get), 时间在前两条之后; 不是今天的消息显示日期
			Assert.True(Play.Until(() => Play.Cells(list).Length == 4));
			// The third cell holds the echoed text with a date suffix, as it isn't from today.
			Assert.Equal("[00AAE7]星河[-][5F453A]:晚上八点集合[-][987C70](2020:12:31)[-]", Text(Play.Cells(list)[2], "lblMessage"));

			// Tapping another player's message offers to add them as a friend.
			Assert.True(Play.Cells(list)[0].GetComponent<tk2dUIItem>().SimulateClick());
			Assert.Equal("加星河为好友?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "好友邀请已发送"));
		}
	}
}
