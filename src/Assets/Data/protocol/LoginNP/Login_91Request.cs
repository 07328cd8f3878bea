
/*
 * Builds the login.login_to_bd request by copying the uin, account, session id and group arguments
 * into its data payload.
 */
namespace LoginNP.Login_91 {
        public class Request:cmd_req {
        public RequestData data;

        public  Request(ulong uin,string account,string session_id,string group) : base( "login.login_to_bd") {
            data = new RequestData();
			data.uin = uin;
			data.session_id = session_id;
			data.account = account;
			data.group = group;
        }
    }
}
