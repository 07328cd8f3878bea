// 所有请求/返回消息的基类: cmd = api名, seq = 请求序号(返回时原样带回), errno = 错误码(0成功)
public class cmd_req
{
	private static int msSeq = 0;

	public string cmd;
	public int seq;

	public cmd_req(string api)
	{
		cmd = api;
		// Interlocked keeps the counter correct when requests are built on several threads. The
		// first request gets seq 1.
		seq = System.Threading.Interlocked.Increment(ref msSeq);
	}
}

public class cmd_res
{
	public string cmd;
	public int seq;
	public int errno;

	public cmd_res(string api)
	{
		cmd = api;
	}
}

public enum ErrorCode
{
	ERROR_SUCCESS = 0,
	/// <summary>
	/// Both names share the value 0.
	/// </summary>
	ERR_SUCCEED = 0,
}

public enum ENUM_ERROR
{
	ERROR_SUCCESS = 0,
}
