/*
 * Defines message pairs for three "pve" commands: reading a list of id and times history entries,
 * starting a run by id, and finishing one with a Result of killed ids and a hurt value. Each
 * Request fills its data in the constructor and passes the command name to cmd_req, and its
 * Response passes the same name to cmd_res, so the two strings must match.
 */
namespace PVE {
	// 特殊副本历史次数
	public class GetSpecialInsHis {
		public class History {
			public int id;
			public int times;
		}

		public class ResponseData {
			public History[] history;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("pve.getSpecialInsHis") {}
		}

		public class RequestData {

		}

		public class Request : cmd_req {
			public RequestData data;

			public Request() : base("pve.getSpecialInsHis") {
				data = new RequestData();
			}
		}
	}

	// 特殊副本开始
	public class StartSpecialIns {
		public class RequestData {
			public int id;
		}

		public class Request : cmd_req {
			public RequestData data;

			public Request(int id) : base("pve.startSpecialIns") {
				data = new RequestData();
				data.id = id;
			}
		}

		public class Response : cmd_res {
			/// <summary>
			/// Reuses PVE.Start's reply shape instead of defining its own.
			/// </summary>
			public PVE.Start.ResponseData data;

			public Response() : base("pve.startSpecialIns") {}
		}
	}

	// 特殊副本结束
	public class FinSpecialIns {
		public class Result {
			public int[] killed;
			public int hurt;
		}

		public class RequestData {
			public int id;
			public Result result;
		}

		public class Request : cmd_req {
			public RequestData data;

			public Request(int id, Result result) : base("pve.finSpecialIns") {
				data = new RequestData();
				data.id = id;
				data.result = result;
			}
		}

		public class Response : cmd_res {
			public BattleResponseData data;

			public Response() : base("pve.finSpecialIns") {}
		}
	}
}
