/*
 * Holds the rival description returned when a battle starts, and three start requests that all
 * reply with it: one sends a target u_id, one an item plus a u_id, one an id plus a helper. Each
 * pair shares one command string, and the plunder and arena variants use command names that differ
 * from their namespace names.
 */
namespace PvpNP {
	public class PvpTeamMember {
		public uint id;
		public int level;
		public int evo;
		public int star;
		/// <summary>
		/// Each member carries full storage equip and rune records, not just ids.
		/// </summary>
		public StorageNP.Get.EquipItemData[] equips;
		public StorageNP.Get.RuneItemData[] runes;
	}

	public class Rival {
		public ulong u_id;
		public string name;
		public int pic;
		public PvpTeamMember[] team;
	}

	// 排名赛/掠宝赛/竞技场开战共用
	public class ResponseData {
		public int battle_id;
		public Rival rival;
	}
}

namespace PvpNP.DareRank {
	public class RequestData {
		public ulong u_id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(ulong uid) : base("pvp.darerank") {
			data = new RequestData();
			data.u_id = uid;
		}
	}

	public class Response : cmd_res {
		public PvpNP.ResponseData data;

		public Response() : base("pvp.darerank") {}
	}
}

namespace PvpNP.Dobk {
	public class RequestData {
		public int item;
		public ulong u_id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int item, ulong uid) : base("pvp.startplunder") {
			data = new RequestData();
			data.item = item;
			data.u_id = uid;
		}
	}

	public class Response : cmd_res {
		public PvpNP.ResponseData data;

		public Response() : base("pvp.startplunder") {}
	}
}

namespace PvpNP.Credits {
	public class RequestData {
		public int id;
		public ulong helper;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// Sent as arena.attack, outside the pvp command prefix the other two use.
		/// </summary>
		public Request(int id, ulong helper) : base("arena.attack") {
			data = new RequestData();
			data.id = id;
			data.helper = helper;
		}
	}

	public class Response : cmd_res {
		public PvpNP.ResponseData data;

		public Response() : base("arena.attack") {}
	}
}
