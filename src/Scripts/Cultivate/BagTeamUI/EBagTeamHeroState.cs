/// <summary>
/// Hero states in the bag team list, with implicit values from 0.
/// </summary>
public enum EBagTeamHeroState
{
	Normal,
	UseHero,
	OreUseHero,
	HeroDead,
}
