
/*
 * Message pair for friends.refuse. The request carries the caller's ulong id array in list without
 * copying it, and the reply is empty.
 */
namespace MailNP.Refuse {
	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("friends.refuse") {}
	}

	public class RequestData {
		public ulong[] list;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(ulong[] ids) : base("friends.refuse") {
			data = new RequestData();
			data.list = ids;
		}
	};
}
