using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void TypedAccountLogsInAndTheMainScreenShowsTheServersRole()
	{
		using (Play play = new Play())
		{
			play.ToMain();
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
			Assert.Equal("使用1张改名卡修改名字?", Play.Label("/UiTransmit(Clone)/Alert/alertItem/contentObj"));
			Play.Tap("/UiTransmit(Clone)/Alert/alertItem/grid/item1");
			Play.Type("/Main/personalDetailUi/objRename/objContent/inpRoleName", "晨风");
			Play.Tap("/Main/personalDetailUi/objRename/objContent/btnConfirm");
			Assert.Equal("新名字与原名字相同", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Type("/Main/personalDetailUi/objRename/objContent/inpRoleName", "新名字");
			Play.Tap("/Main/personalDetailUi/objRename/objContent/btnConfirm");
			Assert.True(Play.Until(() => RoleManager.msInst.RoleInfo.Name == "新名字"));
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("新名字", Play.Label("/Main/personalDetailUi/objContent/lblName"));
		}
	}
}
