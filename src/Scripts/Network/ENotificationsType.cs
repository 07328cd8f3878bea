// 本地推送类型 (推送表 type)
public enum ENotificationsType
{
	Time = 1,
	Stamina,
	Vitality,
	Ore_One,
	Ore_Two,
	Ore_Three,
}
