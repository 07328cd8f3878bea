/// <summary>
/// Ore reward amount tiers, and ore kinds numbered from CopperOre = 1 through PlatinaOre = 4.
/// </summary>
public enum OreMoneyType
{
	VeryLittle,
	Little,
	Much,
	VeryMuch,
}

public enum OreType
{
	CopperOre = 1,
	SilverOre,
	GoldOre,
	PlatinaOre,
}
