/*
 * Defines four login commands: creating a user from an account and key, verifying by u_id and an
 * md5 string, binding a device id, and querying an account's u_id. NewUser and Verify return the
 * same fields: user_id, timestamp, token, token_index, host and port. They use two separate
 * ResponseData types, so code reading one cannot take the other without copying. Bind's reply
 * carries no data.
 */
using System;
using LitJson;

namespace LoginNP.NewUser
{
    public class RequestData
    {
        public string account;
        public string key;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// account and key are copied as given; nothing here checks them for null or empty.
        /// </summary>
        public Request(string account, string key)
            : base("login.newuser")
        {
            data = new RequestData();
            data.account = account;
            data.key = key;
        }
    }

    public class ResponseData
    {
        public ulong user_id;
        public int timestamp;
        public string token;
        public int token_index;
        public string host;
        public int port;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("login.newuser")
        { }
    }
}

namespace LoginNP.Verify
{

    public class RequestData
    {
        public UInt64 u_id;
        public string md5;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// md5 is stored exactly as the caller supplies it; no hashing happens in this constructor.
        /// </summary>
        public Request(UInt64 uid, string md5)
            : base("login.verify")
        {
            data = new RequestData();
            data.u_id = uid;
            data.md5 = md5;
        }
    }

    public class ResponseData
    {
        public ulong user_id;
        public int timestamp;
        public string token;
        public int token_index;
        public string host;
        public int port;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("login.verify")
        { }
    }
}

namespace LoginNP.Bind
{

    public class RequestData
    {
        public string deviceId;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// deviceId is copied as given, null included.
        /// </summary>
        public Request(string deviceId)
            : base("login.bind")
        {
            data = new RequestData();
            data.deviceId = deviceId;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("login.bind")
        { }
    }
}

namespace LoginNP.Query
{
    public class RequestData
    {
        public string account;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(string account)
            : base("login.query")
        {
            data = new RequestData();
            data.account = account;
        }
    }

    public class ResponseData
    {
        /// <summary>
        /// A ulong, the same width as the UInt64 u_id that the Verify request takes.
        /// </summary>
        public ulong u_id;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("login.query")
        { }
    }
}
