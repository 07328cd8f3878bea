////////////////////// 充值相关协议 数据结构定义 /////////////////////////////////////

namespace ChargeNP.ChargeTest
{
    //////////////////// 充值模拟 ////////////////////
    public class ResponseData
    {

    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("charge.testpay") { }
    }

    public class RequestData
    {
        public int id;
    }
    /// <summary>
    /// Builds a charge.testpay request carrying only the integer id. The Response for the same
    /// command string has an empty ResponseData, so its data holds no fields.
    /// </summary>
    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int id)
            : base("charge.testpay")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}
