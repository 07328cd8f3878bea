/*
 * Covers the login screen and the main screen's profile features, each test in its own Play
 * disposed at the end. Most tests call play.ToMain() first; the notice, bad-account and
 * closed-server checks act on the login screen before or without it. Alerts are read from one
 * shared label path, directly where they follow a tap and through Play.Until where a reply must
 * arrive.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void TypedAccountLogsInAndTheMainScreenShowsTheServersRole()
	{
		using (Play play = new Play())
		{
			// the login notice from Activity_announcement (as the update of the stand-in changed it)
			Play.Tap("/Login/userObj/noticeBtn");
			Assert.Equal("更新后的公告", Play.Label("/Login/loginNoticeUi/scrollArea/contentContainer/noticeItemUi(Clone)/titleObj"));
			Play.Tap("/Login/loginNoticeUi/closeBtn");
			Play.Tap("/Login/noticeBtn"); // 登录界面的另一个公告按钮, 同一公告
			Assert.Equal("更新后的公告", Play.Label("/Login/loginNoticeUi/scrollArea/contentContainer/noticeItemUi(Clone)/titleObj"));
			Play.Tap("/Login/loginNoticeUi/closeBtn");
			// 帐号不是数字: 不登录, 载入界面不挂着
			Play.Type("/Login/userObj/loginObj/loginInputObj", "abc");
			Play.Tap("/Login/userObj/loginObj/loginBtn");
			Assert.Null(GameObject.Find("/UiTransmit(Clone)/Loading/uiObj"));
			play.ToMain();
			// The default account logs in as user 1; the profile labels below show that role's
			// name, level, gold and money.
			Assert.Equal(1ul, LoginManager.msInst.UserId);
			Assert.Equal("晨风", Play.Label("/Main/profileUi/titleObj/lblName"));
			Assert.Equal("5", Play.Label("/Main/profileUi/titleObj/lblLevel"));
			Assert.Equal("300", Play.Label("/Main/profileUi/titleObj/goldBtn/lblGold"));
			Assert.Equal("12000", Play.Label("/Main/profileUi/titleObj/moneyBtn/lblMoney"));
		}
	}

	[Fact]
	public void RenameWithTheRenameCardShowsTheNewNameAndRefusesTheSameName()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/btnRename");
			// The confirmation names the card cost, and item1 of the dialog accepts it.
			Assert.Equal("使用1张改名卡修改名字?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Play.Type("/Main/personalDetailUi/objRename/objContent/inpRoleName", "晨风");
			Play.Tap("/Main/personalDetailUi/objRename/objContent/btnConfirm");
			// Typing the current name is refused before any rename happens.
			Assert.Equal("新名字与原名字相同", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Type("/Main/personalDetailUi/objRename/objContent/inpRoleName", "新名字");
			Play.Tap("/Main/personalDetailUi/objRename/objContent/btnConfirm");
			// The role's name changes first; a few more frames let the detail label catch up.
			Assert.True(Play.Until(() => RoleManager.msInst.RoleInfo.Name == "新名字"));
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("新名字", Play.Label("/Main/personalDetailUi/objContent/lblName"));
			// the rename panel closes after its hide animation, then the detail with its close button: the top bar shows again
			Assert.True(Play.Until(() => GameObject.Find("/Main/personalDetailUi/objRename") == null));
			Play.Tap("/Main/personalDetailUi/objContent/btnClose");
			Assert.True(Play.Until(() => GameObject.Find("/Main/personalDetailUi") == null));
			Assert.Equal("新名字", Play.Label("/Main/profileUi/titleObj/lblName"));
			// 改名卡已用掉: 花元宝买一张 (storage.buy) 后再改
			Assert.True(Play.Until(() => BagManager.msInst.PropLibrary.GetItemById(5000063u) == null));
			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/btnRename");
			// With no card, the dialog offers to buy one for 50 instead.
			Assert.Equal("没有改名卡, 花费50元宝购买一张?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Assert.True(Play.Until(() => GameObject.Find("/Main/personalDetailUi/objRename/objContent/btnConfirm") != null));
			// 元宝变了: 经验从背包的总经验重算, 仍是 role.info 的 30
			Assert.Equal("30/500", Play.Label("/Main/personalDetailUi/objContent/lblExp"));
		}
	}

	[Fact]
	public void GiftCodeIsCheckedThenTheServersGiftAndLevelUpShow()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/giftBtn");
			Play.Tap("/Main/personalDetailUi/exchangeGiftObj/exchangeBtn");
			// An empty code is refused first, then one with a character outside what is allowed.
			Assert.Equal("请输入兑换码", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Type("/Main/personalDetailUi/exchangeGiftObj/inpRoleName", "AB-1Z");
			Play.Tap("/Main/personalDetailUi/exchangeGiftObj/exchangeBtn");
			Assert.Equal("兑换码含有非法字符", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Type("/Main/personalDetailUi/exchangeGiftObj/inpRoleName", "AB-34");
			Play.Tap("/Main/personalDetailUi/exchangeGiftObj/exchangeBtn");
			// A valid code raises the level to 6; the level-up dialog shows the new level.
			Assert.True(Play.Until(() => RoleManager.msInst.RoleInfo.level == 6));
			Assert.Equal("兑换成功, 获得 经验 x 600", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Assert.Equal("6", Play.Label("/UiTransmit(Clone)/Alert/levelUpItem/lblLevel2"));
		}
	}

	[Fact]
	public void HeartbeatBringsTheServersAnnouncement()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			// The heartbeat request is sent directly rather than waited for.
			RoleManager.msInst.RequestRole_Heart();
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/announce/announceLabel") != null));
			Assert.Equal("今晚 22:00 全服双倍经验", Play.Label("/UiTransmit(Clone)/announce/announceLabel"));
		}
	}

	[Fact]
	public void SettingsKeepTheMusicOffAndLogoutReturnsToTheLoginScreen()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/btnSystem");
			Assert.True(Play.Until(() => GameObject.Find("/UiTransmit(Clone)/parentObject/System(Clone)") != null));
			Play.Tap("/UiTransmit(Clone)/parentObject/System(Clone)/tglGrpMusic/musicOff");
			Assert.False(SystemManager.msInst.IsMusicOn());
			// Turning music off is stored as 1 under "music_off" in PlayerPrefs.
			Assert.Equal(1, PlayerPrefs.GetInt("music_off"));
			Play.Tap("/UiTransmit(Clone)/parentObject/System(Clone)/btnBack");
			// Leaving settings returns the game to GS_Main.
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());

			Play.Tap("/Main/profileUi/headObj");
			Play.Tap("/Main/personalDetailUi/objContent/btnLogout");
			// In the logout dialog item0 is the button that logs out, after which the login button
			// returns.
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item0");
			Assert.True(Play.Until(() => GameObject.Find("/Login/userObj/loginObj/loginBtn") != null));
			// Logging out resets UserId to 0.
			Assert.Equal(0ul, LoginManager.msInst.UserId);
			// 再次登录, 主界面照常进入 (GS_Main, 头像可点)
			play.ToMain();
			Assert.NotNull(GameObject.Find("/Main/profileUi/headObj"));
		}
	}

	[Fact]
	public void AnEmptyAccountAndAClosedServerAreRefused()
	{
		using (Play play = new Play())
		{
			// Tapping login with nothing typed asks for an account.
			Play.Tap("/Login/userObj/loginObj/loginBtn");
			Assert.Equal("请输入帐号", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Type("/Login/userObj/loginObj/loginInputObj", "1");
			Play.Tap("/Login/userObj/loginObj/loginBtn");
			// The server list fills only after a login with account 1.
			Assert.True(Play.Until(() => LoginManager.msInst.SrvList.Count > 0));
			Play.Tap("/Login/userObj/srvListBtn");
			Assert.True(Play.Until(() => GameObject.Find("/Login/userObj/srvListUi/srvList2/gridView/content/cell(Clone)") != null));
			// Two extra frames let the cloned cells fill their labels before they are searched.
			PlayerLoop.RunFrames(2, 0.05f);
			// The label reading 星辰 is found among all the cells, and its parent item is clicked.
			tk2dUILabel closed = System.Array.Find(GameObject.Find("/Login/userObj/srvListUi/srvList2/gridView/content").GetComponentsInChildren<tk2dUILabel>(), l => l.text == "星辰");
			Assert.True(closed.transform.parent.GetComponent<tk2dUIItem>().SimulateClick());
			Assert.Equal("服务器维护中, 请稍后再来", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// The refused server does not replace the selection, which stays 晨曦.
			Assert.Equal("晨曦", Play.Label("/Login/userObj/srvObj"));
		}
	}
}
