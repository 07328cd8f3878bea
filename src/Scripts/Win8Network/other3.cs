/*
 * Declares message classes for arena commands: fetching rivals, battle history, the ranking list
 * and the lucky list, plus the arena shop listing and exchange. Each namespace pairs a Request
 * with a Response that passes the same command string to its base. The response data classes
 * mirror the fields of the reply, mostly arrays of per-player records with level, pic, name and
 * u_id.
 */
namespace ArenaNP.Get
{
    public class ResponseItemData
    {
        public int level;
        public int rank;
        public int pic;
        public ulong u_id;
        public string name;
        public int force;
    }
    public class ResponseData
    {
        public int myrank;
        public int rankmax;
        public ResponseItemData[] rivals;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.getrival") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("pvp.getrival")
        {
            data = new RequestData();
        }
    }
}


namespace ArenaNP.LogGet
{
    public class ResponseRivalData
    {
        public int pic;
        public int level;
        public string name;
        public ulong u_id;
    }
    public class ResponseItemData
    {
        /// <summary>
        /// battle_id is a double, unlike the integer ids used elsewhere in these records.
        /// </summary>
        public double battle_id;
        public ulong attacker;
        /// <summary>
        /// The opponent is nested as its own record rather than flattened into the history entry.
        /// </summary>
        public ResponseRivalData rival;
        public uint time;
        public int new_rank;
        public int old_rank;
        public ulong winner;
    }
    public class ResponseData
    {
        public ResponseItemData[] history;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.gethistory") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("pvp.gethistory")
        {
            data = new RequestData();
        }
    }
}

namespace ArenaNP.ShopBuy
{
    public class ResponseData
    {
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("storage.pvpexchange") { }
    }

    public class RequestData
    {
        public int id;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int id)
            : base("storage.pvpexchange")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}

namespace ArenaNP.ShopList
{
    /// <summary>
    /// References ResponseItemData declared below it, which C# allows within a namespace.
    /// </summary>
    public class ResponseData
    {
        public ResponseItemData[] list;
    }

    public class ResponseItemData
    {
        public int id;
        public int item;
        public int price;
        public int num;
        public int getted;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("storage.getpvpshop") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// Unlike the other arena requests, this constructor leaves data null.
        /// </summary>
        public Request()
            : base("storage.getpvpshop")
        {
        }
    }
}

namespace ArenaNP.RankGet
{
    public class ResponseItemData
    {
        public int level;
        public int pic;
        public int rank;
        public string name;
        public string sname;
        public ulong u_id;
        public int force;
    }
    public class ResponseData
    {
        public ResponseItemData[] rank;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.top10") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("pvp.top10")
        {
            data = new RequestData();
        }
    }
}

namespace ArenaNP.LuckGet
{
    public class ResponseItemData
    {
        public int index;
        public int rank;
        public string name;
        public int card;
    }
    public class ResponseData
    {
        public int[] num;
        public ResponseItemData[] users;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pvp.lucky") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("pvp.lucky")
        {
            data = new RequestData();
        }
    }
}
