/*
 * Defines market messages: market.list and market.refresh both reply with the shared list of
 * items, times and timestamps. market.exchange sends a market and an entry id and gets an empty
 * reply. Every request names the market it targets.
 */
namespace TreasureNP {
	/// <summary>
	/// Pairs an item and num with a material_id and material_num, plus a times count.
	/// </summary>
	public class Item {
		public int id;
		public int item;
		public int num;
		public int material_id;
		public int material_num;
		public int times;
	}

	// 藏宝阁商品列表(获取/刷新共用)
	public class ResponseData {
		public uint time;
		public int times;
		public uint refresh_time;
		public Item[] items;
	}
}

namespace TreasureNP.Get {
	public class RequestData {
		public int market;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int market) : base("market.list") {
			data = new RequestData();
			data.market = market;
		}
	}

	public class Response : cmd_res {
		public TreasureNP.ResponseData data;

		public Response() : base("market.list") {}
	}
}

namespace TreasureNP.Refresh {
	public class RequestData {
		public int market;
		public int free;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// isFree is sent as 1 for true and 0 for false.
		/// </summary>
		public Request(int market, bool isFree) : base("market.refresh") {
			data = new RequestData();
			data.market = market;
			data.free = isFree ? 1 : 0;
		}
	}

	public class Response : cmd_res {
		public TreasureNP.ResponseData data;

		public Response() : base("market.refresh") {}
	}
}

namespace TreasureNP.exchange {
	public class RequestData {
		public int market;
		public int id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int market, int id) : base("market.exchange") {
			data = new RequestData();
			data.market = market;
			data.id = id;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("market.exchange") {}
	}
}
