/*
 * Runs one PVE battle. Init reads the condition and battle data from PveManager, counts every
 * monster and records the bosses. SpawnHero creates the team at its stand positions, shifted left
 * for the entrance walk. PreSpawnMonster preloads monster assets. SpawnMonster starts the clock
 * that OnUpdate uses to release waves one monster at a time. Death and pass events update
 * MonsterStatistics and PveBattleResult and then ask the condition whether the battle is over.
 * Init must run before SpawnHero, which needs mCond and mResult.
 */
using UnityEngine;
using System.Collections.Generic;
using PVE.CLT;

// 战斗中掉落的统计
public class DropNum
{
	public int gems;
	public int thurt;
}

/// <summary>
/// PVE刷怪与胜负: 英雄进场，按波次从右侧刷怪，统计击杀/通过/城堡血量并按关卡条件判定结束
/// </summary>
public class PveSpawn
{
	private PveUi mPveUi;
	private PveCondition mCond;
	private MonsterStatistics mMS;
	private PveBattleResult mResult;
	private ResponseData mData;

	private List<Actor> mHeros;
	private List<Monster> mPending;
	private List<int> mKilled;
	private List<int> mPassed;
	private int mnWaveth;
	private float mfTime;
	private float mfNext;
	private float mfInterval;
	private bool mbSpawn;
	private bool mbFirst;
	private bool mbOver;

	private GameEventCallBack mActorDie;
	private GameEventCallBack mActorPass;

	public PveSpawn(PveUi pveui)
	{
		mPveUi = pveui;
		mMS = new MonsterStatistics();
		mHeros = new List<Actor>();
		mPending = new List<Monster>();
		mKilled = new List<int>();
		mPassed = new List<int>();
		// The delegates are kept in fields so Dispose removes the same instances the constructor
		// added.
		mActorDie = OnActorDie;
		mActorPass = OnActorPass;
		Events.msInst.AddEventListener(enumGameEvent.GE_ActorDie, mActorDie);
		Events.msInst.AddEventListener(enumGameEvent.GE_ActorPass, mActorPass);
	}

	public void Init()
	{
		mCond = PveManager.msInst.GetBattleCond();
		mData = PveManager.msInst.GetBattleData();
		mMS.Reset();
		mbSpawn = false;
		mbOver = false;
		mnWaveth = 0;
		mfTime = 0f;

		mResult = new PveBattleResult();
		mResult.type = PveManager.msInst.GetBattleType();
		mResult.id = mData.id;

		List<PveCardData> bosses = new List<PveCardData>();
		// With no waves, total and twave stay 0 and the boss list is empty.
		int n = mData.waves != null ? mData.waves.Length : 0;
		for (int i = 0; i < n; i++)
		{
			Monster[] ms = mData.waves[i].monsters;
			for (int j = 0; ms != null && j < ms.Length; j++)
			{
				mMS.total++;
				// A monster counts as a boss when the wave data flags it or its config type is 1.
				if (ms[j].boss > 0 || MonsterType(ms[j].id) == 1)
				{
					PveCardData cd = new PveCardData();
					cd.gid = (uint)ms[j].gid;
					cd.id = ms[j].id;
					cd.level = ms[j].level;
					bosses.Add(cd);
				}
			}
		}
		mResult.bosses = bosses.ToArray();

		mMS.battleid = mData.id;
		mMS.twave = n;
		mMS.castlehp = PveManager.msInst.GetCastleHP();
		mMS.skmonster = mCond.GetSKMonster();
		mMS.skboss = mCond.GetSKBoss();
		mCond.InitCastleHp(mMS.castlehp);
	}

	private int MonsterType(int resid)
	{
		MonsterMonsterConfig cfg = null;
		ConfigMgr.Instance.MonsterMonster.configs.TryGetValue(resid, out cfg);
		// A missing config gives type 0.
		return cfg != null ? cfg.type : 0;
	}

	// 英雄在站位左侧passdis处出生，走进站位；前排在右
	public void SpawnHero(float passdis, int delay)
	{
		List<BagCardItem> cards = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem((TeamType)(int)PveManager.msInst.GetBattleType());
		// Heroes use AI 5 in the endless trial and AI 1 otherwise.
		int ai = mCond.GetWinType() == (int)TrialType.Tria_Endless ? 5 : 1;
		mHeros.Clear();
		// Sized to the team, so index i matches mHeros[i] in FillResult.
		mResult.heros = new PveCardData[cards.Count];
		for (int i = 0; i < cards.Count; i++)
		{
			Actor actor = ActorMgr.msInst.CreateHero(ActorCamp.AC_SelfH, cards[i].gid, (int)cards[i].id, cards[i].star, cards[i].evo, cards[i].level, ai);
			Property prop = actor.GetProperty();
			int loc = actor.IsAirForce() ? 2 : Mathf.Clamp(prop.mnLocation, 1, 3);
			// Same row scheme as Area: hero i goes to row (2i+1) mod mnMaxRow.
			float z = ((i * 2 + 1) % Scene.mnMaxRow + 0.5f) * Scene.GridEdge;
			// x is measured from the left edge: location 1 at 7 grids, 2 at 5, 3 at 3, so
			// front-row heroes stand furthest right.
			Vector3 stand = new Vector3(Scene.LeftScope() + (9 - loc * 2) * Scene.GridEdge, actor.IsAirForce() ? Scene.HeightAir(z) : Scene.HeightGround(z), z);
			actor.SetStandPos(stand);
			// The hero starts passdis to the left of its stand spot, so the entrance walk covers
			// passdis.
			stand.x -= passdis;
			actor.SetPosition(stand);
			if (delay > 0)
			{
				// 1.5 s plus delay. With delay 0 the actor keeps its own birth delay.
				actor.SetBornDelay(1.5f + delay);
			}
			mHeros.Add(actor);

			PveCardData cd = new PveCardData();
			cd.entity = actor.GetEntityId();
			cd.gid = prop.mnSrvId;
			cd.id = prop.mnResId;
			cd.level = prop.mnLevel;
			cd.initmp = (int)prop.mfMpCur;
			cd.inithp = (int)prop.mfHpCur;
			mResult.heros[i] = cd;

			ResPool.msInst.PreLoadActor(ActorCamp.AC_SelfH, actor.GetResId(), false);
		}
	}

	public void PreSpawnMonster()
	{
		for (int i = 0; mData.waves != null && i < mData.waves.Length; i++)
		{
			Monster[] ms = mData.waves[i].monsters;
			for (int j = 0; ms != null && j < ms.Length; j++)
			{
				ResPool.msInst.PreLoadActor(ActorCamp.AC_Monster, ms[j].id, false);
			}
		}
		Statistics();
	}

	public void SpawnMonster()
	{
		mbSpawn = true;
	}

	public void OnUpdate(float elapsed)
	{
		// Nothing happens before SpawnMonster or after the battle ends.
		if (mbOver || !mbSpawn)
		{
			return;
		}
		mfTime += elapsed;

		// 下一波: 到时间或场上怪物已清空
		if (mPending.Count == 0 && mData.waves != null && mnWaveth < mData.waves.Length
			&& (mfTime >= mData.waves[mnWaveth].time || mMS.die + mMS.pass >= mMS.spawn))
		{
			// A wave starts only after the previous one has fully spawned. It then starts at its
			// time, or earlier once every spawned monster has died or passed. Because 0 ≥ 0 at the
			// start, the first wave begins on the first update whatever its time.
			Wave wave = mData.waves[mnWaveth++];
			if (wave.monsters != null)
			{
				mPending.AddRange(wave.monsters);
			}
			mfInterval = wave.interval;
			// The first monster appears this frame, then one every interval.
			mfNext = mfTime;
			mbFirst = true;
			mMS.wave = mnWaveth;
			Statistics();
		}

		if (mPending.Count > 0 && mfTime >= mfNext)
		{
			// Only the first monster of each wave is passed to NotifyPos.
			Spawn(mPending[0], mbFirst);
			mbFirst = false;
			mPending.RemoveAt(0);
			mfNext = mfTime + mfInterval;
		}
	}

	private void Spawn(Monster m, bool first)
	{
		if (m == null)
		{
			return;
		}
		int type = MonsterType(m.id);
		int ai = type == 2 ? 3 : (mCond.GetWinType() == (int)TrialType.Tria_Endless ? 5 : 0);
		Actor actor = ActorMgr.msInst.CreateMonster(ActorCamp.AC_Monster, (uint)m.gid, m.id, 1, 1, m.level, ai);
		Property prop = actor.GetProperty();
		// Wave hp overrides the config value but is capped at max. Zero or less keeps the config
		// value.
		if (m.hp > 0)	prop.mfHpCur = Mathf.Min(m.hp, prop.mfHpMax);
		if (m.mana > 0)	prop.mfMpCur = m.mana;

		// pos is 1-based and wraps; with mnMaxRow 5, pos 7 gives row 1. pos 0 picks a random row,
		// since the int Random.Range excludes its upper bound.
		int row = m.pos > 0 ? (m.pos - 1) % Scene.mnMaxRow : Random.Range(0, Scene.mnMaxRow);
		float z = (row + 0.5f) * Scene.GridEdge;
		// Spawns half a grid inside the right edge.
		Vector3 pos = new Vector3(Scene.RightScope() - Scene.GridEdge * 0.5f, actor.IsAirForce() ? Scene.HeightAir(z) : Scene.HeightGround(z), z);
		Scene.msInst.InsertActor(actor, pos);
		if (first)
		{
			actor.NotifyPos();
		}
		mMS.spawn++;

		for (int i = 0; i < mResult.bosses.Length; i++)
		{
			// Matches the boss record by server gid and stores the entity id, because deaths are
			// matched by entity.
			if (mResult.bosses[i].gid == (uint)m.gid)
			{
				mResult.bosses[i].entity = actor.GetEntityId();
				mResult.bosses[i].inithp = (int)prop.mfHpCur;
				Events.msInst.DispatchEvent(enumGameEvent.GE_BossBorn, actor);
			}
		}
		// Each camp spawn replaces mResult.camp, so only the last camp monster is tracked.
		if (actor.IsMonsterCamp())
		{
			mResult.camp = new PveCardData();
			mResult.camp.entity = actor.GetEntityId();
			mResult.camp.gid = (uint)m.gid;
			mResult.camp.id = m.id;
			mResult.camp.inithp = (int)prop.mfHpCur;
		}
		Statistics();
	}

	private void OnActorDie(object param)
	{
		Actor actor = (Actor)param;
		if (mbOver || actor == null)
		{
			return;
		}
		if (actor.IsMonster())
		{
			mMS.die++;
			mKilled.Add((int)actor.GetProperty().mnSrvId);
			for (int i = 0; i < mResult.bosses.Length; i++)
			{
				if (mResult.bosses[i].entity == actor.GetEntityId())
				{
					mResult.bosses[i].dead = 1;
					mMS.kboss++;
				}
			}
			if (mResult.camp != null && mResult.camp.entity == actor.GetEntityId())
			{
				mResult.camp.dead = 1;
				mMS.kcamp++;
			}
			Statistics();
			// Check codes: 1 monster died, 0 hero died, 2 monster passed, 3 time out.
			Check(1);
		}
		else if (actor.IsSelfHero())
		{
			Check(0);
		}
	}

	// 怪物走到左边缘: 城堡掉血，怪物消失
	private void OnActorPass(object param)
	{
		Actor actor = (Actor)param;
		if (mbOver || actor == null || !actor.IsMonster())
		{
			return;
		}
		mMS.pass++;
		mPassed.Add((int)actor.GetProperty().mnSrvId);
		if (!mCond.IsInfiniteHp())
		{
			// Under infinite-hp conditions the castle loses nothing. Otherwise each pass costs 1,
			// down to no less than 0.
			mMS.castlehp = Mathf.Max(0, mMS.castlehp - 1);
		}
		actor.Disappear();
		Statistics();
		Check(2);
	}

	private void Check(int req)
	{
		FillResult();
		int ret = mCond.CheckPveRlt(mResult, mMS, req);
		if (ret >= 0)
		{
			// A negative result means the battle continues, 1 means a win, and any other
			// non-negative value means a loss.
			BattleOver(ret == 1);
		}
	}

	private void FillResult()
	{
		mResult.dead = 0;
		for (int i = 0; i < mHeros.Count; i++)
		{
			Actor hero = mHeros[i];
			bool dead = hero == null || hero.IsDead();
			Property prop = hero != null ? hero.GetProperty() : null;
			mResult.heros[i].dead = dead ? 1 : 0;
			// For a living hero, hurt holds its current hp; for a dead hero it is 0.
			mResult.heros[i].hurt = prop != null && !dead ? (int)prop.mfHpCur : 0;
			mResult.heros[i].mp = prop != null ? (int)prop.mfMpCur : 0;
			mResult.dead += mResult.heros[i].dead;
		}
		mResult.killed = mKilled.ToArray();
		mResult.passed = mPassed.ToArray();
		mResult.castlehp = mMS.castlehp;
		if (mPveUi != null && mPveUi.mDropNum != null)
		{
			mResult.thurts = mPveUi.mDropNum.thurt;
		}
	}

	private void BattleOver(bool win)
	{
		// Set first, so die and pass events raised while actors finish are ignored.
		mbOver = true;
		FillResult();
		mResult.iswin = win ? 1 : 0;

		List<Actor> actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
		for (int i = 0; i < actors.Count; i++)
		{
			if (actors[i] != null)	actors[i].BattleOver(win);
		}
		actors = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
		for (int i = 0; i < actors.Count; i++)
		{
			if (actors[i] != null)	actors[i].BattleOver(!win);
		}

		Events.msInst.DispatchEvent(enumGameEvent.GE_BattleOver, mResult);

		if (mResult.type == EBattleType.Pve || mResult.type == EBattleType.Pve_Tutorial)
		{
			int init = mCond.GetInitCastleHp();
			// Castle ratio: 3 of an initial 5 gives 0.6. An initial value of 0 gives 1.
			PveManager.msInst.RequestPVE_Finish(mResult.id, win, mResult.dead, init > 0 ? mMS.castlehp * 1f / init : 1f);
		}
	}

	public void PveTimeOut()
	{
		if (!mbOver)
		{
			Check(3);
		}
	}

	public void PveForceQuit()
	{
		if (!mbOver)
		{
			// otype 1 marks a forced quit, and the result is always a loss.
			mResult.otype = 1;
			BattleOver(false);
		}
	}

	// 卷屏后英雄换到新的站位格子
	public void AdjustStandPos(Actor actor, Vector3 pos)
	{
		int row, col;
		Scene.msInst.Position2Grid(pos, out row, out col);
		Grid grid = Scene.msInst.GetGrid(row, col);
		Grid old = actor.GetGrid();
		// The actor moves between grids only when its grid changes.
		if (old != grid)
		{
			if (old != null)	old.RemoveActor(actor);
			grid.AddActor(actor);
		}
	}

	public bool IsBattleOver()
	{
		return mbOver;
	}

	public int GetWaveth()
	{
		return mMS.wave;
	}

	public int GetCastleHp()
	{
		return mMS.castlehp;
	}

	private void Statistics()
	{
		if (mPveUi != null)
		{
			mPveUi.PveStatistics(mMS);
		}
	}

	public void Reset()
	{
		// Clears the lists but not the counters, which Init resets.
		mHeros.Clear();
		mPending.Clear();
		mKilled.Clear();
		mPassed.Clear();
	}

	public void Dispose()
	{
		Events.msInst.RemoveEventListener(enumGameEvent.GE_ActorDie, mActorDie);
		Events.msInst.RemoveEventListener(enumGameEvent.GE_ActorPass, mActorPass);
		Reset();
		mPveUi = null;
		mCond = null;
		mResult = null;
		mData = null;
	}
}
