
/*
 * Builds the login.login_to_i4 request from a uin, account, session id and group.
 */
namespace LoginNP.Login_AS {
	public class RequestData {
		public ulong uin;
		public string account;
		public string token ;
		public string group ;
	}

        public class Request:cmd_req {
        public RequestData data;

        public  Request(ulong uin,string account,string session_id,string group) : base( "login.login_to_i4") {
            data = new RequestData();
			data.uin = uin;
			// The session id argument is sent under the field name token.
			data.token = session_id;
			data.account = account;
			data.group = group;
        }
    }
}
