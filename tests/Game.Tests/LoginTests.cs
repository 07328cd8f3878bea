using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LoginTests
{
	// The server end of one of the game's connections, after its first message (socket-connect-request, id, time, token) was accepted
	class Peer
	{
		readonly NetworkStream s;
		public byte[] first;

		public Peer(TcpListener listener, int tokenLength)
		{
			s = listener.AcceptTcpClient().GetStream();
			first = Read(41 + tokenLength);
			s.Write(new byte[6]);
		}

		byte[] Read(int n)
		{
			byte[] b = new byte[n];
			s.ReadExactly(b, 0, n);
			return b;
		}

		public T Recv<T>()
		{
			int total = 0;
			MsgHeadSerializer.UnSerialize(Read(16), 0, ref total);
			byte[] body = SecurityUtility.Decrypt(Read(total - 12));
			return (T)new ObjectPacker().Unpack(typeof(T), body, 0, body.Length);
		}

		public void Send(cmd_res res)
		{
			byte[] packed = new ObjectPacker().Pack(res);
			byte[] body = SecurityUtility.Encrypt(SecurityUtility.Compress(packed));
			foreach (int v in new[] { body.Length + 12, packed.Length, 0, 1 })
				s.Write(MsgHeadSerializer.Serialize(v));
			s.Write(body);
		}
	}

	// Frames (the network is read every 0.2 s of game time) until done, for at most 10 s
	static void Run(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Thread.Sleep(10);
			PlayerLoop.RunFrame(0.2f);
		}
	}

	[Fact]
	public void ServerListThenEnterConnectsTheLogicServerWithTheRoleAndToken()
	{
		PlayerLoop.Reset();
		var dirSrv = new TcpListener(IPAddress.Loopback, 0);
		var logicSrv = new TcpListener(IPAddress.Loopback, 0);
		dirSrv.Start();
		logicSrv.Start();
		int dirPort = ((IPEndPoint)dirSrv.LocalEndpoint).Port, logicPort = ((IPEndPoint)logicSrv.LocalEndpoint).Port;
		Environment.SetEnvironmentVariable("GAME_LOGIN_SERVER", "127.0.0.1:" + dirPort);
		GameObject go = new GameObject("Game");
		go.AddComponent<Events>();
		go.AddComponent<OperationManager>();
		go.AddComponent<Network>();
		LoginManager login = go.AddComponent<LoginManager>();
		login.mPlatform = PlatformType.Test;
		bool listed = false;
		Events.msInst.AddEventListener(enumGameEvent.GE_Srv_List, p => listed = true);

		int[] his = null;
		byte[] logicFirst = null;
		Task server = Task.Run(() =>
		{
			var lp = new Peer(dirSrv, 0);
			var query = lp.Recv<LoginNP.Query.Request>();
			lp.Send(new LoginNP.Query.Response { seq = query.seq, data = new LoginNP.Query.ResponseData() });
			var newUser = lp.Recv<LoginNP.NewUser.Request>();
			lp.Send(new LoginNP.NewUser.Response { seq = newUser.seq, data = new LoginNP.NewUser.ResponseData { user_id = 9, host = "127.0.0.1", port = dirPort, token = "dt" } });

			var dp = new Peer(dirSrv, 2);
			var list = dp.Recv<LoginNP.SrvList.Request>();
			dp.Send(new LoginNP.SrvList.Response { seq = list.seq, data = new LoginNP.SrvList.ResponseData {
				servers = new[] { new LoginNP.SrvItem { id = 1, name = "s1", state = 1 }, new LoginNP.SrvItem { id = 2, name = "s2", state = 1 } }, his = new[] { 2 } } });
			var enter = dp.Recv<LoginNP.Enter.Request>();
			his = enter.data.his;
			dp.Send(new LoginNP.Enter.Response { seq = enter.seq, data = new LoginNP.Enter.ResponseData { role_id = 77, host = "127.0.0.1", port = logicPort, timestamp = 5, token = "lt" } });

			logicFirst = new Peer(logicSrv, 2).first;
		});

		login.Account = "tester";
		login.ConnectLoginServer();
		Run(() => listed || server.IsFaulted);
		Assert.True(listed);
		Assert.Equal(new[] { "s2" }, login.SrvLastList.ConvertAll(s => s.name));

		login.RequestLogin_Enter(login.SrvList[0].id, login.SrvList[0].name);
		Run(() => server.IsCompleted);
		Assert.True(server.Wait(5000));
		Assert.Equal(new[] { 1, 2 }, his);
		Assert.Equal(77ul, login.mUserId);
		Assert.Equal(77.0, BitConverter.Int64BitsToDouble(IPAddress.NetworkToHostOrder(BitConverter.ToInt64(logicFirst, 27))));
		Assert.Equal("lt", Encoding.UTF8.GetString(logicFirst, 41, 2));
		Network.msInst.DisConnectLogicSrv();
		dirSrv.Stop();
		logicSrv.Stop();
	}
}
