/*
 * Keeps client-side copies of floor and hero data received as DwarfNP.Get messages.
 * DwarfCardLibrary only accumulates floors. DwarfHeroLibrary keeps a hero list, the subset chosen
 * for battle, the list of rivals and the team of the selected rival. Battle and rival updates look
 * heroes up by id and change the stored objects in place. Rival updates therefore need an order:
 * SetRivalsList, then SetUseRivals, then the PveCardData overload of SetRivalsTeamList.
 */
using UnityEngine;
using System.Collections.Generic;

public class DwarfCardLibrary
{
    /// <summary>
    /// Entries are only appended, never removed, so passing the same floor twice stores it twice.
    /// </summary>
    private List<DwarfNP.Get.Floors> floorList = new List<DwarfNP.Get.Floors>();
    public void SetFloor(DwarfNP.Get.Floors _floor)
    {
        if (null == _floor)
        {
            Debug.LogError("_floor value null");
            return;
        }

        if (null == floorList)
        {
            Debug.LogError("floorList value null");
            return;
        }

        floorList.Add(_floor);
    }

    public void SetFloor(DwarfNP.Get.Floors[] _floors)
    {
        if(null == _floors)
        {
            Debug.LogError("_floors value null");
            return;
        }

        // Null elements are logged and skipped by the single-floor overload, and the rest are
        // still added.
        for(int i = 0; i < _floors.Length; i++)
        {
            SetFloor(_floors[i]);
        }
    }
}
public class DwarfHeroLibrary
{
    /// <summary>
    /// Returns the live list, so a caller that changes it changes the library's own heroes.
    /// </summary>
    public List<DwarfNP.Get.Heros> HeroList
    {
        get { return heroList; }
    }
    public DwarfNP.Get.Heros[] BattleHeroList
    {
        get 
        {
            // ToArray builds a fresh array on each read, but its elements are the same hero
            // objects held in heroList, so edits to them show through.
            return battleHeroList.ToArray();
        }
    }

    public DwarfNP.Get.Heros[] RivalsTeamList
    {
        get
        {
            return rivalsTeamList.ToArray();
        }
    }

    public DwarfNP.Get.Rivals CurUseRivals
    {
        get { return useRivals; }
    }
    
    private DwarfNP.Get.Rivals useRivals;
    private List<DwarfNP.Get.Heros> heroList = new List<DwarfNP.Get.Heros>();
    private List<DwarfNP.Get.Heros> battleHeroList = new List<DwarfNP.Get.Heros>();
    private List<DwarfNP.Get.Heros> rivalsTeamList = new List<DwarfNP.Get.Heros>();
    private List<DwarfNP.Get.Rivals> rivalsHeroList = new List<DwarfNP.Get.Rivals>();
    
    public void SetHeroList(DwarfNP.Get.Heros[] _heros)
    {
        if(null == heroList)
        {
            Debug.LogError("heroList value null");
            return;
        }

        // The list is cleared before the null check, so null input empties it; SetRivalsList
        // instead returns early on null and keeps the old rivals.
        heroList.Clear();

        if(null == _heros)
        {
            return;
        }

        for(int i = 0; i < _heros.Length; i++)
        {
            heroList.Add(_heros[i]);
        }
    }

    public void SetRivalsList(DwarfNP.Get.Rivals[] _rivals)
    {
        if(null == _rivals)
        {
            return;
        }

        if(null == rivalsHeroList)
        {
            Debug.LogError("rivalsHeroList value null");
            return;
        }

        rivalsHeroList.Clear();


        for (int i = 0; i < _rivals.Length; i++)
        {
            rivalsHeroList.Add(_rivals[i]);
        }
    }

    public void SetUseRivals(int _rivalsIndex)
    {
        if(null == rivalsHeroList)
        {
            Debug.LogError("rivalsHeroList value null");
            return;
        }
        for (int i = 0; i < rivalsHeroList.Count; i++)
        {
            // The first rival whose u_id matches is selected. With no match, both useRivals and
            // rivalsTeamList keep their previous values.
            if (rivalsHeroList[i].u_id == _rivalsIndex)
            {
                useRivals = rivalsHeroList[i];
                SetRivalsTeamList(useRivals.team);
                break;
            }
        }
    }

    private void SetRivalsTeamList(DwarfNP.Get.Team[] _teamList)
    {
        if(null == _teamList)
        {
            Debug.LogError("_teamList value null");
            return;
        }

        if(null == rivalsTeamList)
        {
            Debug.LogError("rivalsTeamList value null");
            return;
        }

        rivalsTeamList.Clear();

        for (int i = 0; i < _teamList.Length; i++)
        {
            // Each team member is copied into a new Heros object, so rivalsTeamList and
            // useRivals.team are separate objects that SetRivalsTeamList(PveCardData[]) updates as
            // pairs.
            DwarfNP.Get.Heros hero = new DwarfNP.Get.Heros();
            hero.id = _teamList[i].id;
            hero.hp = _teamList[i].hp;
            hero.mana = _teamList[i].mana;
            hero.dead = _teamList[i].dead;
            rivalsTeamList.Add(hero);
        }
    }

    public void SetRivalsTeamList(PveCardData[] _heros)
    {
        if (null == _heros)
        {
            Debug.LogError("_heros value null");
            return;
        }
        
        for (int i = 0; i < _heros.Length; i++)
        {
            // Both lookups depend on SetUseRivals having run: GetRivalsTeam scans useRivals.team
            // and GetRivalsHero scans the copies. Card data whose id is not among the copies is
            // skipped, and hp takes the card's hurt value.
            DwarfNP.Get.Team teamHero = GetRivalsTeam(_heros[i].id);
            DwarfNP.Get.Heros rivalsHero = GetRivalsHero(_heros[i].id);

            if(null != rivalsHero)
            {
                teamHero.hp = rivalsHero.hp = _heros[i].hurt;
                teamHero.mana = rivalsHero.mana = _heros[i].mp;
                teamHero.dead = rivalsHero.dead = _heros[i].dead;
            }
        }
    }

    public void SetBattleHeroIndexList(PveCardData[] _heros)
    {
        if(null == _heros)
        {
            Debug.LogError("_heros value null");
            return;
        }

        if (null == heroList)
        {
            Debug.LogError("heroList value null");
            return;
        }

        battleHeroList.Clear();

        for (int i = 0; i < _heros.Length; i++)
        {
            // An unknown id gets a zeroed hero that is also appended to heroList, so a later
            // GetHero finds it; known heroes keep their stats. A repeated id therefore puts the
            // same object into battleHeroList twice.
            DwarfNP.Get.Heros hero = GetHero(_heros[i].id);
            if (null == hero)
            {
                hero = new DwarfNP.Get.Heros();
                hero.id = _heros[i].id;
                hero.hp = 0;
                hero.mana =0;
                hero.dead = 0;
                heroList.Add(hero);
            }
            
            battleHeroList.Add(hero);
        }
    }

    public void SetBattleHeroList(PveCardData[] _heros)
    {
        if (null == _heros)
        {
            Debug.LogError("_heros value null");
            return;
        }

        if (null == heroList)
        {
            Debug.LogError("heroList value null");
            return;
        }

        battleHeroList.Clear();

        for (int i = 0; i < _heros.Length; i++)
        {
            // Unlike SetBattleHeroIndexList, this overwrites stats from the card data (hp from
            // hurt, mana from mp). Because the object is shared with heroList, the hero list sees
            // the change.
            DwarfNP.Get.Heros hero = GetHero(_heros[i].id);
            if(null == hero)
            {
                hero = new DwarfNP.Get.Heros();
                hero.id = _heros[i].id;
                hero.hp = _heros[i].hurt;
                hero.mana = _heros[i].mp;
                hero.dead = _heros[i].dead;
                heroList.Add(hero);
            }
            else
            {
                hero.hp = _heros[i].hurt;
                hero.mana = _heros[i].mp;
                hero.dead = _heros[i].dead;
            }

            battleHeroList.Add(hero);
        }
    }

    public DwarfNP.Get.Heros GetHero(int _heroId)
    {
        if(null == heroList)
        {
            Debug.LogError("heroList value null");
            return null;
        }
        
        // Linear search that returns the first hero with that id, or null if there is none.
        System.Predicate<DwarfNP.Get.Heros> match = delegate(DwarfNP.Get.Heros _hero) {
			return _hero.id == _heroId;
		};
        return heroList.Find(match);
    }

    public DwarfNP.Get.Heros GetRivalsHero(int _rivalsHeroId)
    {
        if (null == rivalsTeamList)
        {
            Debug.LogError("rivalsTeamList value null");
            return null;
        }

        System.Predicate<DwarfNP.Get.Heros> match = delegate (DwarfNP.Get.Heros _hero)
        {
            return _hero.id == _rivalsHeroId;
        };

        return rivalsTeamList.Find(match);
    }

    public DwarfNP.Get.Team GetRivalsTeam(int _rivalsTeamId)
    {
        if(null == useRivals)
        {
            Debug.LogError("useRivals value null");
            return null;
        }

        // Returns the rival's own team entry, not the copy in rivalsTeamList, or null when no id
        // matches.
        for (int i = 0; i < useRivals.team.Length; i++)
        {
            if(useRivals.team[i].id == _rivalsTeamId)
            {
                return useRivals.team[i];
            }
        }
        return null;
    }
}
