/*
 * Defines team messages: team.get returns a list of teams, each a ttype with member ids; team.set
 * sends one team's ttype and members; team.set_ore sends several member lists at once. Request
 * constructors store the given arrays by reference.
 */
namespace TeamNP.Get {
	public class Teams {
		public int ttype;
		public int[] members;
	}

	public class ResponseData {
		public Teams[] teams;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("team.get") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		public Request() : base("team.get") {
			data = new RequestData();
		}
	}
}

namespace TeamNP.Set {
	public class RequestData {
		public int ttype;
		public int[] members;
	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// The members array is kept as given, so its length and order go out unchanged.
		/// </summary>
		public Request(int ttype, int[] members) : base("team.set") {
			data = new RequestData();
			data.ttype = ttype;
			data.members = members;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("team.set") {}
	}
}

namespace TeamNP.SetOre {
	public class RequestData {
		/// <summary>
		/// One inner int array per team, so inner lengths may differ, and no ttype is sent
		/// alongside.
		/// </summary>
		public int[][] teams;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int[][] teams) : base("team.set_ore") {
			data = new RequestData();
			data.teams = teams;
		}
	}

	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("team.set_ore") {}
	}
}
