/*
 * Defines message pairs for rune commands: two empty requests that each reply with a stage number,
 * a strengthen request naming a target gid and a list of material id, gid and num entries, and a
 * mount request with hero, rune and pos. The mount command uses the hero prefix and replies with a
 * list of id and num item entries.
 */
namespace RunesNP {
	// 符文测算
	public class Augury {
		public class RequestData {

		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// rune.augury and rune.getstage share the same reply shape, a single stage int.
			/// </summary>
			public Request() : base("rune.augury") {
				data = new RequestData();
			}
		}

		public class ResponseData {
			public int stage;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("rune.augury") {}
		}
	}

	// 测算关卡
	public class AuguryStage {
		public class RequestData {

		}

		public class Request : cmd_req {
			public RequestData data;

			public Request() : base("rune.getstage") {
				data = new RequestData();
			}
		}

		public class ResponseData {
			public int stage;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("rune.getstage") {}
		}
	}

	// 符文强化
	public class Strength {
		public class Materials {
			public int id;
			public int gid;
			public int num;
		}

		public class RequestData {
			public int gid;
			public Materials[] materials;
		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// The materials array is stored by reference, not copied, so later changes to it show
			/// in the request.
			/// </summary>
			public Request(int gid, Materials[] materials) : base("rune.strength") {
				data = new RequestData();
				data.gid = gid;
				data.materials = materials;
			}
		}

		public class ResponseData {

		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("rune.strength") {}
		}
	}

	// 英雄装配符文
	public class HeroMountrune {
		public class RequestData {
			public int hero;
			public int rune;
			public int pos;
		}

		public class Request : cmd_req {
			public RequestData data;

			/// <summary>
			/// pos is sent as given, with no range check here.
			/// </summary>
			public Request(int hero, int rune, int pos) : base("hero.mountrune") {
				data = new RequestData();
				data.hero = hero;
				data.rune = rune;
				data.pos = pos;
			}
		}

		public class Item {
			public int id;
			public int num;
		}

		public class ResponseData {
			public Item[] items;
		}

		public class Response : cmd_res {
			public ResponseData data;

			public Response() : base("hero.mountrune") {}
		}
	}
}
