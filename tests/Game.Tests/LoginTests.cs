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
}
