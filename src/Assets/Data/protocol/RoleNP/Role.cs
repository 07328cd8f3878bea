/*
 * Defines message pairs for role commands: loading a role's info by uid, creating a role, the
 * heartbeat, renaming, changing the picture, redeeming a code and saving guide progress, plus a
 * levelup reply that has no request. Requests fill their data in the constructor and pass the
 * command name to cmd_req, and responses pass the same name to cmd_res. GuideData appears both in
 * the info reply and in the guide save, so the same shape travels both ways.
 */
namespace RoleNP {
	// 新手引导进度
	public class Guide {
		public int id;
		public int curstep;
		public int finish;
		public int skip;
	}

	/// <summary>
	/// fin is a flat int array, while guide holds per-id step state; both come from role.info and
	/// are written back by StoreGuide.
	/// </summary>
	public class GuideData {
		public int[] fin;
		public Guide[] guide;
	}

	public class Info {
		public class ChargeLog {
			public int id;
			public int times;
		}

		public class ResponseData {
			public string name;
			public int level;
			public int exp;
			public int vitality;
			public int vitality_update_ts;
			public int stamina;
			public int stamina_update_ts;
			public uint current_time;
			public int[] signdays;
			public int first_online;
			public uint chicken_ts;
			public int vip;
			public uint vipbonusgettedtime;
			public int month_ticket_days;
			public uint month_ticket_used_time;
			public GuideData guide;
			public ChargeLog[] charge_log;
			public int[] viplevelbonus;
			public int pic;
			public int login_day;
			public int[] login_gift_getted;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.info") {}
		}

		public class RequestData {
			public ulong uid;
		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// The uid selects which role to load; the reply carries no uid of its own.
			/// </summary>
			public Request(ulong uid) : base("role.info") {
				data = new RequestData();
				data.uid = uid;
			}
		}
	}

	public class New {
		public class RequestData {
			public string name;
			public string platform;
			public int selected;
			public string uin;
			public string account;
		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// Arguments are stored unchanged and in the same order, with selected as an int and
			/// the rest as strings.
			/// </summary>
			public Request(string name, string platform, int selected, string uin, string account) : base("role.new") {
				data = new RequestData();
				data.name = name;
				data.platform = platform;
				data.selected = selected;
				data.uin = uin;
				data.account = account;
			}
		}

		public class ResponseData {

		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.new") {}
		}
	}

	public class Heart {
		public class RequestData {

		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// The request body is empty; the reply's now is unsigned, like current_time in
			/// role.info.
			/// </summary>
			public Request() : base("role.heartbeat") {
				data = new RequestData();
			}
		}

		public class ResponseData {
			public uint now;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.heartbeat") {}
		}
	}

	public class Levelup {
		public class ResponseData {
			public int level;
			public int exp;
		}

		// 服务器推送
		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.levelup") {}
		}
	}

	public class SetName {
		public class RequestData {
			public string name;
		}

		public class Request : cmd_req {
			public RequestData data;

			public Request(string name) : base("role.setname") {
				data = new RequestData();
				data.name = name;
			}
		}

		public class ResponseData {

		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.setname") {}
		}
	}

	public class ModifyIcon {
		public class RequestData {
			public int pic;
		}

		public class Request : cmd_req {
			public RequestData data;

			public Request(int pic) : base("role.setpic") {
				data = new RequestData();
				data.pic = pic;
			}
		}

		public class ResponseData {

		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.setpic") {}
		}
	}

	public class ExchangeGift {
		public class RequestData {
			public string code;
		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// Lives under RoleNP but uses the storage.code_exchange command; the reply returns
			/// only an info string.
			/// </summary>
			public Request(string code) : base("storage.code_exchange") {
				data = new RequestData();
				data.code = code;
			}
		}

		public class ResponseData {
			public string info;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("storage.code_exchange") {}
		}
	}

	public class StoreGuide {
		public class Request : cmd_req {
			public GuideData data;

			/// <summary>
			/// The caller's GuideData object becomes the body directly, without a RequestData
			/// wrapper, so edits made to it later still show in the request.
			/// </summary>
			public Request(GuideData guide) : base("role.updateguide") {
				data = guide;
			}
		}

		public class ResponseData {

		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("role.updateguide") {}
		}
	}
}
