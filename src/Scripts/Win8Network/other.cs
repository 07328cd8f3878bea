/*
 * Declares message classes for a family of charge commands, one namespace per command string. In
 * each namespace the Request wraps a RequestData holding an id, and the Response wraps a
 * ResponseData holding an order string and an id. Both classes pass the same command string to
 * their base constructors. Network dispatches responses to listeners by their cmd field.
 * ChargeNP.Result differs: its Response has an empty data class, and it has no Request type, only
 * a RequestData carrying an order.
 */
namespace ChargeNP.Charge91
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		/// <summary>
		/// Passes only the command string to the base; data is left for the receiving side to fill.
		/// </summary>
		public Response() : base("charge.open_baidu") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		/// <summary>
		/// Allocates data and copies the id into it, so data is non-null after construction. Every
		/// Request in the other charge namespaces follows the same pattern with its own command
		/// string.
		/// </summary>
		public Request(int id)
			: base("charge.open_baidu")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeAS
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.openi4") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.openi4")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeiTools
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.openitools") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.openitools")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeKY
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.openky") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.openky")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeXY
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.openxy") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.openxy")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargePP
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.openpp") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.openpp")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeHW
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.open_hw") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.open_hw")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeWDJ
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.open_wdj") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.open_wdj")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.ChargeUC
{
	public class ResponseData
	{
		public string order;
		public int id;
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.open_uc") { }
	}

	public class RequestData
	{
		public int id;
	}
	public class Request : cmd_req
	{
		public RequestData data;

		public Request(int id)
			: base("charge.open_uc")
		{
			data = new RequestData();
			data.id = id;
		}
	}
}

namespace ChargeNP.Result
{
	/// <summary>
	/// Has no fields, so this response carries no payload.
	/// </summary>
	public class ResponseData
	{
	}
	public class Response : cmd_res
	{
		public ResponseData data;
		public Response() : base("charge.finish91") { }
	}

	/// <summary>
	/// Only a data class is declared here; it holds the order string rather than an id.
	/// </summary>
	public class RequestData
	{
		public string order;
	}
}
