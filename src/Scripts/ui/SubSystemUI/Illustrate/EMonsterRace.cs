// 怪物种族
public enum EMonsterRace
{
	/// <summary>
	/// Numbering starts at 1, so jiangshi is 9.
	/// </summary>
	shanjing = 1,
	guizu,
	yaozu,
	shuizu,
	youling,
	emo,
	kulou,
	yuansu,
	jiangshi,
}
