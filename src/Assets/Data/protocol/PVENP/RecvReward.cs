
/*
 * Message pair for PVE.getaward, naming a chapter and a box. The reply has no fields.
 */
namespace PVE.RecvReward {
	public class ResponseData {

	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("PVE.getaward") {}
	}

	public class RequestData {
		public int chapter;
		public int box;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int chapterid, int boxIndex) : base("PVE.getaward") {
			data = new RequestData();
			data.chapter = chapterid;
			// Callers pass a zero-based box index, but the wire value is one-based: index 0 goes
			// out as box 1.
			data.box = boxIndex + 1;
		}
	};
}
