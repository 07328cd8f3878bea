/// <summary>
/// Team slot identifiers whose values are set explicitly, so declaration order is not numeric
/// order: Ore_Getpery is 13 but is listed before 7.
/// </summary>
public enum TeamType
{
	Pve = 1, //PVE
	
#region Pvp
	Pvp_Defense = 2, // 防守
	Pvp_Attack = 3, // 攻击
#endregion
#region Ore
	Ore_One = 4, // 采矿防守
	Ore_Two = 5,
	Ore_Three = 6,
	//!注释 原Ore_Getpery更改 采集vip宝藏地防守队伍
	Ore_Getpery = 13,

	Pvp_Special_Diamond = 7,
	/// <summary>
	/// Takes the value 8 implicitly, following Pvp_Special_Diamond = 7.
	/// </summary>
	Pvp_Special_Exp,

#endregion
#region Pve_Islet
	   Pve_Islet = 9,
#endregion
#region dwarf
	   Pvp_Dwarf = 10,
#endregion
#region Dobk
	   Dobk_Attack = 11,
#endregion
#region
	Thief = 12,
#endregion

	/// <summary>
	/// Number is 14, one above the highest other regular value (13); Pve_Tutorial stands apart at
	/// 999.
	/// </summary>
	Number = 14,

	Pve_Tutorial = 999
}
