
/*
 * Builds the login.login_to_pp request from a uin, account, session id and group.
 */
namespace LoginNP.Login_PP {
	public class RequestData {
		public ulong uin;
		public string account;
		public string sid ;
		public string group ;
	}

        public class Request:cmd_req {
        public RequestData data;

        public  Request(ulong uin,string account,string session_id,string group) : base( "login.login_to_pp") {
            data = new RequestData();
			data.uin = uin;
			// The session id is sent under the field name sid.
			data.sid = session_id;
			data.account = account;
			data.group = group;
        }
    }
}
