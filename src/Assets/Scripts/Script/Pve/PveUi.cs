/*
 * Runs the PvE battle screen: an intro camera pan, a per-second countdown, statistics text and the
 * battle controls. Init picks the pan path from the battle's win type and spawns heroes. Update
 * slides the camera from mFrom to mTo, then on pass-over spawns monsters, shows the UI panel and
 * enables ops. After that it ticks the countdown and mSpawn. PveStatistics reacts to each wave
 * change, and in endless mode it calls MoveCamera, which Update then animates one screen width at
 * a time. Pause, resume, the speed toggle and the return menu stop Update or change all heroes and
 * monsters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveUi : MonoBehaviour
{
	private PveSpawn mSpawn;
	private PveDrop	 mDrop;
	public DropNum mDropNum;
	private PveCondition mCond;

	public Transform mCamera;
	private Vector3 mFrom = Vector3.zero;
	private Vector3 mTo = Vector3.zero;
	private List<Vector3> mTos;
	private bool mbTos;
	private int mnTos;
	private float mfTos;

	private float mfPassDis;
	private bool mbPassOver;
	private float mfPassAccum;
	private bool mbFirstTos = true;
	/// <summary>
	/// Pan timing: the camera holds for mfPassDelay seconds, then moves for (mfPassFinal -
	/// mfPassDelay) = 3 seconds.
	/// </summary>
	private float mfPassDelay = 1.5f;
	private float mfPassFinal = 4.5f;

	public Transform mParent;
	public EsOps mEsOps;
	public BattlePause mPause;
	public tk2dUIItem mReturn;
	public UIGridCenter mStatisticsSort;
	public tk2dTextMesh mLife;
	public tk2dTextMesh mTHurt;
	public tk2dTextMesh mGolds;
	public tk2dTextMesh mBoxs;
	public tk2dTextMesh mGems;
	public tk2dTextMesh mTime;
	public tk2dTextMesh mMonsters;
	public tk2dTextMesh mBosses;
	public tk2dTextMesh mWaves;
	public tk2dTextMesh mCamp;
	private int mnCurWave;
	private float mfRestTime;
	private float mfRestAccum;

	private bool mbIntBl;
	public tk2dUIItem mIntBl;
	public Transform mIntBlEfx;

	private List<_NumFrame> mKeyFrames;
	public SkeletonAnimation mWaveEffect;
	private GameEventCallBack mOnBossTotalBeHurt;
	private bool mbExternCancel;

	void Awake()
	{
		// The pause and resume delegates are kept in fields so OnDisable passes the same instances
		// to RemoveEventListener.
		mSpawn = new PveSpawn(this);
		mbPassOver = false;
		mfPassAccum = 0.0f;
		mfRestAccum = 0.0f;

		mParent.gameObject.SetActive(false);
		
		mKeyFrames = new List<_NumFrame>();
		mKeyFrames.Add(new _NumFrame(0.0f, Vector3.one, 0.0f, 0.0f));
		mKeyFrames.Add(new _NumFrame(0.8f, Vector3.one, 768.0f, 1.0f));
		mKeyFrames.Add(new _NumFrame(2.0f, Vector3.one, 1024.0f, 1.0f));
		mKeyFrames.Add(new _NumFrame(2.4f, Vector3.one, 2048.0f, 0.0f));
		
		mPauseEvent = new GameEventCallBack(OnPauseBattle);
		mResumeEvent = new GameEventCallBack(OnResumeBattle);
	}

	void Start()
	{
		// mDrop exists only in diamond trials, which is why OnDestroy null-checks it.
		if (PveManager.msInst.GetBattleType() == EBattleType.Trial_Diamond)
			mDrop = new PveDrop(this);
		mDropNum = new DropNum();
		// Init must run before InitCtrlArea and InitWaveTip. PreLoadEff is started by name through
		// Invoke, so renaming that method breaks the preload silently.
		Init();
		InitCtrlArea();
		InitWaveTip();
		Invoke("PreLoadEff", 0.2f);
	}

	void PreLoadEff()
	{
		ResPool.msInst.PreLoadGO("UI/Ani/zhandoushengli");
		ResPool.msInst.PreLoadGO("UI/Ani/zhandoushibai");
	}

	void Init()
	{
		mCond = PveManager.msInst.GetBattleCond();
		// In activity and endless modes mFrom equals mTo, so the pan does not move the camera.
		// mfPassAccum starts at 4.5 - 2 = 2.5, which is already past the 1.5s delay. Pass-over
		// therefore comes 2s after start instead of 4.5s.
		if (mCond.GetWinType() == (int)TrialType.Tria_Activity || mCond.GetWinType() == (int)TrialType.Tria_Endless) 
		{
			mCamera.position = mTo;
			if (mCond.GetWinType() == (int)TrialType.Tria_Endless)
				mfPassDis = 1136.0f * 0.5f;
			else
				mfPassDis = 0.0f;
			mFrom.Set(0.0f, 150.0f, -800.0f);
			mTo.Set(0.0f, 150.0f, -800.0f);;
			// 不需要渐进的倍数(上面是默认值，只有一屏时改成0)
			mfPassAccum = mfPassFinal - 2.0f;

			if (mCond.GetWinType() == (int)TrialType.Tria_Endless)
			{
				mTos = new List<Vector3>();
				// Endless camera stops are spaced 1136 units apart: x = 568, 1704 and 2840.
				// AdjustStand shifts heroes by the same 1136 so they keep pace with the camera.
				mTos.Add(new Vector3(1136.0f * 0.5f, 150.0f, -800.0f));
				mTos.Add(new Vector3(1136.0f * 1.5f, 150.0f, -800.0f));
				mTos.Add(new Vector3(1136.0f * 2.5f, 150.0f, -800.0f));
			}
		}
		else
		{
			// Normal battles pan x from -1240 to 0. For example, at mfPassAccum = 3.0, t = (3.0 -
			// 1.5) / 3 = 0.5, so x = -620.
			mFrom.Set(-1240.0f, 150.0f, -800.0f);
			mTo.Set(0.0f, 150.0f, -800.0f);;
			mCamera.position = mFrom;
			mfPassDis = 1240.0f;
			mfPassAccum = 0.0f;
		}

		// Property.mExCache is shared static state. It must be set before mfRestTime adds its
		// mfAddTime, and OnDestroy clears it.
		Property.mExCache = new ExCache();
		Property.mExCache.Set();

		mfRestTime = mCond.GetPveTime();
		mfRestTime += Property.mExCache.mfAddTime;
		mSpawn.Init();
		mSpawn.SpawnHero(mfPassDis, PveManager.msInst.GetDelayNum());
		mSpawn.PreSpawnMonster();
		
		InitSkillArea(PveManager.msInst.GetDelayNum());
		InitStatisticsArea();
	}

	public void Reset()
	{
		// Reset returns the screen to its pre-pass state. It hides the panel, clears the pan, wave
		// and endless-step counters, and then reruns Init to place the camera and respawn heroes.
		ActorMgr.msInst.RemoveActors();
		
		mParent.gameObject.SetActive(false);
		mbPassOver = false;
		mfPassAccum = 0.0f;
		mfRestAccum = 0.0f;
		mbTos = false;
		mnTos = 0;
		mbFirstTos = true;
		InitWaveTip();

		Battle.msInst.UnActiveOps();

		MapInfo mi = Battle.msInst.GetMapInfo();
		if (mi != null && mi.mBlock != null && mi.mMapType == 0)	// 背景
		{
			mi.ResetBlockAnim();
			mi.mBlock.gameObject.SetActive(false);
		}
		
		mSpawn.Reset();
		Init();
	}

	void GE_StChgRes(object param)
	{
		if (State.msInst.GetGameState() == enumGameState.GS_ISel)
			gameObject.SetActive(false);
	}
	
	void EnterBattleTutorialRes(object obj)
	{
		PveUiTutorialEx.EnterBattleTutorial(this);
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
		PveUiTutorialEx.ClearTutorialData(this);
		if (PveManager.msInst.GetBattleType() == EBattleType.Trial_Exp)
			Events.msInst.RemoveEventListener(enumGameEvent.GE_TotalBeHurt, mOnBossTotalBeHurt);
		Events.msInst.RemoveEventListener(enumGameEvent.GE_BattlePause, mPauseEvent);
		Events.msInst.RemoveEventListener(enumGameEvent.GE_BattleResume, mResumeEvent);
	}
	
	private bool mbPause;
	private GameEventCallBack mPauseEvent;
	private GameEventCallBack mResumeEvent;
	/// <summary>
	/// mbPause makes Update skip the pan, countdown, spawn and camera steps. Every non-null hero
	/// and monster is set to Stop, and OnResumeBattle sets them back to Comm.
	/// </summary>
	public void OnPauseBattle(object param)
	{
		mbPause = true;
		int i = 0;
		List<Actor> actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
		for (i = 0; i < actors.Count; ++i)
		{
			if (actors[i] != null)
				actors[i].SetUTMode(UTMode.Stop);
		}

		actors = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
		for (i = 0; i < actors.Count; ++i)
		{
			if (actors[i] != null)			
				actors[i].SetUTMode(UTMode.Stop);
		}
	}

	public void OnResumeBattle(object param)
	{
		mbPause = false;
		int i = 0;
		List<Actor> actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
		for (i = 0; i < actors.Count; ++i)
		{
			if (actors[i] != null)			
				actors[i].SetUTMode(UTMode.Comm);
		}
		
		actors = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
		for (i = 0; i < actors.Count; ++i)
		{
			if (actors[i] != null)			
				actors[i].SetUTMode(UTMode.Comm);
		}
	}

	void Update() 
	{	
		float dt = Time.deltaTime;

		// mEsOps keeps ticking even while paused, as long as pass-over has happened.
		if (mbPassOver)
		{
			mEsOps.OnUpdate(dt);
		}

		if (mbPause)
			return;

		if (!mbPassOver)
		{
			// 关卡开始渐进
			mfPassAccum += dt;
			if (mfPassAccum >= mfPassDelay)
			{
				mCamera.position = Vector3.Lerp(mFrom, mTo, (mfPassAccum - mfPassDelay) / (mfPassFinal - mfPassDelay));
				
				if (mfPassAccum >= mfPassFinal)
				{
					// Applying the speed flag at pass-over gives the already spawned heroes the
					// current accelerate or normal mode.
					UptBMBitFlag();

					mbPassOver = true;
					Events.msInst.DispatchEvent(enumGameEvent.GE_PassOver, null);

					mSpawn.SpawnMonster();
					mParent.gameObject.SetActive(true);

					Battle.msInst.NotifyCastleShow();
					Battle.msInst.ActiveOps();
					PveUiTutorialEx.PassOver(this);
				}
			}
		}
		else
		{	
			// 倒计时
			mfRestAccum += dt;
			// The leftover fraction is carried forward, so 1.03s of accumulated time ticks once
			// and keeps 0.03s. The time is clamped at 0, and PveTimeOut is called on any tick that
			// leaves it at 0 while the battle is not over.
			if (mfRestAccum >= 1.0f && !mSpawn.IsBattleOver())
			{
				mfRestTime = Mathf.Max(mfRestTime - 1.0f, 0.0f);
				mfRestAccum -= 1.0f;
				
				mTime.text = ((int)mfRestTime).ToString();
				if (mfRestTime <= 0)
					mSpawn.PveTimeOut();
			}	

			if (mSpawn != null)
				mSpawn.OnUpdate(dt);

			// The mnTos <= Count check keeps mTos[mnTos-1] in range. This phase reuses
			// mfPassAccum, which is free because the intro pan is finished.
			if (mbTos && mTos != null && mnTos <= mTos.Count)
			{
				mfPassAccum += dt;

				Vector3 fdir = Vector3.zero;
				// The step starts at the previous stop, or at mTo for the first step. For example,
				// with mnTos = 2 the camera moves from x=568 to x=1704 over 2.4s.
				if (mnTos > 1)
					fdir = mTos[mnTos-2];
				else
					fdir = mTo;

				mCamera.position = Vector3.Lerp(fdir, mTos[mnTos-1], mfPassAccum / mfTos);
				Scene.AdaptiveScope(mCamera.position);
				if (mfPassAccum >= mfTos) 
				{
					mbTos = false;
					Battle.msInst.ActiveOps();
				}

			}
		}
	}
	
	/// <summary>
	/// MoveCamera starts the next endless camera step: the first step takes 1.2s and later steps
	/// take 2.4s. Ops are disabled only when a matching target exists, and Update re-enables them
	/// when the step finishes.
	/// </summary>
	public void MoveCamera()
	{
		mfPassAccum = 0.0f;
		mnTos++;		
		if (mnTos == 1)
			mfTos = 1.2f;
		else
			mfTos = 2.4f;

		if (mTos != null && mnTos <= mTos.Count)
		{
			mbTos = true;
			Battle.msInst.UnActiveOps();
		}
		
	}
	
	void OnDestroy()
	{
		mWaveEffect = null;
		mSpawn.Dispose();
		mSpawn = null;
		if (mDrop != null)
			mDrop.Dispose();
		mDrop = null;
		mDropNum = null;
		mCond = null;

		mKeyFrames.Clear();
		mKeyFrames = null;

		if (mTos != null)
			mTos.Clear();
		mTos = null;
		mEsOps = null;

		if (mPause != null)
		{
			mPause.mContinue = null;
			mPause.mPass = null;
			mPause.mGiveup = null;
		}
		
		mPause = null;

		mOnBossTotalBeHurt = null;
		
		mPauseEvent = null;
		mResumeEvent = null;

		Property.mExCache = null;
	}
	
	private void InitSkillArea(int delay)
	{
		mEsOps.InitSkillArea(delay);

		// 加速
		if (mbIntBl)
			mIntBlEfx.gameObject.SetActive(true);
		else
			mIntBlEfx.gameObject.SetActive(false);
	}
	
	public int TutorialGetWave()
	{
		if (mSpawn != null)
			return mSpawn.GetWaveth();
		
		return 0;
	}
	
	public void TutorialAllHerosOn()
	{
		mEsOps.TutorialAllHerosOn();
	}
	
	public void OnESDisable()
	{
		mEsOps.OnESDisable();
	}
	
	public void OnESEnable()
	{
		mEsOps.OnESEnable();	
	}
	
	private void InitStatisticsArea()
	{
		mLife.text = mSpawn.GetCastleHp().ToString();
		mTHurt.text = "0";
		mGolds.text = "0";
		mBoxs.text = "0";
		mGems.text = "0";
		
		mTime.text = mfRestTime.ToString();
		mWaves.text = "0/0";
		mMonsters.text = "0/0/0";
		mBosses.text = "0/0";
		mCamp.text = "0/1";
		ChapterPvecondConfig pFCfg = mCond.GetPveCondCfg();
		if (pFCfg != null)
		{
			// Each statistics panel is hidden when its condition is not in the config. Diamond and
			// exp trials then override which panels show, and Reposition reflows the grid after
			// all toggles.
			if (pFCfg.hp == (int)enumPveCond.HPLeft)
				mLife.transform.parent.gameObject.SetActive(false);
			if (pFCfg.wave == 0)
				mWaves.transform.parent.gameObject.SetActive(false);
			if (pFCfg.monster == 0)
				mMonsters.transform.parent.gameObject.SetActive(false);
			if (pFCfg.boss == 0)
				mBosses.transform.parent.gameObject.SetActive(false);
			if (pFCfg.obase == 0)
				mCamp.transform.parent.gameObject.SetActive(false);
			
			mReturn.gameObject.SetActive(true);
			EBattleType bt = PveManager.msInst.GetBattleType();
			if (bt == EBattleType.Trial_Diamond)
			{
				mLife.transform.parent.gameObject.SetActive(false);
				mGems.transform.parent.gameObject.SetActive(true);
				mReturn.gameObject.SetActive(false);
			}
			else
				mGems.transform.parent.gameObject.SetActive(false);
			if (bt == EBattleType.Trial_Exp)
			{
				mLife.transform.parent.gameObject.SetActive(false);
				mBosses.transform.parent.gameObject.SetActive(false);
				mCamp.transform.parent.gameObject.SetActive(false);
				mTHurt.transform.parent.gameObject.SetActive(true);
				mReturn.gameObject.SetActive(false);
			}
			else
				mTHurt.transform.parent.gameObject.SetActive(false);

			int id = 0;
			// The return button stays visible only if the first config instance with chapter 1 has
			// a won history record. If no instance matches, the lookup uses id 0.
			foreach (var item in ConfigMgr.Instance.ChapterInstance.configs.Values)
			{
				if (item.chapter == 1)
				{
					id = item.id;
					break;
				}
			}

			InstanceItem quest = ChapterManager.msInst.QueryInstanceHistory(id);
			if (quest == null || !quest.iswin)
			{
				mReturn.gameObject.SetActive(false);
			}
			
			mStatisticsSort.Reposition();
		}
	}
	
	public void PveStatistics(MonsterStatistics ms)
	{			
		// mnCurWave holds the previous wave until the end of this method, so every comparison here
		// detects a wave change.
		mWaves.text = ms.wave + "/" + ms.twave;
		mLife.text = ms.castlehp.ToString();
		mMonsters.text = ms.die + "/" + ms.spawn + "/" + ms.skmonster;
		mBosses.text = ms.kboss + "/" + ms.skboss;

		mCamp.text = Mathf.Clamp(ms.kcamp, 0, 1) + "/1";
		if (mnCurWave != ms.wave)
		{
			Events.msInst.DispatchEvent(enumGameEvent.GE_BeginWave, ms.wave);
		}

		// From wave 2 on, the wave banner plays, using the last-wave animation when wave equals
		// twave. Unless acceleration is on, heroes not already in the Back phase are forced back.
		if (ms.wave > 1 && mnCurWave != ms.wave)
		{			
			mWaveEffect.gameObject.SetActive(true);
			mWaveEffect.AnimationName = string.Empty;
			if (ms.wave == ms.twave)
				mWaveEffect.AnimationName = "zuihou2";
			else
				mWaveEffect.AnimationName = "you2";

			if (!mbIntBl)
			{
				List<Actor> actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
				for (int i = 0; i < actors.Count; ++i)
				{
					if (actors[i] != null && actors[i].GetPhase() != AIPhase.Back)
						actors[i].ForceBack();
				}
			}
		}

		ChapterPvecondConfig pFCfg = mCond.GetPveCondCfg();
		if (pFCfg != null && pFCfg.hp != (int)enumPveCond.HPLeft)
			Battle.msInst.NotifyCastleHp(ms.castlehp * 1.0f / mCond.GetInitCastleHp());

		if (mCond.GetWinType() == (int)TrialType.Tria_Endless)
		{
			// The first call at wave 1 triggers the first endless camera move once, guarded by
			// mbFirstTos. Later wave changes outside exp trials shift hero stand positions and
			// then move the camera.
			if (mbFirstTos && mnCurWave == 1 && ms.wave == 1)
			{
				mbFirstTos = false;
				MoveCamera();
			}
			else if (PveManager.msInst.GetBattleType() != EBattleType.Trial_Exp && mnCurWave != ms.wave)
			{
				if (mCond.GetWinType() == (int)TrialType.Tria_Endless)
				    AdjustStand(ms.wave);
				MoveCamera();
			}
		}

		mnCurWave = ms.wave;
	}
	
	public void PveDrops()
	{
		mGems.text = mDropNum.gems.ToString();
	}

	private void OnBossTotalBeHurt(object param)
	{
		if (mSpawn != null && !mSpawn.IsBattleOver())
		{
			// The parameter must be a boxed int. Damage is summed only while the battle is not
			// over.
			int hurt = (int)param;
			mDropNum.thurt += hurt;
			mTHurt.text = mDropNum.thurt.ToString();
		}
	}

	// 试炼的深渊特殊配置滚屏也会调用
	private void AdjustStand(int th)
	{
		// AdjustStand shifts every hero's stand position right by one screen width. It then syncs
		// that position into mSpawn and re-targets the hero's walk with Trans2Next.
		List<Actor> actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
		for (int i = 0; i < actors.Count; ++i)
		{
			if (actors[i] != null)
			{
				// 改变站位
				actors[i].SetStandPos(actors[i].GetStandPos() + Vector3.right * 1136.0f);
				mSpawn.AdjustStandPos(actors[i], actors[i].GetStandPos());

				// 改变行走目的地
				actors[i].Trans2Next();
			}
		}
	}
	
	private void InitCtrlArea()
	{
		mIntBl.OnClick += OnIntBlClick;
		mReturn.OnClick += OnReturnClick;
	}

	private void InitWaveTip()
	{
		// Starting at 1 means wave 1 never counts as a wave change, so it gets no GE_BeginWave and
		// no banner.
		mnCurWave = 1;
	}

	private void OnIntBlClick()
	{
		// Turning acceleration off below level 30 pauses the battle to show a tutorial picture,
		// and BtnPicRes resumes it.
		mbIntBl = !mbIntBl;
		if (mbIntBl)
			mIntBlEfx.gameObject.SetActive(true);
		else
		{
			mIntBlEfx.gameObject.SetActive(false);
			if (RoleManager.msInst.RoleInfo.level < 30)
			{
				Battle.msInst.Pause();
				UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/NewBattle_1", BtnPicRes);
			}
		}
		UptBMBitFlag();
	}

	private void BtnPicRes()
	{
		Battle.msInst.Resume();
	}

	private void UptBMBitFlag()
	{
		int flag = 0;
		// The flag always carries exactly one of the two bits, and it is applied to every non-null
		// hero.
		if (mbIntBl)
			flag |= (int)ActorBMBit.BMB_Accele;
		else
			flag |= (int)ActorBMBit.BMB_Normal;

		List<Actor> actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
		for (int i = 0; i < actors.Count; ++i)
		{
			if (actors[i] != null)
				actors[i].SetBM(flag);
		}
	}
	
	private void OnReturnClick()
	{
		// The pause menu callbacks are rebound on every open, and OnDestroy nulls them.
		mPause.mContinue = OnContinueBtn;
		mPause.mPass = OnPassBtn;
		mPause.mGiveup = OnGiveupBtn;

		Battle.msInst.Pause();
		mPause.gameObject.SetActive(true);
	}
	
	private void OnContinueBtn()
	{
		Battle.msInst.Resume();
		mPause.gameObject.SetActive(false);
	}

	private void OnPassBtn()
	{
		Battle.msInst.Resume();
		mPause.gameObject.SetActive(false);
	}
	
	private void OnGiveupBtn()
	{
		Battle.msInst.Resume();	// 暂停中放弃回不去了
		mPause.gameObject.SetActive(false);

		mSpawn.PveForceQuit();
	}
}
