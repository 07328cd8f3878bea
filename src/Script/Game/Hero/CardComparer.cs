/*
 * Sorts BagCardItem values by power, then star, Evo and level, each highest first. Compare stores
 * the two items in fields that the Is...Equals helpers and CompareKeys read, so those fields must
 * be set before any helper runs. The sort type decides at which key ties stop being broken.
 */
using System;
using System.Collections.Generic;

public class HeroComparer : IComparer<BagCardItem>
{
    public enum HeroSortType
    {
        force,
        star,
        evo,
        level,
        gid,

        /// <summary>
        /// count matches no branch in Compare, so it keeps the full CompareKeys order.
        /// </summary>
        count,
    };

    private BagCardItem hero2;
    private BagCardItem hero1;
    private HeroSortType heroSortType;

    public HeroComparer(HeroSortType _heroSortType)
    {
        heroSortType = _heroSortType;
    }

    public int Compare(BagCardItem _hero1, BagCardItem _hero2)
    {
        hero1 = _hero1;
        hero2 = _hero2;

        // Starts from the full key order; each branch below replaces it with a comparison that
        // stops at its own key, so force with equal power returns 0 even when stars differ.
        int sortValue = CompareKeys();

        // force
        if (heroSortType == HeroSortType.force)
        {
            // Arguments are swapped for descending order: power 20 against 10 gives a positive
            // result, so the 20 sorts first.
            sortValue = hero2.power.CompareTo(hero1.power);
        }
        // star
        else if (heroSortType == HeroSortType.star)
        {
            if (IsForceValueEquals())
            {
                sortValue = hero2.star.CompareTo(hero1.star);
            }
        }
        // evo
        else if (heroSortType == HeroSortType.evo)
        {
            if (IsForceValueEquals() && IsStarEquals())
            {
                sortValue = hero2.Evo.CompareTo(hero1.Evo);
            }
        }
        // level
        else if (heroSortType == HeroSortType.level)
        {
            if (IsForceValueEquals() && IsStarEquals() && IsEvoEquals())
            {
                sortValue = hero2.level.CompareTo(hero1.level);
            }
        }
        // gid
        else if (heroSortType == HeroSortType.gid)
        {
            if (IsForceValueEquals() && IsStarEquals() && IsEvoEquals() && IsLevelEquals())
            {
                // Only gid breaks a full tie, by ts ascending, so the smaller ts comes first.
                sortValue = hero1.ts.CompareTo(hero2.ts);
            }
        }

        return sortValue;
    }

    private bool IsForceValueEquals()
    {
        return hero2.power == hero1.power;
    }

    private bool IsStarEquals()
    {
        return hero2.star == hero1.star;
    }

    private bool IsEvoEquals()
    {
        return hero2.Evo == hero1.Evo;
    }

    private bool IsLevelEquals()
    {
        return hero2.level == hero1.level;
    }

    private int CompareKeys()
    {
        if (!IsForceValueEquals()) return hero2.power.CompareTo(hero1.power);
        if (!IsStarEquals()) return hero2.star.CompareTo(hero1.star);
        if (!IsEvoEquals()) return hero2.Evo.CompareTo(hero1.Evo);
        // Level is the last key, so this returns 0 when all four keys match.
        return hero2.level.CompareTo(hero1.level);
    }
}
