//缺少时可使用的道具: 值为道具 usevalue[0] 所给的物品id
public enum EUseItemType
{
	Money = 6000001,
	HeroExp = 5000001,
}
