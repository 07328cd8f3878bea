
/*
 * Builds the login.login_to_tbt request. Unlike the AS, HW, KY and PP requests, the session id
 * keeps its own field name, session_id.
 */
namespace LoginNP.Login_TBT {
	public class RequestData {
		public ulong uin;
		public string account;
		public string session_id ;
		public string group ;
	}

        public class Request:cmd_req {
        public RequestData data;

        public  Request(ulong uin,string account,string session_id,string group) : base( "login.login_to_tbt") {
            data = new RequestData();
			data.uin = uin;
			data.session_id = session_id;
			data.account = account;
			data.group = group;
        }
    }
}
