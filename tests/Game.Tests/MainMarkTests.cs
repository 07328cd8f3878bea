/*
 * Drives the game from the main screen through the mail list and then the friend request list. It
 * checks that the mail and friend marks on the main screen stay while any mail is unread or any
 * request is pending, and that both go once the last request is refused. Cells lists a grid's
 * shown children in child order, and Cell picks the one whose titleObj label has a given title.
 * Play does the login, the taps and the frame-stepping waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main screen's marks for unread mail (mail.get, the mail.new push) and friend requests (friends.newinvite)
public class MainMarkTests
{
	const string Scr = "/UiTransmit(Clone)/parentObject/";
	const string MailMark = "/Main/menuUi/objFeature/btnMail/newMailObj";
	const string Alert = "/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh";
	const string FriendMark = "/Main/menuUi/objFeature/btnFriend/friendNewInviteObj";

	/// <summary>
	/// Only active children count, so hidden cells left under the content are ignored. The result
	/// is in transform child order, unlike Play.Cells, which sorts by row and column.
	/// </summary>
	static GameObject[] Cells(string content)
	{
		Transform t = GameObject.Find(content).transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Where(c => c.activeSelf).ToArray();
	}

	static GameObject Cell(string content, string title)
	{
		// First throws when no shown cell carries that title, so a missing mail fails the test at
		// this step rather than later.
		return Cells(content).First(c => c.transform.Find("titleObj").GetComponent<tk2dUILabel>().text == title);
	}

	[Fact]
	public void MarksShowUntilTheMailsAreReadAndTheRequestRefused()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// Both marks must be up after login, before anything is read, or the later checks that
			// they stay would prove nothing.
			Assert.True(Play.Until(() => GameObject.Find(MailMark) != null && GameObject.Find(FriendMark) != null));
			Play.Tap("/Main/menuUi/objFeature/btnMail");
			string list = Scr + "Mail(Clone)/systemUi/itemContainer/gridView/content";
			// Waits for the list object and exactly three shown mail cells, which is the sign that
			// the mail list answer has been applied.
			Assert.True(Play.Until(() => GameObject.Find(list) != null && Cells(list).Length == 3));
			// 读了开服礼物, 推来的信还没读: 红点还在
			Assert.True(Cell(list, "欢迎来到晨曦").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => GameObject.Find(Alert) != null && Play.Label(Alert) == "获得 金币x500"));
			Assert.NotNull(GameObject.Find(MailMark));
			Play.Tap(Scr + "Mail(Clone)/systemUi/detailUi/closeBtn");
			Assert.True(Cell(list, "好友来信").GetComponent<tk2dUIItem>().SimulateClick());
			Assert.True(Play.Until(() => !MailManager.msInst.hasSystemNewMail));
			// 邮件的好友页里还有晓月的申请: 红点还在
			Assert.NotNull(GameObject.Find(MailMark));
			Play.Tap(Scr + "Mail(Clone)/systemUi/detailUi/closeBtn");
			Play.Tap(Scr + "Mail(Clone)/closeBtn");

			Play.Tap("/Main/menuUi/objFeature/btnFriend");
			string applies = Scr + "Friend(Clone)/applyUi/itemContainer/gridView/content";
			Assert.True(Play.Until(() => GameObject.Find(Scr + "Friend(Clone)") != null));
			Play.Tap(Scr + "Friend(Clone)/applyBtn");
			Assert.True(Play.Until(() => Cells(applies).Length == 1));
			// The cell's generated name is read at tap time to build the path to its cancelBtn.
			// Refusing the only request is what takes the friend mark down, and with it the mail
			// mark, which the previous mail checks left standing.
			Play.Tap(applies + "/" + Cells(applies)[0].name + "/cancelBtn");
			Assert.True(Play.Until(() => GameObject.Find(FriendMark) == null && GameObject.Find(MailMark) == null));
		}
	}
}
