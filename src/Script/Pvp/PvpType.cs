/// <summary>
/// Two PvP enums, one for the result kind (Normal or ORE) and one for the PvP mode, both numbered
/// from zero.
/// </summary>
public enum PvpResultType
{
	Normal,
	ORE,
}

public enum PvpType
{
	Rank,
	Dobk,
	Credits,
}
