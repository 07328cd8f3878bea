public enum EUseItemType
{
	Money,
	HeroExp,
}
