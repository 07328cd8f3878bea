////////////////////// 帽子相关协议 数据结构定义 /////////////////////////////////////

namespace EhatNP
{
    /// <summary>
    /// Pairs an id with a num; the upgrade request carries an array of these as its materials.
    /// </summary>
    public class Materials
    {
        public int id;
        public int num;
    }

    //////////////////// 升级帽子 ////////////////////
    public class RequestData
    {
        public int id;
        public int pos;
        public Materials[] materials;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// Stores id, pos and the materials array by reference under the hero.ehat command. A null
        /// or empty array is kept as given, with no check here.
        /// </summary>
        public Request( int _id, int _pos, Materials[] _materials) 
            : base("hero.ehat")
        {
            data = new RequestData();
            data.id = _id;
            data.pos = _pos;
            data.materials = _materials;
        }
    }

    //////////////////// 升级结果 ////////////////////
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("hero.ehat") { }
    }
}
