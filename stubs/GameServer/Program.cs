// Stand-in for the game servers, not rebuilt: starts GameServer on the ports of the settings GAME_LOGIN_SERVER,
// GAME_LOGIC_SERVER and GAME_UPDATE_SERVER (host:port; it listens on 127.0.0.1 only) and runs until killed.
using System;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Port(string setting, int port)
	{
		string s = Environment.GetEnvironmentVariable(setting);
		return string.IsNullOrEmpty(s) ? port : int.Parse(s.Split(':')[1]);
	}

	static int Main()
	{
		// the game's SecurityUtility.Compress logs through Utility.Log, which writes to FileLog
		new GameObject("FileLog").AddComponent<FileLog>();
		using (var srv = new GameServer(null, null, Port("GAME_LOGIN_SERVER", 9201), Port("GAME_LOGIC_SERVER", 9620), Port("GAME_UPDATE_SERVER", 9209)))
		{
			Console.WriteLine("login and directory on " + GameServer.Host + ":" + srv.LoginPort + ", logic on " + GameServer.Host + ":" + srv.LogicPort
				+ ", update files over http on " + GameServer.Host + ":" + srv.UpdatePort);
			// not stdin: a job started with & would stop on reading the terminal, or read an empty stdin at once
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.Wait();
		}
		return 0;
	}
}
