/*
 * Display state of one islet monster: its HP and MP maxima come from the bag's actor query by id
 * and level, and SetMonsterInfo turns raw values into bar fractions.
 */
using UnityEngine;

public class IsletMonstersInfo
{
	private int id;
	private float hp;
	private float mp;
	private bool dead;
	private float progressHP;
	private float progressMP;

	private MonsterMonsterConfig monsterConfig;
	
	public IsletMonstersInfo(MonsterMonsterConfig _monsterConfig, int _id, int _monsterLevel = 1)
	{
		monsterConfig = _monsterConfig;

		// If the query fails, id and the maxima stay 0.
		QActorInfo tempQActorInfo = BagManager.msInst.QueryActorInfo(_id, _monsterLevel);
		if (tempQActorInfo == null)
		{
			Debug.LogError("tempQActorInfo value null");
			return;
		}

		id = _id;
		hp = tempQActorInfo.mfHp;
		mp = tempQActorInfo.mfMpMax;

		SetMonsterInfo(0.0f, 0.0f);
	}
	
	public void SetMonsterInfo(float _hp, float _mp, bool _dead = false)
	{
		dead = _dead;
		// An _hp of 0 gives a full bar, otherwise 1 - _hp/hp, e.g. 300 of 1200 gives 0.75; an _mp
		// of 0 gives an empty bar, otherwise 1 - _mp/mp.
		progressHP = _hp == 0.0f ? 1.0f : 1.0f - ( _hp / hp );
		progressMP = _mp == 0.0f ? 0.0f : 1.0f - ( _mp / mp );
	}
	
	public int GetID()
	{
		return id;
	}
	
	public bool GetDead()
	{
		return dead;
	}
	
	public float GetProgressHP()
	{
		return progressHP;
	}
	
	public float GetProgressMP()
	{
		return progressMP;
	}

	public MonsterMonsterConfig MonsterConfig
	{
		get { return monsterConfig; }
	}
}
