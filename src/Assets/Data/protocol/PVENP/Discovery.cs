
/*
 * Message pair for PVE.search on an instance. The reply is a battle result plus a thief record.
 */
namespace PVE.Discovery {
	public class RequestData {
		public int instance;
	}
	
	public class Request : cmd_req {
		public RequestData data;
		
		public Request(int instance_id) : base("PVE.search") {
			data = new RequestData();
			data.instance = instance_id;
		}
	};
	
	public class ResponseData : BattleResponseData{
		public Thief thief;
	}

	public class Thief
	{
		/// <summary>
		/// findtime is unsigned, matching the uint time fields in mail and mission data.
		/// </summary>
		public uint findtime;
		public int id;
		public int state;
		public int ttype;
	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("PVE.search") {}
	}
}
