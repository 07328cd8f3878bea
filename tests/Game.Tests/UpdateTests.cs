/*
 * Starts the game against a local GameServer with a fresh temporary persistent data folder, and
 * checks that the announcement config the game loads carries the updated notice text.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UpdateTests
{
	[Fact]
	public void UpdateFromTheServerChangesTheConfigTheGameLoads()
	{
		PlayerLoop.Reset();
		// ConfigMgr loads once a process: a start in another test must not leave its tables
		typeof(ConfigMgr).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		string persist = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Application.persistentDataPath = persist;
		GameServer srv = new GameServer();
		try
		{
			// All three server addresses point at this one local server's ports and are set before
			// the Game component is created.
			Environment.SetEnvironmentVariable("GAME_UPDATE_SERVER", GameServer.Host + ":" + srv.UpdatePort);
			Environment.SetEnvironmentVariable("GAME_LOGIN_SERVER", GameServer.Host + ":" + srv.LoginPort);
			Environment.SetEnvironmentVariable("GAME_LOGIC_SERVER", GameServer.Host + ":" + srv.LogicPort);
			new GameObject("Game").AddComponent<Game>();
			// The game gets at most 100 frames of 0.05 s, 5 s of simulated time, to report it has
			// started before the config is read.
			for (int i = 0; i < 100 && !Game.msInst.IsStart(); i++)
			{
				PlayerLoop.RunFrame(0.05f);
			}
			ActivityAnnouncementNoticeConfig notice = ConfigMgr.Instance.ActivityAnnouncement.configs[1].notice[0];
			Assert.Equal(new[] { "更新后的公告", "版本 1 的资源更新送来的登录公告" }, new[] { notice.title, notice.content });
		}
		finally
		{
			// The cleanup resets the loop, stops the server and removes the temporary folder even
			// when an assertion fails.
			PlayerLoop.Reset();
			srv.Stop();
			Application.persistentDataPath = null;
			Directory.Delete(persist, true);
		}
	}
}
