/*
 * Declares request and reply shapes for four commands: listing protected items, fusing by id,
 * protecting an item, and pvp.findprey for an item. Each command sits in its own namespace with
 * its own RequestData and ResponseData. Every Request constructor here allocates RequestData and
 * copies its arguments into it. The Compose and Lock replies carry no fields.
 */
using System;

namespace DobkNP.Get
{
    public class ResponseItemData
    {
        public int id;
        public int num;
        public UInt32 itemTime;
    }

    /// <summary>
    /// begin and fin are unsigned 32-bit values, so they cannot be negative; the shape pairs them
    /// with one item id.
    /// </summary>
    public class ResponseLockItemData
    {
        public int id;
        public UInt32 begin;
        public UInt32 fin;
    }

    public class ResponseData
    {
        public ResponseLockItemData[] list;//上锁的道具列表
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.getprotected") { }
    }

    public class RequestData
    {

    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("pvp.getprotected")
        {
            data = new RequestData();
        }
    }
}

namespace DobkNP.Compose
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        /// <summary>
        /// Uses the same command string, storage.fuse2, as FragmentNP.Fuse, with an identical
        /// id-only request shape.
        /// </summary>
        public Response() : base("storage.fuse2") { }
    }

    public class RequestData
    {
        public int id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int id)
            : base("storage.fuse2")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}
namespace DobkNP.Lock
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.protect") { }
    }

    public class RequestData
    {
        public int id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int id)
            : base("pvp.protect")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}

namespace DobkNP.GrabGet
{
    public class ResponseCardItemData
    {
        public int evo;
        public int star;
        public int id;
        public int level;
    }

    public class ResponseItemData
    {
        public UInt64 u_id;
        public string name;
        public int level;
        public ResponseCardItemData[] team;
        public int npc;
    }

    public class ResponseData
    {
        public ResponseItemData[] list;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.findprey") { }
    }

    public class RequestData
    {
        public int item;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The constructor's id argument is stored in the field named item, so the outgoing data
        /// has item, not id.
        /// </summary>
        public Request(int id)
            : base("pvp.findprey")
        {
            data = new RequestData();
            data.item = id;
        }
    }
}
