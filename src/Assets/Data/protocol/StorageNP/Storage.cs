/*
 * Defines request and response pairs for storage and hero commands: buying, selling, claiming a
 * gift and reading the gift log, using an item, single and batch fusing, equip fusing, listing and
 * performing exchanges, and hero.fraud. Each Request passes its command name to cmd_req, and each
 * Response passes the same name to cmd_res. Most replies are empty; Use returns an item and a
 * count, and both exchange commands reply with the ExchangeList shape.
 */
namespace StorageNP.Buy {
	public class RequestData {
		public int id;
		public int num;
		public uint type;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// All three arguments are copied straight into data with no checks.
		/// </summary>
		public Request(int id, int num, uint type) : base("storage.buy") {
			data = new RequestData();
			data.id = id;
			data.num = num;
			data.type = type;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.buy") {}
	}
}

namespace StorageNP.Sell {
	/// <summary>
	/// This is a separate ItemData from StorageNP.Get's: it has only gid, id and num, and no level
	/// default.
	/// </summary>
	public class ItemData {
		public uint gid;
		public uint id;
		public int num;
	}

	public class RequestData {
		public ItemData[] items;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// Unlike the other requests, nothing fills items here; the caller must set data.items
		/// after construction, or it stays null.
		/// </summary>
		public Request() : base("storage.sell") {
			data = new RequestData();
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.sell") {}
	}
}

namespace StorageNP.GetGift {
	public class RequestData {
		public uint id;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// id is unsigned here, while Fuse and EquipFuse take an int id.
		/// </summary>
		public Request(uint id) : base("storage.getgift") {
			data = new RequestData();
			data.id = id;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.getgift") {}
	}
}

namespace StorageNP.GiftLog {
	/// <summary>
	/// Has the same id and times shape as the PVE special-instance history, but is a distinct type.
	/// </summary>
	public class History {
		public int id;
		public int times;
	}

	public class ResponseData {
		public History[] history;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.giftlog") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		public Request() : base("storage.giftlog") {
			data = new RequestData();
		}
	}
}

namespace StorageNP.Use {
	public class RequestData {
		public uint id;
		public int argint;
		public int num;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// argint and num are sent as given; the reply names an item and a count.
		/// </summary>
		public Request(uint id, int argint, int num) : base("storage.use") {
			data = new RequestData();
			data.id = id;
			data.argint = argint;
			data.num = num;
		}
	}

	public class ResponseData {
		public uint item;
		public int num;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.use") {}
	}
}

namespace StorageNP.Fuse {
	public class RequestData {
		public int id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int id) : base("storage.fuse") {
			data = new RequestData();
			data.id = id;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.fuse") {}
	}
}

namespace StorageNP.EquipFuse {
	public class RequestData {
		public int id;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// Same body as Fuse, but sent under the hero.equipfuse command.
		/// </summary>
		public Request(int id) : base("hero.equipfuse") {
			data = new RequestData();
			data.id = id;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("hero.equipfuse") {}
	}
}

namespace StorageNP.FuseOneKey {
	/// <summary>
	/// One entry per thing to fuse; mode is sent unchanged with each entry.
	/// </summary>
	public class RequestItem {
		public int id;
		public int mode;
	}

	public class RequestData {
		public RequestItem[] items;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// The items array is stored by reference, not copied.
		/// </summary>
		public Request(RequestItem[] items) : base("storage.fuse3") {
			data = new RequestData();
			data.items = items;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.fuse3") {}
	}
}

namespace StorageNP.ExchangeList {
	public class Item {
		public int id;
		public int num;
	}

	/// <summary>
	/// The storage.exchange reply shares this type, so adding a field here changes both.
	/// </summary>
	public class ResponseData {
		public int id;
		public Item[] awards;
		public Item[] items;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.exchange_item") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		public Request() : base("storage.exchange_item") {
			data = new RequestData();
		}
	}
}

namespace StorageNP.Exchange {
	public class Material {
		public uint id;
		public uint gid;
		public int num;
	}

	public class RequestData {
		public int id;
		public Material[] materials;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// materials is stored by reference; each entry sends id, gid and num.
		/// </summary>
		public Request(int id, Material[] materials) : base("storage.exchange") {
			data = new RequestData();
			data.id = id;
			data.materials = materials;
		}
	}

	public class Response : cmd_res {
		public StorageNP.ExchangeList.ResponseData data;

		public Response() : base("storage.exchange") {}
	}
}

namespace StorageNP.Fraud {
	/// <summary>
	/// One entry per hero with id, evo, lv and star; the reply carries nothing.
	/// </summary>
	public class HeroFraud {
		public int id;
		public int evo;
		public int lv;
		public int star;
	}

	public class RequestData {
		public HeroFraud[] heros;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(HeroFraud[] heros) : base("hero.fraud") {
			data = new RequestData();
			data.heros = heros;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("hero.fraud") {}
	}
}
