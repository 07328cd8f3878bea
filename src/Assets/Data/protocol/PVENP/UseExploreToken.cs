
/*
 * Message pair for PVE.addsearchtimes. The request puts the given id in instance, and the reply
 * has no fields.
 */
namespace PVE.UseExploreToken {
	public class ResponseData {

	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("PVE.addsearchtimes") {}
	}

	
	public class RequestData {
		public int instance;
	}
	
	public class Request : cmd_req {
		public RequestData data;
		
		public Request(int id) : base("PVE.addsearchtimes") {
			data = new RequestData();
			data.instance = id;
		}
	};
}
