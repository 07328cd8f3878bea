
/*
 * Holds the empty PVE.addtimes reply and a payload carrying a stage number.
 */
namespace PVE.UseBattleToken
{
	public class ResponseData {

	}
	
	public class Response : cmd_res {
		public ResponseData data;
		
		public Response() : base("PVE.addtimes") {}
	}
	
	public class RequestData {
		public int stage;
	}
}
