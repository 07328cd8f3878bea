
/*
 * Builds the login.login_to_hw request and sends the session id as token.
 */
namespace LoginNP.Login_HW {
	public class RequestData {
		public string uid;
		public string account;
		public string token ;
		public string group ;
	}

        public class Request:cmd_req {
        public RequestData data;

        public  Request(ulong uin,string account,string session_id,string group) : base( "login.login_to_hw") {
            data = new RequestData();
            // uid is a string, so the numeric uin is sent as its decimal text; for example, 42
            // becomes "42".
            data.uid = uin.ToString();
			data.token = session_id;
			data.account = account;
			data.group = group;
        }
    }
}
