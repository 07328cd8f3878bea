
/*
 * Builds the login.login_to_ky request from only a session id and a group.
 */
namespace LoginNP.Login_KY {
	public class RequestData {
		public ulong uin;
		public string account;
		public string token ;
		public string group ;
	}

        public class Request:cmd_req {
        public RequestData data;

        /// <summary>
        /// uin and account are not set here, so they go out as 0 and null.
        /// </summary>
        public  Request(string session_id,string group) : base( "login.login_to_ky") {
            data = new RequestData();
			data.token = session_id;
			data.group = group;
        }
    }
}
