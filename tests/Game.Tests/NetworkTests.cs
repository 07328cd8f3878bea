using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	// The game's logic connection to a server on 127.0.0.1, after its first message (socket-connect-request + token) came in
	static LogicConnect Open(TcpListener listener, out NetworkStream server)
	{
		listener.Start();
		Network net = Network.msInst != null ? Network.msInst : new GameObject("Network").AddComponent<Network>();
		var conn = new LogicConnect(net, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 7, 0, "tok", null);
		server = listener.AcceptTcpClient().GetStream();
		Read(server, 41 + 3);
		return conn;
	}

	static byte[] Read(Stream s, int n)
	{
		byte[] b = new byte[n];
		s.ReadExactly(b, 0, n);
		return b;
	}

	[Fact]
	public void RequestArrivesFramedWithItsApiSeqAndData()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		LogicConnect conn = Open(listener, out NetworkStream server);
		var req = new StorageNP.Use.Request(6000001, 2, 3);
		conn.SendMsg(req);

		byte[] head = Read(server, 16);
		int total = 0, org = 0;
		MsgHeadSerializer.UnSerialize(head, 0, ref total);
		MsgHeadSerializer.UnSerialize(head, 4, ref org);
		byte[] body = SecurityUtility.Decrypt(Read(server, total - 12));
		var got = (StorageNP.Use.Request)new ObjectPacker().Unpack(typeof(StorageNP.Use.Request), body, 0, body.Length);
		Assert.Equal(org, body.Length);
		Assert.Equal(("storage.use", req.seq, 6000001u, 2, 3), (got.cmd, got.seq, got.data.id, got.data.argint, got.data.num));
		conn.Shutdown();
		listener.Stop();
	}

	[Fact]
	public void FramedResponseReachesItsListenerAndClearsItsRequest()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		LogicConnect conn = Open(listener, out NetworkStream server);
		var req = new StorageNP.Use.Request(6000001, 0, 1);
		Network.msInst.ReqQueue.AddRequest(req);
		StorageNP.Use.Response got = null;
		Network.msInst.AddMsgListener("storage.use", typeof(StorageNP.Use.Response), msg => got = (StorageNP.Use.Response)msg);

		byte[] packed = new ObjectPacker().Pack(new StorageNP.Use.Response { seq = req.seq, data = new StorageNP.Use.ResponseData { item = 6000001, num = 2 } });
		byte[] body = SecurityUtility.Encrypt(SecurityUtility.Compress(packed));
		var frame = new MemoryStream();
		frame.Write(new byte[6]);	// first message answered: token accepted
		foreach (int v in new[] { body.Length + 12, packed.Length, 0, 1 })
			frame.Write(MsgHeadSerializer.Serialize(v));
		frame.Write(body);
		server.Write(frame.ToArray());

		for (int i = 0; i < 300 && got == null; i++)
		{
			Thread.Sleep(10);
			conn.RecvMsg();
		}
		Assert.Equal(("storage.use", 6000001u, 2), (got.cmd, got.data.item, got.data.num));
		Assert.False(Network.msInst.HaveRequestWithApi("storage.use"));
		conn.Shutdown();
		listener.Stop();
	}
}
