/*
 * Defines thief messages: pve.getThief lists thieves found by others, with finder details, and
 * those found by the player, with a kill count. thief.update has no request and carries a single
 * entry, pve.attackThief starts a fight by id, and pve.finThief reports the outcome.
 */
namespace ThiefNP.Get {
	// 好友发现的盗贼
	public class ResponseItemData {
		public int id;
		public int ttype;
		public ulong finder;
		public string finder_name;
		public int level;
		public uint findtime;
		public int instance;
		public int state;
	}

	// 自己发现的盗贼
	public class ResponseItemData1 {
		public int id;
		public int ttype;
		public int level;
		public uint findtime;
		public int instance;
		public int state;
		public int killedtimes;
	}

	public class ResponseData {
		public ResponseItemData[] others;
		public ResponseItemData1[] mine;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("pve.getThief") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		public Request() : base("pve.getThief") {
			data = new RequestData();
		}
	}
}

namespace ThiefNP.Update {
	// 服务器推送
	public class Response : cmd_res {
		/// <summary>
		/// Uses the others-list shape, with finder and finder_name, rather than the mine shape with
		/// killedtimes.
		/// </summary>
		public ThiefNP.Get.ResponseItemData data;

		public Response() : base("thief.update") {}
	}
}

namespace ThiefNP.Attack {
	public class RequestData {
		public int id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int id) : base("pve.attackThief") {
			data = new RequestData();
			data.id = id;
		}
	}

	public class Response : cmd_res {
		/// <summary>
		/// Reuses PVE.Start's reply shape, as StartSpecialIns does.
		/// </summary>
		public PVE.Start.ResponseData data;

		public Response() : base("pve.attackThief") {}
	}
}

namespace ThiefNP.Result {
	public class RequestData {
		public int id;
		public int iswin;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// iswin is taken as an int and sent unchanged, unlike the pvp finishes, which convert a
		/// bool to 1 or 0.
		/// </summary>
		public Request(int id, int iswin) : base("pve.finThief") {
			data = new RequestData();
			data.id = id;
			data.iswin = iswin;
		}
	}

	public class Response : cmd_res {
		public BattleResponseData data;

		public Response() : base("pve.finThief") {}
	}
}
