/*
 * Runs a PvP battle scene: on the first unpaused frame it spawns both teams outside their stand
 * positions and zooms the camera in over the next second. It then shows the battle UI and counts
 * the time limit down once per second. The battle ends on timeout, on giving up from the pause
 * panel, or when a death event finds a whole camp dead. Each ending goes through PvpOver, which
 * writes each card's mana, damage and death into PvpManager's CurrentRankData and tells the
 * surviving heroes the outcome. mbBattleOver stops a second ending from reporting, and mbPause,
 * set by the battle pause events, freezes Update.
 */
using System.Collections.Generic;
using UnityEngine;
using DwarfNP;

public class PvpUi : MonoBehaviour
{
	public Transform mCTrans;
	public Camera mCamera;
	public Camera mSubCamera;
	private bool mbPassOver;
	private bool mbSpawned;
	private float mfPassAccum;
	private Area mSelfHArea;
	private Area mOppoHArea;
	
	private bool mbBattleOver;
	private float mfRestTime;
	private float mfRestAccum;
	public Transform mParent;
	public EsOps mEsOps;
	public bool mbEsOps;
	
	public BattlePause mPause;
	
	public tk2dUIItem mBackBtn;
	public tk2dTextMesh mTime;
	
	public tk2dSprite mSelfIcon;
	public tk2dUILabel mSelfName;
	public tk2dSprite mOppoIcon;
	public tk2dUILabel mOppoName;
	
	/// <summary>
	/// The camera starts at size 512 and height 250 and ends the intro at 400 and 160.
	/// </summary>
	private float mFromSize = 512.0f;
	private float mToSize = 400.0f;
	private Vector3 mFromVec = new Vector3(0.0f, 250.0f, -800.0f);
	private Vector3 mToVec = new Vector3(0.0f, 160.0f, -800.0f);
	
	/// <summary>
	/// Heroes spawn this far left (own team) or right (rival team) of their stand positions.
	/// </summary>
	private float mfPassDis = 520.0f;
	/// <summary>
	/// The intro waits mfPrepPers seconds and then zooms until mfPassFinal seconds, so the zoom
	/// lasts one second.
	/// </summary>
	private float mfPrepPers = 1.0f;
	private float mfPassFinal = 2.0f;
	
	private GameEventCallBack mActorDie;
	
	private bool mbPause;
	private GameEventCallBack mPauseEvent;
	private GameEventCallBack mResumeEvent;
	
	private	void Awake()
	{
		mbPassOver = false;
		mbSpawned = false;
		mfPassAccum = 0.0f;
		
		mParent.gameObject.SetActive( false );
		
		// The limit is in seconds and matches the label set in Start; Update adds ExCache's
		// mfAddTime to it before spawning.
		mfRestTime = 120.0f;
		mfRestAccum = 0.0f;
		
		mBackBtn.OnClick += OnReturnClick;
		
		mSelfHArea = new Area(100);
		mOppoHArea = new Area(100);
		
		// Created once so that OnEnable and OnDisable add and remove the same delegate instances;
		// Awake runs before OnEnable, so they exist when they are registered.
		mActorDie = new GameEventCallBack( OnActorDie );
		mPauseEvent = new GameEventCallBack( OnPauseBattle );
		mResumeEvent = new GameEventCallBack( OnResumeBattle );
	}
	
	// Use this for initialization
	void Start ()
	{
		mCTrans.position = mFromVec;
		mCamera.orthographicSize = mFromSize;
		
		mTime.text = "120";
		
		mSelfName.text = RoleManager.msInst.RoleInfo.name;
		UIUtility.SetHeadSpriteName( mSelfIcon, RoleManager.msInst.RoleInfo.pic );
		
		mOppoName.text = PvpManager.msInst.CurrentRankData.rivalName;
		UIUtility.SetHeadSpriteName( mOppoIcon, PvpManager.msInst.CurrentRankData.pic );
		
		// Only the dwarf team type uses the EsOps panel and passes 101 instead of 100 when
		// creating own heroes.
		mbEsOps = PvpManager.msInst.CurTeamType == TeamType.Pvp_Dwarf;
		// Invoke finds the method by name, so renaming PreLoadEff means changing this string too.
		Invoke( "PreLoadEff", 0.2f );
	}
	
	void PreLoadEff()
	{
		ResPool.msInst.PreLoadGO("UI/Ani/zhandoushengli");
		ResPool.msInst.PreLoadGO("UI/Ani/zhandoushibai");
	}
	
	void Init()
	{
		if( mbEsOps )
		{
			Vector3 ptPos = Vector3.zero;
			ptPos.Set( 0.0f, 0.0f, -620.0f );
			mEsOps.transform.localPosition = ptPos;
			
			mEsOps.gameObject.SetActive( true );
			
			InitSkillArea(0);
		}
	}
	
	void InitSkillArea( int delay )
	{
		mEsOps.InitSkillArea(delay);
	}
	
	/// <summary>
	/// Sets mbPause, which stops Update from advancing the intro or the countdown, and stops every
	/// non-null hero in both camps.
	/// </summary>
	public void OnPauseBattle( object param )
	{
		mbPause = true;
		
		int nSize = 0;
		List<Actor> lstH = ActorMgr.msInst.GetActors( ActorCamp.AC_SelfH );
		for( nSize = 0; nSize < lstH.Count; ++nSize )
		{
			if( lstH[nSize] != null )
			{
				lstH[nSize].SetUTMode( UTMode.Stop );
			}
		}
		
		lstH = ActorMgr.msInst.GetActors( ActorCamp.AC_OppositeH );
		for( nSize = 0; nSize < lstH.Count; ++nSize )
		{
			if( lstH[nSize] != null )
			{
				lstH[nSize].SetUTMode( UTMode.Stop );
			}
		}
	}
	
	public void OnResumeBattle( object param )
	{
		mbPause = false;
		
		int nSize = 0;
		List<Actor> lstH = ActorMgr.msInst.GetActors( ActorCamp.AC_SelfH );
		for( nSize = 0; nSize < lstH.Count; ++nSize )
		{
			if( lstH[nSize] != null )
			{
				lstH[nSize].SetUTMode( UTMode.Comm );
			}
		}
		
		lstH = ActorMgr.msInst.GetActors( ActorCamp.AC_OppositeH );
		for( nSize = 0; nSize < lstH.Count; ++nSize )
		{
			if( lstH[nSize] != null )
			{
				lstH[nSize].SetUTMode( UTMode.Comm );
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( mbPause == true )
		{
			return;
		}
		
		if( !mbPassOver )
		{
			mfPassAccum += Time.deltaTime;
			
			if( !mbSpawned )
			{
				// Setup happens on the first unpaused frame, not in Start; the new ExCache's
				// mfAddTime extends the limit before either team spawns.
				mbSpawned = true;
				
				Property.mExCache = new ExCache();
				Property.mExCache.Set();
				
				mfRestTime += Property.mExCache.mfAddTime;
				
				SpawnSelfH();
				SpawnOppositeH();
				
				Init();
			}
			
			if( mfPassAccum >= mfPrepPers )
			{
				// Progress runs from 0 to 1 across the zoom: at 1.5 s it is (1.5 - 1) / (2 - 1) =
				// 0.5, which gives size 456 and height 205. Mathf.Lerp clamps the progress, so
				// overshoot on the last frame stays at the end values.
				float fCur = (mfPassAccum-mfPrepPers)/(mfPassFinal-mfPrepPers);
				
				mCamera.orthographicSize = Mathf.Lerp( mFromSize, mToSize, fCur );
				mSubCamera.orthographicSize = mCamera.orthographicSize;
				mCTrans.position = Vector3.Lerp( mFromVec, mToVec, fCur );
				
				// Setting mbPassOver sends later frames to the countdown branch.
				if( mfPassAccum >= mfPassFinal )
				{
					mbPassOver = true;
					
					mParent.gameObject.SetActive( true );
					
					Battle.msInst.ActiveOps();
				}
			}
		}
		else
		{
			if( !mbBattleOver )
			{
				mfRestAccum += Time.deltaTime;
				// Subtracting one second instead of zeroing keeps the remainder, so time from long
				// frames carries into later frames.
				if( mfRestAccum >= 1.0f )
				{
					mfRestTime--;
					mfRestAccum -= 1.0f;
					
					mTime.text = ((int)mfRestTime).ToString();
					
					// PvpTimeOut sets mbBattleOver, which stops this countdown.
					if( mfRestTime <= 0.0f )
					{
						PvpTimeOut();
					}
				}
				
				if( mbEsOps )
				{
					mEsOps.OnUpdate( Time.deltaTime );
				}
			}
		}
	}
	
	void OnEnable()
	{
		Audio.msInst.PlayAudioMusic("music_zhandou_3");
		
		Events.msInst.AddEventListener( enumGameEvent.GE_ActorDie, mActorDie );
		Events.msInst.AddEventListener( enumGameEvent.GE_BattlePause, mPauseEvent );
		Events.msInst.AddEventListener( enumGameEvent.GE_BattleResume, mResumeEvent );
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener( enumGameEvent.GE_ActorDie, mActorDie );
		Events.msInst.RemoveEventListener( enumGameEvent.GE_BattlePause, mPauseEvent );
		Events.msInst.RemoveEventListener( enumGameEvent.GE_BattleResume, mResumeEvent );
		
		// Clears the card arrays that SpawnSelfH and SpawnOppositeH filled on the shared rank
		// data.
		PvpManager.msInst.CurrentRankData.selfs = null;
		PvpManager.msInst.CurrentRankData.oppos = null;
	}
	
	void SpawnSelfH()
	{
		// For each team card, creates a hero, sets its stand position from the area and places it
		// mfPassDis to the left. It records a PveCardData whose hurt and inithp both hold the
		// starting hp, which PvpOver later turns into damage taken.
		List<BagCardItem> lstH = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem( PvpManager.msInst.CurTeamType );
		
		mSelfHArea.Init( lstH );
		
		PvpManager.msInst.CurrentRankData.selfs = new PveCardData[lstH.Count];
		Actor actor = null;
		Property ptyLeader = null;
		for( int i = 0; i < lstH.Count; ++i )
		{
			actor = ActorMgr.msInst.CreateHero( ActorCamp.AC_SelfH, lstH[i].gid, (int)lstH[i].id, lstH[i].star, lstH[i].evo, lstH[i].level, (mbEsOps == true)?101:100 );
			
			Vector3 ptStandPos = mSelfHArea.GetStandPos(actor);
			actor.SetStandPos(ptStandPos);
			
			ptStandPos.Set( ptStandPos.x - mfPassDis, ptStandPos.y, ptStandPos.z );
			actor.SetPosition( ptStandPos );
			
			ptyLeader = actor.GetProperty();
			
			PveCardData cdSelfH = new PveCardData();
			cdSelfH.entity = actor.GetEntityId();
			cdSelfH.gid = ptyLeader.mnSrvId;
			cdSelfH.id = ptyLeader.mnResId;
			cdSelfH.dead = 0;
			cdSelfH.mp = 0;
			cdSelfH.hurt = (int)ptyLeader.mfHpCur;
			cdSelfH.initmp = (int)ptyLeader.mfMpMax;
			cdSelfH.inithp = (int)ptyLeader.mfHpCur;
			
			PvpManager.msInst.CurrentRankData.selfs[i] = cdSelfH;
			
			// In pvptype 1 the dwarf hero's stored hp loss and mana are applied after the record
			// is made, so the recorded starting hp stays full; Mathf.Max keeps at least 1 hp.
			if( PvpManager.msInst.CurrentRankData.pvptype == 1 )
			{
				DwarfNP.Get.Heros hero = DwarfManager.msInst.GetHero( (int)lstH[i].id );
				if( hero != null )
				{
					ptyLeader.mfHpCur = Mathf.Max( 1, ptyLeader.mfHpCur-hero.hp );
					ptyLeader.mfMpCur = hero.mana;
				}
			}
			
			ResPool.msInst.PreLoadActor( ActorCamp.AC_SelfH, actor.GetResId(), false );
		}
	}
	
	/// <summary>
	/// Mirrors SpawnSelfH for the rival's cards, placing heroes to the right and passing 100 in
	/// every case.
	/// </summary>
	void SpawnOppositeH()
	{
		List<BagCardItem> lstH = PvpManager.msInst.GetRivalCardItem();
		
		mOppoHArea.Init( lstH );
		
		PvpManager.msInst.CurrentRankData.oppos = new PveCardData[lstH.Count];
		Actor actor = null;
		Property ptyLeader = null;
		for( int i = 0; i < lstH.Count; ++i )
		{
			actor = ActorMgr.msInst.CreateHero( ActorCamp.AC_OppositeH, lstH[i].gid, (int)lstH[i].id, lstH[i].star, lstH[i].evo, lstH[i].level, 100 );
			
			Vector3 ptStandPos = mOppoHArea.GetStandPos(actor);
			actor.SetStandPos(ptStandPos);
			
			ptStandPos.Set( ptStandPos.x + mfPassDis, ptStandPos.y, ptStandPos.z );
			actor.SetPosition( ptStandPos );
			
			ptyLeader = actor.GetProperty();
			
			PveCardData cdOppoH = new PveCardData();
			cdOppoH.entity = actor.GetEntityId();
			cdOppoH.gid = ptyLeader.mnSrvId;
			cdOppoH.id = ptyLeader.mnResId;
			cdOppoH.dead = 0;
			cdOppoH.mp = 0;
			cdOppoH.hurt = (int)ptyLeader.mfHpCur;
			cdOppoH.initmp = (int)ptyLeader.mfMpMax;
			cdOppoH.inithp = (int)ptyLeader.mfHpCur;
			
			PvpManager.msInst.CurrentRankData.oppos[i] = cdOppoH;
			
			// In pvptype 1 the rival card's own HP and MP carry over the same way.
			if( PvpManager.msInst.CurrentRankData.pvptype == 1 )
			{
				ptyLeader.mfHpCur = Mathf.Max( 1, ptyLeader.mfHpCur-lstH[i].HP );
				ptyLeader.mfMpCur = lstH[i].MP;
			}
			
			ResPool.msInst.PreLoadActor( ActorCamp.AC_OppositeH, actor.GetResId(), false );
		}
	}
	
	void OnActorDie( object param )
	{
		// When an own hero dies, the rival is the winner candidate with win 0; when a rival hero
		// dies, this user is the candidate with win 1. bWin stays true only if every hero in the
		// dead actor's camp is dead, which includes an empty list.
		Actor actor = (Actor)param;
		if( actor != null )
		{
			ulong uid = 0;
			bool bWin = true;
			
			List<Actor> lstSelfH = null;
			if( actor.IsSelfHero() )
			{
				lstSelfH = ActorMgr.msInst.GetActors( ActorCamp.AC_SelfH );
				
				uid = PvpManager.msInst.CurrentRankData.rivalUid;
				PvpManager.msInst.CurrentRankData.win = 0;
			}
			else if( actor.IsOppositeHero() )
			{
				lstSelfH = ActorMgr.msInst.GetActors( ActorCamp.AC_OppositeH );
				
				uid = LoginManager.msInst.mUserId;
				PvpManager.msInst.CurrentRankData.win = 1;
			}
			
			for( int i = 0; i < lstSelfH.Count; ++i )
			{
				if( lstSelfH[i].IsDead() == false )
				{
					bWin = false;
					break;
				}
			}
			
			// mbBattleOver keeps a later death from ending the battle a second time.
			if( (bWin == true)&&(mbBattleOver == false) )
			{
				PvpOver();
				
				PvpNotify( uid );
			}
		}
	}
	
	void OnReturnClick()
	{
		// The panel's callbacks are assigned again on each opening. Continue and pass both just
		// resume, while give up resumes and then forces a loss.
		mPause.mContinue = OnContinueBtn;
		mPause.mPass = OnPassBtn;
		mPause.mGiveup = OnGiveupBtn;
		
		mPause.gameObject.SetActive( true );
		
		Battle.msInst.Pause();
	}
	
	void OnContinueBtn()
	{
		Battle.msInst.Resume();
		
		mPause.gameObject.SetActive( false );
	}
	
	void OnPassBtn()
	{
		Battle.msInst.Resume();
		
		mPause.gameObject.SetActive( false );
	}
	
	void OnGiveupBtn()
	{
		Battle.msInst.Resume();
		
		PvpForceQuit();
		
		mPause.gameObject.SetActive( false );
	}
	
	public void PvpTimeOut()
	{
		if( mbBattleOver == false )
		{
			// On timeout in pvptype 1 every own card is marked dead, so PvpOver skips recording
			// their mana and damage; the rival is reported as winner.
			if( PvpManager.msInst.CurrentRankData.pvptype == 1 )
			{
				PveCardData[] ptSelf = PvpManager.msInst.CurrentRankData.selfs;
				if( ptSelf != null )
				{
					for( int i = 0; i < ptSelf.Length; ++i )
					{
						ptSelf[i].dead = 1;
					}
				}
			}
			
			PvpManager.msInst.CurrentRankData.win = 0;
			
			PvpOver();
			
			PvpNotify( PvpManager.msInst.CurrentRankData.rivalUid );
		}
	}
	
	public void PvpForceQuit()
	{
		if( mbBattleOver == false )
		{
			// Giving up is recorded as a loss with otype set to 1, and the rival is reported as
			// winner.
			PvpManager.msInst.CurrentRankData.otype = 1;
			
			PvpManager.msInst.CurrentRankData.win = 0;
			
			PvpOver();
			
			PvpNotify( PvpManager.msInst.CurrentRankData.rivalUid );
		}
	}
	
	void PvpNotify( ulong winer_uid )
	{
		if( PvpManager.msInst.CurrentRankData.pvptype == 0 )
		{
			PvpResultManager.Instance.ShowResult( PvpManager.msInst.CurrentRankData.battleId, winer_uid );
		}
	}
	
	void PvpOver()
	{	
		// Set first so the countdown and OnActorDie stop at once.
		mbBattleOver = true;
		
		Actor actor = null;
		Property ptyLeader = null;
		
		int i = 0;
		PveCardData[] pcdSelfs = PvpManager.msInst.CurrentRankData.selfs;
		if( pcdSelfs != null )
		{
			for( i = 0; i < pcdSelfs.Length; ++i )
			{
				// For a card not yet marked dead, a living actor stores its mana and hurt =
				// starting hp minus current hp, floored at 0; a missing or dead actor is marked
				// dead. Example: a start of 1000 and an end of 350 give hurt 650, which in pvptype
				// 1 also includes the carried-over loss.
				if( pcdSelfs[i].dead == 0 )
				{
					actor = ActorMgr.msInst.GetActor( ActorCamp.AC_SelfH, pcdSelfs[i].entity );
					if( (actor != null)&&(actor.IsDead() == false))
					{
						ptyLeader = actor.GetProperty();
						pcdSelfs[i].mp = (int)ptyLeader.mfMpCur;
						pcdSelfs[i].hurt = (int)Mathf.Max( 0, pcdSelfs[i].hurt - ptyLeader.mfHpCur );
					}
					else
					{
						pcdSelfs[i].dead = 1;
					}
				}
			}
		}
		
		PveCardData[] pcdOppos = PvpManager.msInst.CurrentRankData.oppos;
		if( pcdOppos != null )
		{
			for( i = 0; i < pcdOppos.Length; ++i )
			{
				if( pcdOppos[i].dead == 0 )
				{
					actor = ActorMgr.msInst.GetActor( ActorCamp.AC_OppositeH, pcdOppos[i].entity );
					if( (actor != null)&&(actor.IsDead() == false))
					{
						ptyLeader = actor.GetProperty();
						pcdOppos[i].mp = (int)ptyLeader.mfMpCur;
						pcdOppos[i].hurt = (int)Mathf.Max( 0, pcdOppos[i].hurt - ptyLeader.mfHpCur );
					}
					else
					{
						pcdOppos[i].dead = 1;
					}
				}
			}
		}
		
		// Dispatched after both arrays are final, so listeners read the finished results.
		// Surviving heroes then get true when their side won.
		Events.msInst.DispatchEvent( enumGameEvent.GE_BattleOver, PvpManager.msInst.CurrentRankData );
		
		i = 0;
		List<Actor> lstSelfs = ActorMgr.msInst.GetActors( ActorCamp.AC_SelfH );
		for( i = 0; i < lstSelfs.Count; ++i )
		{
			if( (lstSelfs[i] != null) && (lstSelfs[i].IsDead() == false) )
			{
				lstSelfs[i].BattleOver( (PvpManager.msInst.CurrentRankData.win > 0) );
			}
		}
		
		lstSelfs = ActorMgr.msInst.GetActors( ActorCamp.AC_OppositeH );
		for( i = 0; i < lstSelfs.Count; ++i )
		{
			if( (lstSelfs[i] != null) && (lstSelfs[i].IsDead() == false) )
			{
				lstSelfs[i].BattleOver( (PvpManager.msInst.CurrentRankData.win <= 0) );
			}
		}
	}

	/// <summary>
	/// Disposes both areas and clears the static ExCache that Update created.
	/// </summary>
	void OnDestroy()
	{
		mCTrans = null;
		mCamera = null;
		mSubCamera = null;
		
		mEsOps = null;
		
		if( mSelfHArea != null )
		{
			mSelfHArea.Dispose();
			mSelfHArea = null;
		}
		if( mOppoHArea != null )
		{
			mOppoHArea.Dispose();
			mOppoHArea = null;
		}
		
		mPause = null;
		mPauseEvent = null;
		mResumeEvent = null;
		mActorDie = null;
		
		Property.mExCache = null;
	}
}
