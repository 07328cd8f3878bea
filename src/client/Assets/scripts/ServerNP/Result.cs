/*
 * Builds the charge.finish91 request, storing the caller's serial string in data.order.
 */
using ChatNP;
using LitJson;

namespace ChargeNP.Result
{
    public class Request : cmd_req
    {
        public RequestData data;

        public Request(string serial)
            : base("charge.finish91")
        {
            data = new RequestData();
            data.order = serial;
        }
    }
}
