/*
 * Two-way mapping: id 1 pairs with the diamond team type; every other id gives the exp type, and
 * every other type gives id 2.
 */
using UnityEngine;

public class SpecialinsType
{
    public static TeamType GetTeamType(int _id)
    {
        if (_id == 1)
        {
            return TeamType.Pvp_Special_Diamond;
        }

        return TeamType.Pvp_Special_Exp;
    }

    public static int GetTrialID(TeamType _teamType)
    {
        if (_teamType == TeamType.Pvp_Special_Diamond)
        {
            return 1;
        }
        return 2;
    }
}
