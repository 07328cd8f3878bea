
/*
 * Message pair for friends.confirm. The request carries a single ulong user id in u_id, and the
 * reply has no fields.
 */
namespace MailNP.FriendAccept {
	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("friends.confirm") {}
	}

	public class RequestData {
		public ulong u_id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(ulong id) : base("friends.confirm") {
			data = new RequestData();
			data.u_id = id;
		}
	};
}
