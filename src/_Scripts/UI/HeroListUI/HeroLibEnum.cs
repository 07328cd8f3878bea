// 卡牌表 location
public enum HeroLibLocationEnum
{
	All = 0,
	Fighter = 1,
	Adviser = 2,
}

// 卡牌表 show
public enum HeroLibShowEnum
{
	Show = 1,
}
