/*
 * Holds the networking constants and the pending-request records used by Network. Api holds event
 * names, two of which Network compares against when dispatching. RequestQueue keeps sent requests
 * until their responses arrive, plus two sets of command names that decide whether a pending
 * request is sent again or replaced by a bag refresh when the queue is resent. Init must be called
 * before any other RequestQueue method because it creates all three lists.
 */
using System.Collections.Generic;
namespace NetworkDefine
{
    public class Api
    {
        public const string NET_DNS_ERROR = "net.dns.error";
        public const string NET_CONNECT_FAIL = "net.connect.fail";
        public const string NET_DIS_CONNECT = "net.dis.connect";
        public const string NET_DIS_CONNECT_RECV = "net.dis.connect.recv";
        public const string NET_TOKEN_OUTTIME = "net.token.outtime";
    }

    public class Error
    {

    }

    public class RequestQueue
    {
        /// <summary>
        /// Requests sent but not yet answered. RequestingMsgs returns this live list, not a copy.
        /// </summary>
        private List<cmd_req> mRequestingMsgs = null;
        private List<string> mResendApis = null;
        private List<string> mIngoreAndGetBagApis = null;

        public void Init()
        {
            mRequestingMsgs = new List<cmd_req>();
            mResendApis = new List<string>();
            mIngoreAndGetBagApis = new List<string>();
        }

        public List<cmd_req> RequestingMsgs
        {
            get { return mRequestingMsgs; }
        }
        

        public void AddRequest(cmd_req req)
        {
            mRequestingMsgs.Add(req);
        }

        public void ClearAll()
        {
            mRequestingMsgs.Clear();
        }

        /// <summary>
        /// Removes every pending request with this seq and returns how many were removed, or 0 when
        /// none match.
        /// </summary>
        public int RemoveRequest(int sequece)
        {
            System.Predicate<cmd_req> match = delegate(cmd_req obj)
             {
                 return obj.seq == sequece;
             };
            int removeCount = mRequestingMsgs.RemoveAll(match);
            return removeCount;
        }

        /// <summary>
        /// Returns a new list, which is empty rather than null when no request matches.
        /// </summary>
        public List<cmd_req> QueryRequests(string api)
        {
            System.Predicate<cmd_req> match = delegate(cmd_req obj)
            {
                return obj.cmd == api;
            };
            return mRequestingMsgs.FindAll(match);
        }

        /// <summary>
        /// Adding the same command twice keeps a single entry, and the same holds for
        /// AddIngoreAndGetBagApi.
        /// </summary>
        public void AddResendApi(string api)
        {
            if (!mResendApis.Contains(api))
            {
                mResendApis.Add(api);
            }
        }

        public bool IsResendApi(string api)
        {
            return mResendApis.Contains(api);
        }

        public void AddIngoreAndGetBagApi(string api)
        {
            if (!mIngoreAndGetBagApis.Contains(api))
            {
                mIngoreAndGetBagApis.Add(api);
            }
        }
        public bool IsIngoreAndGetBagApi(string api)
        {
            return mIngoreAndGetBagApis.Contains(api);
        }
    }

}
