/*
 * Declares request and response message classes for activity-related commands, one namespace per
 * command string. Most pair a Request, whose constructor allocates RequestData and copies its
 * arguments into it, with a Response that holds a ResponseData. Several response data classes have
 * no fields. Namespace names do not always match the command prefix: MonthCardRecv uses a storage
 * command, and DayCheckinRecv, PowerRecv and the Vip and Login7Day groups use role commands.
 */
namespace ActivityNP.Get
{
    public class ResponseItemData
    {
        public int id;
    }
    public class ResponseData
    {
        public ResponseItemData[] list;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("activity.get") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// data is allocated even though RequestData has no fields, so it is non-null after
        /// construction.
        /// </summary>
        public Request() :base("activity.get") 
        {
            data = new RequestData();
        }
    }
}

namespace ActivityNP.PayRecv
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("activity.payrecv") { }
    }
    public class RequestData
    {
        public int id;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int id)
            : base("activity.payrecv")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}

namespace ActivityNP.MonthCardRecv
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("storage.usemt") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("storage.usemt")
        {
            data = new RequestData();
        }
    }
}

namespace ActivityNP.MonthCardData
{
    /// <summary>
    /// MonthCardData declares only a Response here, with no matching Request class.
    /// </summary>
    public class ResponseData
    {
        public int days;
        public uint used_time;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("monthticket") { }
    }

   
}

namespace ActivityNP.DayCheckinRecv
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("role.signin") { }
    }
    public class RequestData
    {
        public int day;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The constructor parameter is named id but is stored in the day field.
        /// </summary>
        public Request(int id)
            : base("role.signin")
        {
            data = new RequestData();
            data.day = id;
        }
    }
}

namespace ActivityNP.PowerRecv
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("role.eatchicken") { }
    }

    public class RequestData
    {   
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("role.eatchicken")
        {
            data = new RequestData();
        }
    }
}

namespace ActivityNP.VipGift
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("role.getviplevelbonus") { }
    }
    public class RequestData
    {
        public int level;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The level argument is copied into data.level, the only field this request sends.
        /// </summary>
        public Request(int level)
            : base("role.getviplevelbonus")
        {
            data = new RequestData();
            data.level = level;
        }
    }
}

namespace ActivityNP.VipDaily
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("role.getvipbonus") { }
    }

    public class RequestData
    {

    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("role.getvipbonus")
        {
            data = new RequestData();
        }
    }
}

namespace ActivityNP.Login7Day
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("role.getdailyaward") { }
    }

    public class RequestData
    {
        public int day;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int day)
            : base("role.getdailyaward")
        {
            data = new RequestData();
            data.day = day;
        }
    }
}

namespace ActivityNP.LevelGift
{
    public class ResponseData
    {

    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("storage.getlevelgift") { }
    }

    public class RequestData
    {
        public int id;
    }
    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int id)
            : base("storage.getlevelgift")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}

namespace ActivityNP.LevelGiftGet
{
    /// <summary>
    /// Each entry pairs a gift id with a times count.
    /// </summary>
    public class ResponseItemData
    {
        public int id;
        public int times;
    }
    public class ResponseData
    {
        public ResponseItemData[] level;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("storage.giftlog") { }
    }

    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// Unlike most requests in this file, this constructor leaves data null.
        /// </summary>
        public Request()
            : base("storage.giftlog")
        {
        }
    }
}
