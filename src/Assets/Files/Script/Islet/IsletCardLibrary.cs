/*
 * Keeps the in-memory islet rosters: every known hero, the dead heroes, the heroes fielded in
 * battle, and the monsters. The dead and battle lists hold the same Heros objects as the hero
 * list, found by id through GetHero, so stat writes through one list show in the others. Monsters
 * are built from battle waves, and later card-data calls only update entries already present by
 * gid, so SetMonstersList(Waves) has to run before the card-data overload and SetCampData. The
 * array properties return copies, while DeadHeroList hands out the live list.
 */
using System;
using System.Collections.Generic;
using IsletNP.Log;
using IsletNP.Finbattle;
using IsletNP.Startbattle;
using Monsters = IsletNP.Finbattle.Monsters;
using UnityEngine;

/// <summary>
/// 小岛卡牌库
/// </summary>
public class IsletCardLibrary
{
    // 英雄堂 list
    private List<Heros> heroList = new List<Heros>();
    // 阵亡英雄 list
    private List<Heros> deadHeroList = new List<Heros>();
    // 出战英雄 list
    private List<Heros> battleHeroList = new List<Heros>();

    // 怪物堂 list
    private List<Monsters> monstersList = new List<Monsters>();


    #region property
    /// <summary>
    /// 获取英雄堂
    /// </summary>
    public Heros[] HeroList { get { return heroList.ToArray(); } }
    /// <summary>
    /// 获取阵亡英雄 list
    /// </summary>
    public List<Heros> DeadHeroList { get { return deadHeroList; } }
    /// <summary>
    /// 获取出战英雄堂
    /// </summary>
    public Heros[] BattleHeroList { get { return battleHeroList.ToArray(); } }

    /// <summary>
    /// 获取怪物堂
    /// </summary>
    public Monsters[] MonstersList { get { return monstersList.ToArray(); } }
    #endregion

    #region public

    /// <summary>
    /// 设置英雄堂
    /// </summary>
    /// <param name="_heros"></param>
    public void SetHeroList(Heros[] _heros)
    {
        if (heroList == null)
        {
            Debug.LogError("heroList value null");
            return;
        }

        if (deadHeroList == null)
        {
            Debug.LogError("deadHeroList value null");
            return;
        }

        // Both lists are emptied before the null check, so a null argument leaves no heroes at
        // all; duplicate ids in the input are all added, and GetHero later returns the first.
        heroList.Clear();
        deadHeroList.Clear();

        if (_heros == null)
            return;

        for (int i = 0; i < _heros.Length; i++)
        {
            // A hero with dead equal to 1 goes into both the dead list and the hero list.
            if (_heros[i].dead == 1)
            {
                AddDeadHero(_heros[i]);
            }
            heroList.Add(_heros[i]);
        }
    }

    /// <summary>
    /// 设置出战英雄堂卡牌
    /// </summary>
    /// <param name="_heros"></param>
    public void SetBattleHeroIndexList(PveCardData[] _heros)
    {
        // Unlike SetBattleHeroList, this copies no stats into heroes that already exist; it only
        // builds the lineup.
        if (_heros == null)
        {
            Debug.LogError("_heros value null");
            return;
        }

        if (heroList == null)
        {
            Debug.LogError("heroList value null");
            return;
        }

        if (battleHeroList == null)
        {
            Debug.LogError("battleHeroList value null");
            return;
        }

        // The lineup is rebuilt from scratch on each call, in input order; an id repeated in the
        // input adds the same hero object twice.
        battleHeroList.Clear();

        for (int i = 0; i < _heros.Length; i++)
        {
            Heros hero = GetHero(_heros[i].id);

            if (hero == null)
            {
                // An id not yet in the hero list gets a zeroed, living hero that is also appended
                // to the hero list, so later GetHero calls find it.
                hero = new Heros();
                hero.id = _heros[i].id;
                hero.hp = 0;
                hero.mana = 0;
                hero.dead = 0;

                heroList.Add(hero);
            }

            battleHeroList.Add(hero);
        }
    }

    /// <summary>
    /// 设置出战英雄堂卡牌
    /// </summary>
    /// <param name="_heros"></param>
    public void SetBattleHeroList(PveCardData[] _heros)
    {
        if (_heros == null)
        {
            Debug.LogError("_heros value null");
            return;
        }

        if (heroList == null)
        {
            Debug.LogError("heroList value null");
            return;
        }

        if (battleHeroList == null)
        {
            Debug.LogError("battleHeroList value null");
            return;
        }

        battleHeroList.Clear();

        for (int i = 0; i < _heros.Length; i++)
        {
            // Existing heroes are updated in place, so the hero list sees the new values through
            // the shared object.
            Heros hero = GetHero(_heros[i].id);

            if (hero == null)
            {
                // 战斗下载的英雄未在未入队伍之前就存在阵亡状态的，需要重新添加到heroList中
                hero = new Heros();
                hero.id = _heros[i].id;
                // hp takes the hurt value, so it stores damage rather than remaining health; for
                // example hurt 30 makes hp 30, and IsExistHurtHero returns true while that hero
                // lives.
                hero.hp = _heros[i].hurt;
                hero.mana = _heros[i].mp;
                hero.dead = _heros[i].dead;
                
                heroList.Add(hero);
            }
            else
            {
                hero.id = _heros[i].id;
                hero.hp = _heros[i].hurt;
                hero.mana = _heros[i].mp;
                hero.dead = _heros[i].dead;
            }

            // Heroes are only ever added to the dead list here; a hero whose dead flag goes back
            // to 0 stays in it until RemoveDeadHero is called.
            if (hero.dead == 1)
            {
                AddDeadHero(hero);
            }

            battleHeroList.Add(hero);
        }
    }

    /// <summary>
    /// 设置怪物堂
    /// </summary>
    /// <param name="_monstersWavesList"></param>
    public void SetMonstersList(Waves[] _monstersWavesList)
    {
        if (_monstersWavesList == null)
        {
            Debug.LogError("_monstersWavesList value null");
            return;
        }

        if (monstersList == null)
        {
            Debug.LogError("monstersList value null");
            return;
        }

        // Earlier monsters are discarded, so the list reflects only the waves of this call.
        monstersList.Clear();

        for (int i = 0; i < _monstersWavesList.Length; i++)
        {
            // Waves with no monster array are skipped rather than treated as an error.
            if (_monstersWavesList[i].monsters == null)
                continue;

            for (int j = 0; j < _monstersWavesList[i].monsters.Length; j++)
            {
                // Ids missing from the MonsterMonster config are logged and dropped.
                if (!ConfigMgr.Instance.MonsterMonster.configs.ContainsKey(_monstersWavesList[i].monsters[j].id))
                {
                    Debug.LogError(_monstersWavesList[i].monsters[j].id + "  not MonsterMonster configs");
                    continue;
                }

                int type = ConfigMgr.Instance.MonsterMonster.configs[_monstersWavesList[i].monsters[j].id].type;
                // Only config types 1 and 2 are kept; for example, a wave with a type 1 monster
                // and a type 3 monster yields one entry.
                if (type != 1 && type != 2)
                    continue;

                // A new Monsters object is filled field by field, so the list holds its own
                // entries, not the wave's elements.
                Monsters monsters = new Monsters();
                monsters.id = _monstersWavesList[i].monsters[j].id;
                monsters.gid = _monstersWavesList[i].monsters[j].gid;
                monsters.hp = _monstersWavesList[i].monsters[j].hp;
                monsters.mana = _monstersWavesList[i].monsters[j].mana;
                monsters.dead = _monstersWavesList[i].monsters[j].dead;
                monsters.level = _monstersWavesList[i].monsters[j].level;

                monstersList.Add(monsters);
            }
        }
    }

    /// <summary>
    /// 设置怪物堂
    /// </summary>
    /// <param name="_monsterss"></param>
    public void SetMonstersList(PveCardData[] _monsterss)
    {
        // A null argument returns silently, and the list is not cleared, since this overload only
        // patches entries built earlier.
        if (_monsterss == null)
        {
            return;
        }
        if (monstersList == null)
        {
            Debug.LogError("monstersList value null");
            return;
        }

        for (int i = 0; i < _monsterss.Length; i++)
        {
            // Lookup is by gid, cast to int; card data whose gid matches no monster is ignored,
            // and nothing is added.
            Monsters monsters = GetMonsters((int)_monsterss[i].gid);

            if (monsters != null)
            {
                monsters.id = _monsterss[i].id;
                monsters.gid = (int)_monsterss[i].gid;
                monsters.hp = _monsterss[i].hurt;
                monsters.mana = _monsterss[i].mp;
                monsters.dead = _monsterss[i].dead;
                monsters.level = _monsterss[i].level;
            }
        }
    }

    /// <summary>
    /// 设置碉堡
    /// </summary>
    /// <param name="_campData"></param>
    public void SetCampData(PveCardData _campData)
    {
        if (_campData == null)
        {
            Debug.LogError("_campData value null");
            return;
        }

        // This is the same in-place patch as the card-data SetMonstersList, for one entry; if the
        // gid is not in the monster list, the call has no effect.
        Monsters monsters = GetMonsters((int)_campData.gid);
        if (monsters != null)
        {
            monsters.id = _campData.id;
            monsters.gid = (int)_campData.gid;
            monsters.hp = _campData.hurt;
            monsters.mana = _campData.mp;
            monsters.dead = _campData.dead;
            monsters.level = _campData.level;
        }
    }

    /// <summary>
    /// 移除阵亡英雄
    /// </summary>
    /// <param name="_heroId"></param>
    public void RemoveDeadHero(int _heroId)
    {
        if (deadHeroList == null)
        {
            Debug.LogError("deadHeroList value null");
            return;
        }

        // Resetting hp, mana and dead to 0 revives the hero with no damage; this happens even if
        // the hero is not in the dead list.
        Heros hero = GetHero(_heroId);
        if (hero != null)
        {
            hero.hp = 0;
            hero.mana = 0;
            hero.dead = 0;
        }

        // Only the first dead-list entry with the id is removed; the break also ends the loop
        // before RemoveAt shifts later elements down.
        for (int i = 0; i < deadHeroList.Count; i++)
        {
            if (deadHeroList[i].id == _heroId)
            {
                deadHeroList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 获取英雄
    /// </summary>
    /// <param name="_heroId"></param>
    /// <returns></returns>
    public Heros GetHero(int _heroId)
    {
        if (heroList == null)
        {
            Debug.LogError("heroList value null");
            return null;
        }

        Predicate<Heros> findHero = delegate (Heros _hero)
        {
            return _hero.id == _heroId;
        };

        // Find returns the first hero with the id, or null when none matches.
        return heroList.Find(findHero);
    }

    /// <summary>
    /// 是否存在血量不满的英雄
    /// </summary>
    /// <returns></returns>
    public bool IsExistHurtHero()
    {
        if (heroList == null)
        {
            Debug.LogError("heroList value null");
            return false;
        }

        for (int i = 0; i < heroList.Count; i++)
        {
            // Dead heroes are skipped, so a true result means some living hero has hp above 0,
            // that is, has taken damage.
            if (heroList[i].dead == 1)
            {
                continue;
            }

            if (heroList[i].hp > 0)
            {
                return true;
            }
        }

        return false;
    }

    public void ResetHurtHero()
    {
        if (heroList == null)
        {
            Debug.LogError("heroList value null");
            return;
        }

        for (int i = 0; i < heroList.Count; i++)
        {
            // Heroes with any dead value above 0 keep their hp; the rest get hp 0, clearing
            // recorded damage, and keep their mana.
            if (heroList[i].dead > 0)
            {
                continue;
            }

            heroList[i].hp = 0;
        }
    }

    /// <summary>
    /// 获取怪物
    /// </summary>
    /// <param name="_monstersGID"></param>
    /// <returns></returns>
    public Monsters GetMonsters(int _monstersGID)
    {
        if (monstersList == null)
        {
            Debug.LogError("monstersList value null");
            return null;
        }

        Predicate<Monsters> findMonsters = delegate (Monsters _monsters)
        {
            return _monsters.gid == _monstersGID;
        };

        // Returns the first monster with the gid, or null when none matches.
        return monstersList.Find(findMonsters);
    }
    #endregion
    #region private
    private void AddDeadHero(Heros _deadHero)
    {
        if (deadHeroList == null)
        {
            Debug.LogError("deadHeroList value null");
            return;
        }

        // Contains stops the same hero from being listed twice when SetHeroList or
        // SetBattleHeroList meets it again.
        if (!deadHeroList.Contains(_deadHero))
        {
            deadHeroList.Add(_deadHero);
        }
    }
    #endregion
}
