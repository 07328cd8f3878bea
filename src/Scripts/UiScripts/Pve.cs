/*
 * PveCondition loads a ChapterPvecond config by id and judges whether a PVE battle is won, lost or
 * still running. CheckPveRlt branches on a req code, checking hero, wave, monster, boss and castle
 * state from PveBattleResult and MonsterStatistics against the config's wintype and limit fields.
 * Init must run before any getter or check, because they all read mCfg. InitCastleHp stores the
 * baseline used by the hp rule 1 check.
 */
using PVE.CLT;


public class PveCondition
{
    EBattleType mType = EBattleType.None;
    int mnId = 0;
    ChapterPvecondConfig mCfg = null;
    int mInitCastleHp = 0;

    /// <summary>
    /// For an unknown id, only an error is logged and mCfg keeps its earlier value, which is null
    /// on a first call.
    /// </summary>
    public void Init(EBattleType type, int cond)
    {
        mType = type;
        mnId = cond;
        if (ConfigMgr.Instance.ChapterPvecond.configs.ContainsKey(mnId))
            mCfg = ConfigMgr.Instance.ChapterPvecond.configs[mnId];
        else
            Utility.LogError("Not-existed PveCond id: " + mnId);
    }

    public ChapterPvecondConfig GetPveCondCfg()
    {
        return mCfg;
    }

    public int GetWinType()
    {
        return mCfg.wintype;
    }

    public int GetPveTime()
    {
        // A time of zero or less falls back to 180.
        return mCfg.time > 0 ? mCfg.time : 180;
    }

    public int GetSKMonster()
    {
        return mCfg.monster;
    }

    public int GetSKBoss()
    {
        return mCfg.boss;
    }

    public bool IsInfiniteHp()
    {
        return mCfg.hp == 2;
    }

    public void InitCastleHp(int hp)
    {
        mInitCastleHp = hp;
    }

    public int GetInitCastleHp()
    {
        return mInitCastleHp;
    }

    bool CheckCastleHp(int hpcur)
    {
        // hp rule 0 requires the castle to be above 0, rule 1 requires it to be at least its
        // initial hp, and any other rule always passes.
        if (mCfg.hp == 0) return hpcur > 0;
        if (mCfg.hp == 1) return hpcur >= mInitCastleHp;
        return true;
    }

    bool CheckWave(MonsterStatistics ms)
    {
        // wave 0 turns the check off; otherwise every monster must have died or passed.
        if (mCfg.wave == 0) return true;
        return (ms.die + ms.pass >= ms.total);
    }

    bool CheckKillMonster(MonsterStatistics ms)
    {
        if (mCfg.monster == 0) return true;
        return (ms.die >= mCfg.monster);
    }

    int GetBossLive(PveBattleResult pr)
    {
        int count = 0;
        // Counts bosses whose dead field is exactly 0.
        for (int i = 0; i < pr.bosses.Length; i++)
        {
            if (pr.bosses[i].dead == 0)
                count++;
        }
        return count;
    }

    bool CheckKillBoss(PveBattleResult pr)
    {
        if (mCfg.boss == 0) return true;
        return GetBossLive(pr) <= 0;
    }

    bool CheckKillOCamp(MonsterStatistics ms)
    {
        if (mCfg.obase == 0) return true;
        return ms.kcamp > 0;
    }

    int GetHeroLive(PveBattleResult pr)
    {
        int live = 0;
        for (int i = 0; i < pr.heros.Length; i++)
        {
            if (pr.heros[i].dead == 0)
                live++;
        }
        return live;
    }

    int GetHeroDead(PveBattleResult pr)
    {
        int dead = 0;
        for (int i = 0; i < pr.heros.Length; i++)
        {
            if (pr.heros[i].dead > 0)
                dead++;
        }
        return dead;
    }

    bool CheckLiveHero(PveBattleResult pr)
    {
        // hero rule 0 needs at least one hero alive, 1 needs none dead, 2 needs at least two
        // alive, and any other value fails.
        if (mCfg.hero == 0)
        {
            return GetHeroLive(pr) > 0;
        }
        else if (mCfg.hero == 1)
        {
            return GetHeroDead(pr) <= 0;
        }
        else if (mCfg.hero == 2)
        {
            return GetHeroLive(pr) >= 2;
        }
        return false;
    }

	// -1:Not end; 0:Lose; 1:Victory
	public int CheckPveRlt(PveBattleResult pr, 
		MonsterStatistics ms, 
		int req)
	{
		int ret = -1;

		// heros all dead
		if (req == 0)
		{
            if (CheckLiveHero(pr))
            {
                ret = -1;
            }
            else
            {
                ret = 0;
            }
		}
        else if (req == 1 || req == 4)
        {
            // Example: wintype 3, monster 20, die 15, pass 5, total 20 means every monster is
            // done, but 15 kills is below 20, so the battle is lost.
            if (ms.die + ms.pass >= ms.total)
            {
				if (mCfg.wintype == 3 && !CheckKillMonster(ms))
                {
                    ret = 0;
                }
                else
                {
                    ret = 1;
                }
            }
			else if (mCfg.wintype == 3 && CheckKillMonster(ms))
            {
                ret = 1;
            }
			else if (mCfg.wintype == 4 && CheckKillBoss(pr))
	        {
	            ret = 1;
	        }
            else
            {
                ret = -1;
            }
        }
        else if (req == 2)
        {
            // Castle hp=0
            if (!CheckCastleHp(ms.castlehp))
            {
                ret = 0;
            }
            else
            {
				// 如果是击杀boss模式，则优先判断是否击杀boss
				if(mCfg.wintype == 4)
				{
					// In kill-boss mode, any boss gid found among the positive passed ids means a
					// boss got through, which is a loss.
					bool flag = false;
					for (int i = 0; i < pr.bosses.Length; i++)
					{
						for(int j=pr.passed.Length-1; j>=0; --j)
						{
							if(pr.passed[j]>0 && pr.passed[j]==pr.bosses[i].gid)
							{
								ret = 0;
								flag = true;
								break;
							}
						}
						
						if(flag == true)
							break;
					}
				}

				// 如果击杀boss模式没有击杀boss
				if(ret != 0)
				{
		            if (ms.die + ms.pass >= ms.total)
		            {
						// Once every monster died or passed without such a loss, only wintype 1 or
						// 2 counts as a win.
						if (mCfg.wintype == 1 || mCfg.wintype == 2)
		                {
		                    ret = 1;
		                }
		                else
		                {
		                    ret = 0;
		                }
		            }
		            else
		            {
		                ret = -1;
		            }
				}
            }
        }
		else if (req == 3) // All monsters dead
        {
			// 在击杀或者击杀首领的条件下，先杀死扫荡怪物，后杀死怪物时，如果最后不是从空城血量到0，而是刚好死完所有怪物。。。
			// 也算失败了。。
			if(mCfg.wintype == 2)
			{
				// When all monsters are dead, only wintype 2 wins.
				ret = 1;
			}
			else
			{
				ret = 0;
			}
        }
        else
        {
            Utility.LogError("Unknown CheckPveRlt req: " + req);
            // An unknown req counts as a loss, which the override below can still turn into a win.
            ret = 0;
        }

		if (ret > -1)
		{
			// After the battle ends, wintype 0 and both trial types turn any result, including a
			// loss, into a win.
			if (mCfg.wintype == 0
				|| mType == EBattleType.Trial_Diamond
				|| mType == EBattleType.Trial_Exp)
			{
				ret = 1;
			}
		}
        
		return ret;
	}
}
