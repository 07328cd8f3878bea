/*
 * Ultimate-skill bar for the player's heroes. InitSkillArea binds each EsUnit to a self-camp hero
 * in order and hides every unit. When the delay runs out in OnUpdate, TutorialAllHerosOn shows the
 * units that have a hero. Each frame the units refresh their mana bar and full marker. Clicks cast
 * only while the bar is enabled and the delay has passed.
 */
using UnityEngine;
using System.Collections.Generic;

// 大招操作区: 每个己方英雄一个按钮, 法力满时点击释放大招
public class EsOps : MonoBehaviour
{
	public EsUnit[] mUnits;
	private float mfDelay;
	private bool mbEnable = true;

	void Awake()
	{
		// The true argument includes inactive children, since units start hidden.
		mUnits = GetComponentsInChildren<EsUnit>(true);
	}

	// 按己方英雄绑定按钮, 英雄出场(delay秒)后显示
	public void InitSkillArea(int delay)
	{
		List<Actor> heros = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
		for (int i = 0; i < mUnits.Length; ++i)
		{
			// Extra units get null and stay hidden. Heroes beyond the unit count get no button.
			mUnits[i].Set(i < heros.Count ? heros[i] : null);
		}
		mfDelay = delay;
		if (mfDelay <= 0.0f)
			TutorialAllHerosOn();
	}

	public void OnUpdate(float dt)
	{
		if (mfDelay > 0.0f)
		{
			mfDelay -= dt;
			if (mfDelay <= 0.0f)
				TutorialAllHerosOn();
		}
		for (int i = 0; i < mUnits.Length; ++i)
		{
			// OnESDisable blocks clicks, but the bars keep updating.
			mUnits[i].Upt(mbEnable && mfDelay <= 0.0f);
		}
	}

	public void TutorialAllHerosOn()
	{
		mfDelay = 0.0f;
		for (int i = 0; i < mUnits.Length; ++i)
		{
			mUnits[i].gameObject.SetActive(mUnits[i].mActor != null);
		}
	}

	public void OnESDisable()
	{
		mbEnable = false;
	}

	public void OnESEnable()
	{
		mbEnable = true;
	}
}

// 一个英雄的大招按钮: 头像, 法力条, 法力满的提示
public class EsUnit : MonoBehaviour
{
	public tk2dUIItem mItem;
	public tk2dSprite mHead;
	public tk2dUIProgressBar mMp;
	public GameObject mFull;
	public Actor mActor;
	private bool mbEnable;

	void Awake()
	{
		mItem.OnClick += OnClick;
	}

	public void Set(Actor actor)
	{
		mActor = actor;
		// Stays hidden until TutorialAllHerosOn.
		gameObject.SetActive(false);
		if (actor != null)
			UIUtility.SetHeadSpriteName(mHead, actor.GetResId());
	}

	public void Upt(bool enable)
	{
		mbEnable = enable;
		if (mActor == null)
			return;
		bool dead = mActor.IsDead();	// 阵亡的英雄已释放, 不再读法力
		if (!dead)
			mMp.Value = mActor.GetMpProg();
		mFull.SetActive(!dead && mActor.IsESAvl());
	}

	void OnClick()
	{
		// Checked again at click time, because death or disabling can happen between updates.
		if (mbEnable && mActor != null && !mActor.IsDead())
			mActor.DoESkill();
	}
}
