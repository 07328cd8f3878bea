/*
 * Returns the hero list for a team type by handing the request to one of four mode-specific
 * providers, each created once in the constructor and reused on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagTeamHeroList
{
	private NormalBagTeamHero normalBagTeamHero;
	private OreBagTeamHero oreBagTeamHero;
	private IsletTeam isletTeam;
	private DwarfTeam dwarfTeam;
	
	public BagTeamHeroList()
	{
		normalBagTeamHero = new NormalBagTeamHero();
		oreBagTeamHero = new OreBagTeamHero();
		isletTeam = new IsletTeam();
		dwarfTeam = new DwarfTeam();
	}
	
	public List<TeamInfo> GetBagTeamHeroList(TeamType _teamType)
	{
		// All three ore types share the ore provider, and island and dwarf each have their own;
		// every other type, including unlisted values, falls through to the normal provider.
		if(_teamType == TeamType.Ore_One
			|| _teamType == TeamType.Ore_Two
			|| _teamType == TeamType.Ore_Three)
		{
			return oreBagTeamHero.GetBagHeroInfoList(_teamType);
		}
		else if(_teamType == TeamType.Pve_Islet)
		{
			return isletTeam.GetBagHeroInfoList(_teamType);
		}
		else if(_teamType == TeamType.Pvp_Dwarf)
		{
			return dwarfTeam.GetBagHeroInfoList(_teamType);
		}
		return normalBagTeamHero.GetBagHeroInfoList(_teamType);
	}
}
