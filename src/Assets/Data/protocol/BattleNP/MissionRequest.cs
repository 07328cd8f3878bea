/*
 * Defines the message classes for three mission commands, mission.list, mission.complete and
 * mission.browse, each in its own namespace. Every Request passes its command string to the
 * cmd_req base constructor and fills a data payload. The matching Response names the same string
 * to cmd_res, so a reply can be paired with its request.
 */
using System.Collections.Generic;

namespace MissionNP.List {
	public class RequestData { 
	
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request() : base("mission.list") { 
			data = new RequestData();
		}
	};

	/// <summary>
	/// Missions in progress pair an id with a num array. Finished ones carry a uint time and an int
	/// getted value.
	/// </summary>
	public class ResponseData {
		public MissionAcceptedItem[] accepted;
		public MissionFinishedItem[] finished;
	}

	public class MissionAcceptedItem{
		public int id;
		public int[] num;
	}
	
	public class MissionFinishedItem{
		public int id;
		public uint time;
		public int getted;
	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("mission.list") {}
	}
}
namespace MissionNP.Complete {
	
	public class RequestData { 
		public int id;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request(int id) : base("mission.complete") {
			data = new RequestData();
			data.id = id;
		}
	};

	public class ResponseData {

	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("mission.complete") {}
	}
}
namespace MissionNP.Browse {
	
	public class RequestData { 
		public int id;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request(int id) : base("mission.browse") {
			data = new RequestData();
			data.id = id;
		}
	};
	
	public class ResponseData {
		
	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("mission.browse") {}
	}
}
