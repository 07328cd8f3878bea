using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The game as a player runs it: the game server stand-in in-process on free ports, Game booted as the start does,
// then typing and tapping by object path (as `show` in the start prints them).
public sealed class Play : IDisposable
{
	public readonly GameServer Srv;
	/// <summary>
	/// A fresh temp directory per Play, given to the game as its persistent data path and deleted
	/// in Dispose.
	/// </summary>
	readonly string mPersist = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public Play()
	{
		// Clears whatever a previous test left on the player loop before this game boots.
		PlayerLoop.Reset();
		// ConfigMgr loads once a process: a start in another test must not leave its tables
		typeof(ConfigMgr).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Application.persistentDataPath = mPersist;
		Srv = new GameServer();
		// Set before the Game object is added below, so the start sees this test's ports and not a
		// previous test's.
		Environment.SetEnvironmentVariable("GAME_UPDATE_SERVER", GameServer.Host + ":" + Srv.UpdatePort);
		Environment.SetEnvironmentVariable("GAME_LOGIN_SERVER", GameServer.Host + ":" + Srv.LoginPort);
		Environment.SetEnvironmentVariable("GAME_LOGIC_SERVER", GameServer.Host + ":" + Srv.LogicPort);
		new GameObject("Game").AddComponent<Game>();
		Assert.True(Until(() => Game.msInst.IsStart() && GameObject.Find("/Login/userObj") != null));
		// A few more 0.05 s frames after the login screen appears, before the first typing or tap.
		PlayerLoop.RunFrames(5, 0.05f);
	}

	// Frames (the network is read every 0.2 s of game time) until done, 20 s at most
	public static bool Until(Func<bool> done)
	{
		// At most 2000 frames of 0.05 s game time, each after a 5 ms real sleep.
		for (int i = 0; i < 2000 && !done(); i++)
		{
			Thread.Sleep(5);
			PlayerLoop.RunFrame(0.05f);
		}
		// done is asked once more, so a condition met on the last frame still counts.
		return done();
	}

	public static T At<T>(string path) where T : Component
	{
		GameObject go = GameObject.Find(path);
		// GameObject.Find finds only active objects, so a hidden screen fails here with its path.
		Assert.True(go != null, "no active object " + path);
		// null when the object lacks a T; the callers then throw on it.
		return go.GetComponent<T>();
	}

	public static void Tap(string path)
	{
		// A tap that SimulateClick refuses fails the test. One frame then runs so the tap's
		// effects show.
		Assert.True(At<tk2dUIItem>(path).SimulateClick(), "not tappable: " + path);
		PlayerLoop.RunFrame(0.05f);
	}

	public static void Type(string path, string text)
	{
		At<tk2dUITextInput>(path).SimulateTyping(text);
		PlayerLoop.RunFrame(0.05f);
	}

	public static string Label(string path)
	{
		return At<tk2dUILabel>(path).text;
	}

	// The shown cells of a grid view, in their rows' and columns' order
	public static GameObject[] Cells(string content)
	{
		Transform t = GameObject.Find(content).transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i)).Where(c => c.gameObject.activeSelf)
			.Select(c => c.GetComponent<tk2dUIGridViewCell>()).OrderBy(c => c.Row).ThenBy(c => c.Col).Select(c => c.gameObject).ToArray();
	}

	// The team screen a fight opens: the list's first hero joins, then 出战 (team.set and the fight's own request)
	public static void SetTeam()
	{
		Assert.True(Until(() => GameObject.Find("/TeamMainUI(Clone)/bagTeam/teamHero/setBtn") != null));
		Tap("/TeamMainUI(Clone)/bagTeam/gridViewItemContainer/gridView/content/cellTempObj(Clone)");
		Tap("/TeamMainUI(Clone)/bagTeam/teamHero/setBtn");
	}

	// The login screen: type the account, log in, enter the server the list offers
	public void Login(string account)
	{
		Type("/Login/userObj/loginObj/loginInputObj", account);
		Tap("/Login/userObj/loginObj/loginBtn");
		Assert.True(Until(() => Label("/Login/userObj/srvObj") != ""));
		Tap("/Login/userObj/enterBtn");
	}

	// An account (1: an existing role) to the main screen
	public void ToMain(string account = "1")
	{
		Login(account);
		// the main screen shown and every request of the login answered
		Assert.True(Until(() => State.msInst.GetGameState() == enumGameState.GS_Main && GameObject.Find("/Main/profileUi") != null
			&& Network.msInst.ReqQueue.RequestingMsgs.Count == 0));
		// Extra frames after the main screen, before a test's first tap.
		PlayerLoop.RunFrames(20, 0.05f);
	}

	public void Dispose()
	{
		// the game's connections close first, so no late answer or disconnect reaches the next test's game
		if (Network.msInst != null)
		{
			Network.msInst.DisConnectLoginSrv();
			Network.msInst.DisConnectDirSrv();
			Network.msInst.DisConnectLogicSrv();
		}
		PlayerLoop.Reset();
		// Stopped only after the game's connections are closed and the player loop is cleared.
		Srv.Stop();
		Application.persistentDataPath = null;
		// Recursive. Directory.Delete throws if the directory was never created.
		Directory.Delete(mPersist, true);
	}
}
