/*
 * Defines the friends feature's shared record types and the commands that use them. The commands
 * cover listing, inviting, deleting, sending and picking up a stamina present, mail, search by
 * name, and a new-invite notice. FriendNP holds UserItemData for listed and found players and
 * UserApplyItemData for pending invites, each embedding a cardItemData. Requests copy their
 * constructor arguments into RequestData. The invite, delete, present and mail replies carry no
 * fields.
 */
using System;
using LitJson;

namespace FriendNP
{
    public class UserPresentData   // 体力值
    {
        public UInt32 recv_time;  // 上次领取体力值的时间
        public UInt32 pick_time;   // 今日领取体力的计时
        public UInt32 send_time;   // 今日赠送体力值计时
    }

	public class cardItemData
	{
		public int  id;
		public int  level;   //角色技能等级
		public int  magicskill;   //魔法技能等级
		public int  skill;   //技能等级
	}

    public class UserItemData
    {
        /// <summary>
        /// Same UInt64 type the invite, present and mail requests take, and the element type of the
        /// delete request's array.
        /// </summary>
        public UInt64 u_id;
        public int level;
		public cardItemData card; 
        public string name;
        public float lp;                // 体力值
        public string sociatyName;
        public int rank;
        public UserPresentData present;    // 体力值
        public UInt32 online_time;         // 在线计时
        public UInt32 lastused;            // 上次战斗时间
        public UInt32 pvplastused;         // 上次pvp战斗时间
    }

    public class UserApplyItemData
    {
        public UInt64 u_id;
        public int level;
		public cardItemData card; 
        public string name;
        public UInt32 time;    // 请求时间
    }
}

namespace FriendNP.Get
{
    public class PresentData
    {
        public int today_pick;  // 领取次数
        public int today_send;  // 赠送次数
    }

    public class ResponseData
    {
        /// <summary>
        /// friends and recommends share UserItemData, while invited uses the lighter
        /// UserApplyItemData, which has a request time instead of presence and battle times.
        /// </summary>
        public UserItemData[] friends;
        public PresentData present;
        public int recvStamina;
        public int today_delete;  //每日删除上限
        public UserItemData[] recommends;
        public UserApplyItemData[] invited;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("friends.get") { }
    }

    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request() : base("friends.get")
        {
            data = new RequestData();
        }
    }
}

namespace FriendNP.Add
{
    public class ResponseData
    {

    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("friends.invite") { }
    }

    public class RequestData
    {
        public UInt64 u_id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// Sends the friends.invite command even though the namespace is named Add.
        /// </summary>
        public Request(UInt64 uid)
            : base("friends.invite")
        {
            data = new RequestData();
            data.u_id = uid;
        }
    }
}


namespace FriendNP.Del
{
    public class ResponseData
    {

    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("friends.del") { }
    }

    public class RequestData
    {
        public UInt64[] friends;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The caller's array is stored by reference, so several friends go in one request; an
        /// empty or null array is passed on unchanged.
        /// </summary>
        public Request(UInt64[] list)
            : base("friends.del")
        {
            data = new RequestData();
            data.friends = list;
        }
    }
}

namespace FriendNP.StaminaSend
{
    public class ResponseData
    {

    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("friends.sendpresent") { }
    }

    public class RequestData
    {
        public UInt64 u_id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(UInt64 uid)
            : base("friends.sendpresent")
        {
            data = new RequestData();
            data.u_id = uid;
        }
    }
}

namespace FriendNP.StaminaRecv
{
    public class ResponseData
    {

    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("friends.pickpresent") { }
    }

    public class RequestData
    {
        public UInt64 u_id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(UInt64 uid)
            : base("friends.pickpresent")
        {
            data = new RequestData();
            data.u_id = uid;
        }
    }
}

namespace FriendNP.MailSend
{
    public class ResponseData
    {

    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("mail.send") { }
    }

    public class RequestData
    {
        public UInt64 u_id;
        public string msg;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// Stores the target UInt64 and the message text; content is not checked for length or null
        /// here.
        /// </summary>
        public Request(UInt64 uid, string content)
            : base("mail.send")
		{
			data = new RequestData();
			data.u_id = uid;
			data.msg = content;
		}
	}
}

namespace FriendNP.Search
{
    public class ResponseData
    {
        public UserItemData[] players;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("friends.find") { }
    }

    public class RequestData
    {
        public string name;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// Search is by name only, and the reply returns matching players as full UserItemData
        /// records.
        /// </summary>
        public Request(string name)
            : base("friends.find")
        {
            data = new RequestData();
            data.name = name;
        }
    }
}

namespace FriendNP.New
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
		/// <summary>
		/// Typed as FriendNP.UserApplyItemData directly, not the empty ResponseData declared beside
		/// it, so the notice carries one applicant's u_id, level, card, name and time.
		/// </summary>
		public UserApplyItemData data;
        public Response() : base("friends.newinvite") { }
    }

}
