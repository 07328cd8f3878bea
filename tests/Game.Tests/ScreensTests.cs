using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ScreensTests
{
	class ShownItems : ItemContainer { public object[] Items { get { return mItemDatas; } } }

	static byte[] Read(NetworkStream s, int n)
	{
		byte[] b = new byte[n];
		s.ReadExactly(b, 0, n);
		return b;
	}

	static void Frame()
	{
		System.Threading.Thread.Sleep(10);
		PlayerLoop.RunFrame(0.05f);
	}

	static T Part<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void ArenaShopAsksTheServerAndShowsItsListWithTheArenaPoints()
	{
		PlayerLoop.Reset();
		var srv = new TcpListener(IPAddress.Loopback, 0);
		srv.Start();
		GameObject game = new GameObject("Game");
		game.AddComponent<Events>();
		game.AddComponent<FileLog>();
		GlobalSettings.isOpenLog = false;
		game.AddComponent<OperationManager>();
		game.AddComponent<Network>();
		game.AddComponent<TimerUtility>();
		game.AddComponent<BagManager>();
		game.AddComponent<ArenaManager>();
		BagManager.msInst.OtherLibrary.AddItem(new BagItem { id = (uint)EItemSpecialId.ArenaPoint, num = 50 });

		string api = null;
		Task server = Task.Run(() =>
		{
			NetworkStream s = srv.AcceptTcpClient().GetStream();
			Read(s, 41 + 2);
			s.Write(new byte[6]);
			int total = 0;
			MsgHeadSerializer.UnSerialize(Read(s, 16), 0, ref total);
			byte[] body = SecurityUtility.Decrypt(Read(s, total - 12));
			var req = (ArenaNP.ShopList.Request)new ObjectPacker().Unpack(typeof(ArenaNP.ShopList.Request), body, 0, body.Length);
			api = req.cmd;
			byte[] packed = new ObjectPacker().Pack(new ArenaNP.ShopList.Response { seq = req.seq, data = new ArenaNP.ShopList.ResponseData { list = new[] {
				new ArenaNP.ShopList.ResponseItemData { id = 1, item = 5000001, price = 30, num = 2 },
				new ArenaNP.ShopList.ResponseItemData { id = 2, item = 6000001, price = 80, num = 1000, getted = 1 } } } });
			byte[] enc = SecurityUtility.Encrypt(SecurityUtility.Compress(packed));
			foreach (int v in new[] { enc.Length + 12, packed.Length, 0, 1 })
				s.Write(MsgHeadSerializer.Serialize(v));
			s.Write(enc);
		});
		bool prepared = false;
		Network.msInst.ConnectLogicSrv("127.0.0.1", ((IPEndPoint)srv.LocalEndpoint).Port, 7, 0, "tk", 0, () => prepared = true);
		for (int i = 0; i < 300 && !prepared; i++)
			Frame();

		GameObject ui = new GameObject("ArenaShopUi");
		ui.SetActive(false);
		ArenaShopUi shop = ui.AddComponent<ArenaShopUi>();
		shop.pointObj = Part<tk2dUILabel>(ui, "pointObj");
		shop.closeBtn = Part<tk2dUIItem>(ui, "closeBtn");
		ShownItems shown = Part<ShownItems>(ui, "itemContainer");
		shop.itemContainer = shown;
		ui.SetActive(true);
		for (int i = 0; i < 300 && (shown.Items == null || shown.Items.Length < 2) && !server.IsFaulted; i++)
			Frame();

		Assert.True(server.Wait(5000));
		Assert.Equal("storage.getpvpshop", api);
		Assert.Equal("50", shop.pointObj.text);
		var items = System.Array.ConvertAll(shown.Items, o => (ArenaShopItem)o);
		Assert.Equal(new[] { (1, 5000001, 30, 2, 0), (2, 6000001, 80, 1000, 1) }, System.Array.ConvertAll(items, a => (a.id, a.itemId, a.price, a.num, a.getted)));
		Assert.Same(ArenaManager.msInst.ArenaShop_ItemLibray.GetItemAtIndex(0), items[0]);
		Assert.True(items[0].isMaterialEnough);
		Assert.False(items[1].isMaterialEnough);
		Network.msInst.DisConnectLogicSrv();
		srv.Stop();
	}
}
