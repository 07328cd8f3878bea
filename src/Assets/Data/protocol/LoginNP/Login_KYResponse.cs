
/*
 * Reply to login.login_to_ky: user id, host and port, timestamp, token and token index, and
 * account, uin and platform strings.
 */
namespace LoginNP.Login_KY {
	public class ResponseData {
		public ulong user_id;
		public string host;
		public int port;
		public int timestamp ;
		public string token ;
		public int token_index;
	    public string account;
	    public string uin;
        public string platform;
	}

	public class Response:cmd_res {
        public ResponseData data;
        public Response() : base( "login.login_to_ky") { }
    }
}
