/*
 * Describes two arena commands. The info request returns a score array, best-score values and a
 * list of LogData. The new-battle message's data holds one LogData plus a score array. LogData
 * sits in the parent CreditsNP namespace, so both CreditsNP.Get and CreditsNP.Log resolve the bare
 * name to it through outward namespace lookup.
 */
using LitJson;

namespace CreditsNP.Get
{
    public class ResponseData
    {
        public int[] score;
        public int arena; // 全服最高积分
        public int playerscore; // 玩家最高积分
        public int first; // 玩家是否历史最高
        public LogData[] logs;
    }

    public class ResponseData1
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("arena.info") { }
    }

    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request()
            : base("arena.info")
        {
            data = new RequestData();
        }
    }
}

namespace CreditsNP
{
    public class LogData
    {
        public int winner;
        public int loser;
    }
}

namespace CreditsNP.Log
{
    public class ResponseData
    {
        public LogData log;
        public int[] score;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response()
            : base("arena.newbattle")
        { }
    }

    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// Unlike CreditsNP.Get.Request, this constructor leaves data null instead of allocating an
        /// empty RequestData.
        /// </summary>
        public Request()
            : base("arena.newbattle")
        { }
    }
}
