/*
 * Receives server "announce" messages and turns them into game events. Awake registers the
 * callback with Network for the Response type. A reply with errno 0 dispatches GE_Announce with
 * its data. Any other errno is wrapped in a ManagerError with the code and protocol name and
 * dispatched as GE_MANAGER_ERROR.
 */
using UnityEngine;
using AnnounceNP;

public class AnnounceManager : MonoBehaviour
{
    private static AnnounceManager announceManager;

    void Awake()
    {
        announceManager = this;
        Network.msInst.AddMsgListener("announce", typeof(Response), this.RequestAnnounce_Callback, this);
    }

    private void RequestAnnounce_Callback(object msg)
    {
        // A message of another type makes this cast throw; a null message is skipped by the check
        // below.
        Response rsp = (Response)msg;
        if (rsp != null)
        {
            if (rsp.errno == 0)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Announce, rsp.data);
            }
            else
            {
                ManagerError errMsg = new ManagerError();
                errMsg.ErrorCode = rsp.errno;
                errMsg.ProtocolApi = "announce";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, errMsg);
            }
        }         
    }
}

namespace AnnounceNP
{
    public class ResponseData
    {
        /// <summary>
        /// 公告类型  0：史诗孕育以及处置成功  1：服务器发布的顶部跑马灯公告  2：抢宝获得
        /// </summary>
        public int atype;
        /// <summary>
        /// 宠物模版ID
        /// </summary>
        public int item;
        /// <summary>
        /// 宠物个数
        /// </summary>
        public int num;
        /// <summary>
        /// 用户名
        /// </summary>
        public string name;
        /// <summary>
        /// 对手名
        /// </summary>
        public string rival;
        /// <summary>
        /// 公告内容
        /// </summary>
        public string msg;
        /// <summary>
        /// 公告消失时间
        /// </summary>
        public int fin;
        /// <summary>
        /// 结算结果 1：胜利 -1：失败 
        /// </summary>
        public int win;
        /// <summary>
        /// 曾用名
        /// </summary>
        public string old_name;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        /// <summary>
        /// Passes the same "announce" name that Awake registers the listener under.
        /// </summary>
        public Response()
            : base("announce")
        {
        }
    }
}
