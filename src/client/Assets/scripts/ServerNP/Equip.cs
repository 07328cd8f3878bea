/*
 * Builds requests for three equipment commands keyed by a uint gid: strengthen, evolve with a
 * second sameequip value, and lock or unlock. All three replies carry empty data.
 */
namespace EquipNP.strengthen
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("equip.strength") { }
    }

    public class RequestData
    {
        public uint gid;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(uint gid)
            : base("equip.strength")
        {
            data = new RequestData();
            data.gid = gid;
        }
    }
}

namespace EquipNP.evolution
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("equip.evolution") { }
    }

    public class RequestData
    {
        public uint gid;
        public uint sameequip;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(uint gid, uint sameequip)
            : base("equip.evolution")
        {
            data = new RequestData();
            data.gid = gid;
            data.sameequip = sameequip;
        }
    }
}

namespace EquipNP.Lock
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("equip.lock") { }
    }

    public class RequestData
    {
        public uint gid;
        /// <summary>
        /// The constructor writes only 0 or 1 here.
        /// </summary>
        public uint locked;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The lock flag travels as a uint because RequestData.locked is uint, so the bool is
        /// mapped by hand. Request(7, true) gives gid 7 and locked 1; Request(7, false) gives gid 7
        /// and locked 0.
        /// </summary>
        public Request(uint gid, bool locked)
            : base("equip.lock")
        {
            data = new RequestData();
            data.gid = gid;
            if (locked)
            {
                data.locked = 1;
            }
            else
            {
                data.locked = 0;
            }
        }
    }
}
