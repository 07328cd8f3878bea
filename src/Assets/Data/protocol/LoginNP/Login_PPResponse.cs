
/*
 * Reply to login.login_to_pp with user id, host, port, timestamp, token, token index and platform.
 */
namespace LoginNP.Login_PP {
	public class ResponseData {
		public ulong user_id;
		public string host;
		public int port;
		public int timestamp ;
		public string token ;
		public int token_index;
	    public string platform;
	}

	public class Response:cmd_res {
        public ResponseData data;
        public Response() : base( "login.login_to_pp") { }
    }
}
