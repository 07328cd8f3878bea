/*
 * Defines the message shapes for three chat commands: posting a text, fetching chat logs from an
 * index, and a new-message notice. Each Request subclass passes its command string to the cmd_req
 * base and fills a fresh RequestData from its constructor arguments. Each Response passes the same
 * string to cmd_res and exposes a data field for the reply. The notice has only a Response, and
 * its data type has no fields.
 */
using System;
using LitJson;

namespace ChatNP.Post
{
    public class RequestData
    {
        /// <summary>
        /// Starts as an empty string, but the Post constructor overwrites it with whatever argument
        /// it receives, null included.
        /// </summary>
        public string msg = System.String.Empty;
    }
    public class Request : cmd_req
    {
        public RequestData data;

        public Request(string msg)
            : base("chat.post")
        {
            data = new RequestData();
            data.msg = msg;
        }
    }

    public class ResponseData
    {
        public UInt32 msg_idx;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("chat.post")
        { }
    }
}

namespace ChatNP.Get
{
    public class RequestData
    {
        public UInt32 index;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(UInt32 index)
            : base("chat.get")
        {
            data = new RequestData();
            data.index = index;
        }
    }

    public class ResponseData
    {
        public ChatData[] logs;
    }

    public class ChatData
    {
        public UInt32 MsgId; // 消息编号
        public Int32 PostTime; // 发送时间
        public Int32 MsgType; // 消息类型
        public UInt64 Sender; // 发送者
        public string SenderName = System.String.Empty; // 发送者
        public string Msg = System.String.Empty; // 聊天内容
    }
    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("chat.get")
        { }
    }
}

namespace ChatNP.NewMsg
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("chat.newmsg")
        { }
    }
}

////////////////////// 聊天相关协议 数据结构定义 /////////////////////////////////////
