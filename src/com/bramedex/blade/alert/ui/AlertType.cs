// 弹出框类型
public enum AlertType
{
	MSG,
	OK,
	CANCEL,
	OKANDCANCEL,
	CANCELANDOK,
	RETRY,
	CANCELPAY,
}

// 弹出框返回: OKANDCANCEL 按钮序号 + 1
public enum AlertReturnType
{
	/// <summary>
	/// NONE is 0, so an alert result that was never set reads as NONE.
	/// </summary>
	NONE,
	OK,
	CANCEL,
	RETRY,
	PAY,
}

public enum EIconShowType
{
	Normal,
	Detail,
}
