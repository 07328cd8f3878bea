////////////////////// 充值相关协议 数据结构定义 /////////////////////////////////////

namespace ChargeNP.ResultNew
{
    //////////////////// 充值结果 ////////////////////
    public class ResponseData
    {
		public string order;
    }

    /// <summary>
    /// Reply to the charge.finish command. Its data carries only an order string, the field name
    /// ChargeNP.Result's request fills from its serial.
    /// </summary>
    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("charge.finish") { }
    }
}
