// 公告类型 (服务器 atype)
public enum EAnnounceType
{
	/// <summary>
	/// Explicit start at 1, so ModifyName is 8.
	/// </summary>
	Card = 1,
	Thief,
	Augury,
	Equip,
	Ore,
	ComposeEquip,
	ArenaWin,
	ModifyName,
}

public enum EAnnounceColor
{
	/// <summary>
	/// Implicit values from 0, with Yellow first.
	/// </summary>
	Yellow,
	Blue,
	Purple,
	Orange,
	Green,
}

public enum EIsletRewardType
{
	Money,
	BuffPoint,
	DemonCoin,
}

public enum EMusicType
{
	Main,
	WorldMap,
	Ore,
}
