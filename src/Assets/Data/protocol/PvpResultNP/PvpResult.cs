/*
 * Defines the finish messages for the three battle kinds, each sending the battle id back with an
 * outcome. Replies extend or reuse BattleResponseData: the pvp.finish reply adds a point value,
 * and the plunder reply adds success and item_id.
 */
namespace PvpResultNP.Get {
	public class RequestData {
		public int id;
		public ulong winner;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int battleid, ulong winner) : base("pvp.finish") {
			data = new RequestData();
			data.id = battleid;
			data.winner = winner;
		}
	}

	public class ResponseData : BattleResponseData {
		public int point;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("pvp.finish") {}
	}
}

namespace PvpResultNP.Dobk {
	public class RequestData {
		public int id;
		public int iswin;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// The bool outcome is sent as an int, 1 for true and 0 for false, while the pvp.finish
		/// request sends a ulong winner instead.
		/// </summary>
		public Request(int battleid, bool win) : base("pvp.finishplunder") {
			data = new RequestData();
			data.id = battleid;
			data.iswin = win ? 1 : 0;
		}
	}

	public class ResponseData : BattleResponseData {
		public int success;
		public int item_id;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("pvp.finishplunder") {}
	}
}

namespace PvpResultNP.Credits {
	public class RequestData {
		public int id;
		public int iswin;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// Uses the same 1 or 0 encoding of win as the plunder finish.
		/// </summary>
		public Request(int battleid, bool win) : base("arena.finish_attack") {
			data = new RequestData();
			data.id = battleid;
			data.iswin = win ? 1 : 0;
		}
	}

	public class Response : cmd_res {
		public BattleResponseData data;

		public Response() : base("arena.finish_attack") {}
	}
}
