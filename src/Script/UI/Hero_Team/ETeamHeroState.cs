/// <summary>
/// Hero states for team use: usable, or the team is full.
/// </summary>
public enum ETeamHeroState
{
	CanUseHero,
	TeamFull,
}
