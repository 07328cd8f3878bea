// 矮人: 卡片类型
public enum EDwarfType
{
	None,
	Battle,
	E,
	Key,
	Box,
	Card,
	Exp,
}

public enum EDwarfCardState
{
	CloseCard,
	OpenCard,
	ShowCard,
	UseCard,
	Battle,
}

// 层状态 (服务器 floors.state)
public enum EDwarfFloorState
{
	/// <summary>
	/// NotStart is 0 and End is 3, so a server state number cast to this enum maps to these names
	/// in that order.
	/// </summary>
	NotStart,
	Accepted,
	Battle,
	End,
}

public enum EDwarfFloorType
{
	Card,
	Battle,
	Box,
	BoxEnd,
}

public enum EDwarfNewFloorType
{
	Normal,
	Jump,
	Finbattle,
}

public enum EDwarfFloorNumState
{
	Close,
	Open,
	Use,
}

// 矮人宝箱表 id
public enum EDwarfBoxType
{
	Box = 1,
}
