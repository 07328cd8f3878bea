using System;
using System.Linq;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

// Notifications: quitting the game hands the local notifications it works out to the device
public class NotificationTests
{
	[Fact]
	public void QuittingSchedulesTheTimedPushesAndTheRecoveries()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			PlayerLoop.Quit();
			// 服务器时间 12:26:40 (北京时间): 12点的推送已过, 每天重复; 20点的在 7小时33分20秒后; 耐力体力都满, 矿没有在产
			DateTime quit = DateTime.Now;
			LocalNotification[] all = NotificationServices.scheduledLocalNotifications;
			Assert.Equal(new[] { "午餐体力", "晚餐体力" }, all.Select(n => n.alertAction));
			Assert.All(all, n => Assert.Equal(CalendarUnit.Day, n.repeatInterval));
			// 7*3600 + 33*60 + 20 = 27200 s to 20:00.
			Assert.InRange((all[1].fireDate - quit).TotalSeconds, 7 * 3600 + 33 * 60 + 20 - 10, 7 * 3600 + 33 * 60 + 20 + 1);
			// Negative: today's noon push lies 1600 s in the past and fires again the next day.
			Assert.InRange((all[0].fireDate - quit).TotalSeconds, -26 * 60 - 40 - 10, -26 * 60 - 40 + 1);
			// 回到前台: 全部取消
			PlayerLoop.Pause(false);
			Assert.Empty(NotificationServices.scheduledLocalNotifications);
		}
	}
}
