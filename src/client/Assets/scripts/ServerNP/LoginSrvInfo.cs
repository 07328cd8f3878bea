/*
 * Describes the directory commands. dir.list returns the server list and a his array. dir.onselect
 * sends a his array and gets back a role id, host, port, timestamp, token and token index. SrvItem
 * lives in the parent LoginNP namespace, so SrvList resolves it by its short name. Login_91
 * declares only a RequestData.
 */
using System;
using LitJson;

namespace LoginNP
{
    public class SrvItem
    {
        public int id;
        public string name;
        public int state;   // 0:关闭，1:开启（推荐）
    }
}

namespace LoginNP.SrvList
{

    public class ResponseData
    {
        public SrvItem[] servers;
        public int[] his;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("dir.list")
        { }
    }

    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request()
            : base("dir.list")
        {
            data = new RequestData();
        }
    }
}

namespace LoginNP.Enter
{
    public class ResponseData
    {
        public ulong role_id;
        public string host;
        public int port;
        public int timestamp;
        public string token;
        public int token_index;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("dir.onselect")
        { }
    }

    public class RequestData
    {
        public int[] his;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// The his array is stored by reference and sent as given; a null array stays null.
        /// </summary>
        public Request(int[] his)
            : base("dir.onselect")
        {
            data = new RequestData();
            data.his = his;
        }
    }
}

namespace LoginNP.Login_91
{
    public class RequestData
    {
        public UInt64 uin;
        public string account;
        public string session_id;
		public string group;
    }
}
