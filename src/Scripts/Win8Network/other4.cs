/*
 * Request and response classes for the storage.opencapsule command: the request sends a uint id,
 * and the response data lists Item entries, each an id with a count.
 */
namespace CapsuleNP.Open
{
    public class RequestData
    {
        public uint id;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request(uint id) : base("storage.opencapsule")
        {
            data = new RequestData();
            data.id = id;
        }
    }

    public class ResponseData
    {
        public Item[] items;
    }
    public class Item 
    {
        public uint id;
        public int num;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response()
            : base("storage.opencapsule")
        {
        }
    }
}
