
/*
 * Message pair for mail.read. The request carries one int id, and the reply has no fields.
 */
namespace MailNP.SystemRecv {
	public class ResponseData {

	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("mail.read") {}
	}

	public class RequestData {
		public int id;
	}

	public class Request : cmd_req {
		public RequestData data;

		public Request(int id) : base("mail.read") {
			data = new RequestData();
			data.id = id;
		}
	};
}
