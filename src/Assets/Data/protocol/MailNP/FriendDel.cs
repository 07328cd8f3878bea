
/*
 * Message pair for mail.delete. The request sends the caller's int id array as is, and the reply
 * has no fields.
 */
namespace MailNP.FriendDel {
	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("mail.delete") {}
	}

	public class RequestData {
		public int[] idlist;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int[] ids) : base("mail.delete") {
			data = new RequestData();
			data.idlist = ids;
		}
	};
}
