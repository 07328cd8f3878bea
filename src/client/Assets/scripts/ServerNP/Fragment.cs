/*
 * Defines the fuse-by-id request and its empty reply under the storage.fuse2 command string, the
 * same string and shape DobkNP.Compose uses.
 */
namespace FragmentNP.Fuse
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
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
