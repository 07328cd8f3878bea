
/*
 * Defines the ore commands: fetching the caves list, starting production and gathering in one
 * cave, listing or refreshing rivals, and starting and finishing a battle against one. Each
 * Request hands its command string to cmd_req, and each Response hands the same string to cmd_res.
 * Refreshpery reuses the Getpery Rivals type, and StartBattle reuses PvpNP.PvpTeamMember for the
 * rival team.
 */
namespace Ore.Get {
	public class RequestData { 
	
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		/// <summary>
		/// The constructor leaves data unassigned, so it stays null, unlike MissionNP.List, which
		/// builds an empty payload.
		/// </summary>
		public Request() : base("ore.get") { 
		}
	};

	public class Caves {
		public int force;
		public int quality;
		public int update;
		public int fin;
		public int money;
		public int product;
	}

	public class ResponseData {

		public Caves[] caves;
	}

	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.get") {}
	}
}

namespace Ore.StartProduce {
	
	public class RequestData { 
		public int cave;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		/// <summary>
		/// The id argument is stored as data.cave, so callers pass a cave identifier here.
		/// </summary>
		public Request(int id) : base("ore.startproduce") { 
			data = new RequestData();
			data.cave = id;
		}
	};

	/// <summary>
	/// Carries the same six fields as Caves, in the same order.
	/// </summary>
	public class ResponseData {
		public int force;
		public int quality;
		public int update;
		public int fin;
		public int money;
		public int product;
	}

	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.startproduce") {}
	}
}

namespace Ore.Gather {
	
	public class RequestData { 
		public int cave;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request(int id) : base("ore.gather") { 
			data = new RequestData();
			data.cave = id;
		}
	};

	/// <summary>
	/// Unlike Caves, the gather reply adds crit and has no force, fin or product field.
	/// </summary>
	public class ResponseData {

		public int money;
		public int quality;
		public int update;
		public int crit; 

	}

	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.gather") {}
	}
}

namespace Ore.Getpery {
	
	public class RequestData { 
	
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request() : base("ore.getpery") { 
		}
	};

	/// <summary>
	/// times comes alongside the rival list, while the Refreshpery reply carries only a list of
	/// this same Rivals type.
	/// </summary>
	public class ResponseData {
		
		public int times;
		public Ore.Getpery.Rivals[] list;
	}

	/// <summary>
	/// Team entries are the per-member records nested in Rivals.team.
	/// </summary>
	public class Team {
		public int id;
		public int level;
		public int star;
		public int evo;
	}
	
	public class Rivals {
		public int   pic;
		public int   u_id;                	//	玩家id	
		public string name;               	//	玩家名字	
		public int level;                //	玩家等级	
		public int force;                //	玩家战力	
		public Team[] team;              	//	玩家阵容	
		public int update;              //  产量	
		public int fin;                   //  成熟时间	
		public int money;                //	可抢金币	
		public int quality;              //  当前品质
		public int pluder;               //  累计已被掠夺的金币
	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.getpery") {}
	}
}

namespace Ore.Refreshpery {
	
	public class RequestData { 
		
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request() : base("ore.refreshpery") { 
		}
	};
	
	public class ResponseData {
		
		public Ore.Getpery.Rivals[] list;
	}

	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.refreshpery") {}
	}
}

namespace Ore.StartBattle {

	public class RequestData {
		public int u_id;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request(int u_id) : base("ore.startBattle") { 
			data = new RequestData();
			data.u_id = u_id;
		}
	};

	/// <summary>
	/// Rival wraps only the team array, which is typed from the PvP protocol.
	/// </summary>
	public class Rival {

		public PvpNP.PvpTeamMember[] team;
	}

	/// <summary>
	/// start_ts is an int, not the uint used for time in mission and mail replies.
	/// </summary>
	public class ResponseData {
		public int battle_id;
		public int start_ts;
		public Rival rival;
	
	}

	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.startBattle") {}
	}
}
namespace Ore.FinBattle {

	public class RequestData {
		public int id;
		public int iswin;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		/// <summary>
		/// iswin is an int, not a bool, so the caller passes the outcome as a number.
		/// </summary>
		public Request(int id, int iswin) : base("ore.finBattle") { 
			data = new RequestData();
			data.id = id;
			data.iswin = iswin;
		}
	};

	public class ResponseData {
		public int success;
		public int money;
		public int crit;
		public int exp;
	}

	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("ore.finBattle") {}
	}
}
