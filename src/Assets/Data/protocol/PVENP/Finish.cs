
/*
 * Message pair for pve.finIns. The request wraps a result record, and the reply is a plain
 * BattleResponseData.
 */
namespace PVE.Finish {
	public class RequestData {
		public int id;
		public ReqestResult result;
	}

	public class ReqestResult {
		public int dead;
		public int iswin;
		public int[] killed;
		public int castlehp;
	}

	public class Request : cmd_req {
		public RequestData data;
		
		/// <summary>
		/// The caller's payload is kept by reference, not copied.
		/// </summary>
		public Request(RequestData reqdata)	: base("pve.finIns") {
			data = reqdata;
		}
	};
	
	public class ResponseData : BattleResponseData{

	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("pve.finIns") {}
	}
	

}
