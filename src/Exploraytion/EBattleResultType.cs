// 战斗结算界面的来源
public enum EBattleResultType
{
	/// <summary>
	/// Pve is 0, the default of an unset EBattleResultType.
	/// </summary>
	Pve,
	Pve_Tutorial,
	Arena,
	Credits,
	Dobk,
	Thief,
	Ore_Getpery,
	Trial_Exp,
	Dwarf,
}
