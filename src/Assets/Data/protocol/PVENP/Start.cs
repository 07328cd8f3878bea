
/*
 * Message pair for pve.enterIns. The request names an instance, and the reply nests waves; each
 * wave has a time, an interval and monsters, and each monster has items.
 */
namespace PVE.Start {
	public class RequestData {
	
		public int instance;
	}
	
	public class Request : cmd_req {
		
		public RequestData data;
		
		public Request(int instance_id) : base("pve.enterIns") {
			data = new RequestData();
			data.instance = instance_id;
		}
	};

	public class ResponseData {
		public int id;
		public int instance;
		public Wave[] waves;
	}
	
	public class Wave {
		public int time;
		public int interval;
		public Monster[] monsters;
	}
	
	public class Monster {
		public int gid;
		public int id;
		public int level;
		public int pos;
		/// <summary>
		/// Items are the per-monster id and num pairs.
		/// </summary>
		public Item[] items;
	}

	public class Item {
		public int id;
		public int num;
	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("pve.enterIns") {}
	}
	
}
