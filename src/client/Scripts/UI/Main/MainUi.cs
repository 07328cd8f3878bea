/*
 * Runs the main hub screen: it moves parallax background layers as the horizontal content area
 * scrolls, keeps the "new" reminder markers and the locked look of game-system buttons in step
 * with manager data, and turns button clicks into global game-state changes. Awake wires the
 * scroll handler and reads the first reminder flags. OnEnable registers game-event and network
 * listeners and starts a one-second ScheduleTick; OnDisable undoes the event listeners and the
 * tick, so the two must stay paired. StChgRes reacts to every state change by showing or hiding
 * the hub content and setting or clearing tutorial data. Most data events end in
 * profileUi.UpdateProfile, UpdateNewMsgRemind or both.
 */
using UnityEngine;

public class MainUi : MonoBehaviour
{
	public GameObject netStateObj;
	public tk2dUILabel fpsObj;
	public tk2dUIScrollableArea sclContent;
	public GameObject sprBgBehind;
	public GameObject sprBgBehind2;
	public GameObject objBgMiddle1;
	public GameObject objBgMiddle2;
	public GameObject objBgMiddle3;
	public GameObject objFront;
	public GameObject objTree;
	
	public MainProfileUi profileUi;
	public MainPersonalDetailUi personalDetailUi;
    public MainMenuUi menuUi;
	
	public tk2dUIItem btnBag;
	public tk2dUIItem btnThief;
	public tk2dUIItem btnTeam;
	public tk2dUIItem btnPve;
	public tk2dUIItem btnGuild; // GuildButton
	public tk2dUIItem btnCapsule;
	public tk2dUIItem btnCard;
	public tk2dUIItem btnMall;
	public tk2dUIItem btnMail;
	public tk2dUIItem btnFriend;
	
	public MainMenuButton btnTreasure;
	public MainMenuButton menuBtnArena;

	public tk2dUIItem btnActivity;
    public tk2dUIItem btnDobk;
	public tk2dUIItem btnOre;
	public tk2dUIItem btnStar;
	public tk2dUIItem btnIslet;
	public tk2dUIItem btnDwarf;
	public tk2dUIItem btnHeroTrial;
	
	public GameObject friendNewInviteObj;
	public GameObject newMailObj;
	public GameObject newThiefObj;
	public GameObject newActivityObj;
	public GameObject newGiftObj;
	public GameObject newHeroObj;
	public GameObject newSwitchTipsObj;
	public float staySeconds;
	
	public NewFunTipsUi newFunTipsUi;
	
	public GameObject bgObj;
	
	public GameObject levelEff;
	public GameObject explosionEff;
	
	private int fps = 1;
	private float fps_time;

	public static int recvtimes;
	/// <summary>
	/// Delay in seconds before PlaySoundEff runs after a locked-feature alert has been shown.
	/// </summary>
	float fBtnClickSoundTime = 0.2f;
	
	private float fps_time_accum;
	private int fps_frames;

	/// <summary>
	/// Called once from Awake, so OnContentScroll is subscribed once per component instance.
	/// </summary>
	void AdaptiveContent()
	{
		sclContent.VisibleAreaLength = 1136;
		sclContent.OnScroll += OnContentScroll;
	}

	/// <summary>
	/// Each layer's x is set to a fixed negative factor times the scroll value, so layers with
	/// larger factors move further. At Value 0.5 the far layer sits at x -117 and the front layer
	/// at -468.5. Only x changes, because each position is read back first and y and z are kept.
	/// </summary>
	void OnContentScroll(tk2dUIScrollableArea scrollView)
	{
		Vector3 backPosition = sprBgBehind.transform.localPosition;
		backPosition.x = -234.0f * scrollView.Value;
		sprBgBehind.transform.localPosition = backPosition;
		
		Vector3 backPosition2 = sprBgBehind2.transform.localPosition;
		backPosition2.x = -305.0f * scrollView.Value;
		sprBgBehind2.transform.localPosition = backPosition2;
		
		Vector3 middlePosition1 = objBgMiddle1.transform.localPosition;
		middlePosition1.x = -387.0f * scrollView.Value;
		objBgMiddle1.transform.localPosition = middlePosition1;

		Vector3 middlePosition2 = objBgMiddle2.transform.localPosition;
		middlePosition2.x = -469.0f * scrollView.Value;
		objBgMiddle2.transform.localPosition = middlePosition2;
		
		Vector3 middlePosition3 = objBgMiddle3.transform.localPosition;
		middlePosition3.x = -511.0f * scrollView.Value;
		objBgMiddle3.transform.localPosition = middlePosition3;
		
		Vector3 frontPosition = objFront.transform.localPosition;
		frontPosition.x = -937.0f * scrollView.Value;
		objFront.transform.localPosition = frontPosition;
		
		// Runs after every layer has been moved, on every scroll notification.
		MainUiTutorialEx.ScrollContent(this);
	}

	public static int sendtimes = 0;
	/// <summary>
	/// Order inside Awake: hook the scroll area, re-parent the UI items, then set the reminder
	/// markers from the current manager flags.
	/// </summary>
	void Awake()
	{
		AdaptiveContent();
		UpdateUIItemParent();
		UpdateNewMsgRemind();
	}
	
	/// <summary>
	/// Calls OnRoleInfoEvent(null) once so that lock states and reminders are set even if no
	/// role-info event arrives.
	/// </summary>
	void Start()
	{
		menuUi.SetExpand(false, false);
		OnRoleInfoEvent(null);
		
		// Passes false as the locked flag, which is the same call ChkOpenAndSet makes for a system
		// that is open.
		Utility.SetUIItemState(btnGuild, false, true);
		
		// 预先加载特效
		Invoke("PreLoadEff", 0.2f);
	}
	
	// 显示时注册事件和网络监听, 定时检查引导 (OnDisable 中移除)
	void OnEnable()
	{
		RegisterEvents();
		RegisterListener();
		// These four listeners use the same owner object, this, as the ones added in
		// RegisterEvents, so OnDisable's single RemoveEventListener(this) call covers them as
		// well.
		Events.msInst.AddEventListener(enumGameEvent.GE_StChg, StChgRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_UI_Mask, MaskRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, DisMaskRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Hide_MainMenu, HideMainMenuRes, this);
		// The first tick runs one second after enabling and then once a second until OnDisable
		// cancels it.
		InvokeRepeating("ScheduleTick", 1f, 1f);
		PlayMainMusic();
	}

	private void PreLoadEff()
	{
		// Loads the level-up animation path into the resource pool. Start schedules this call 0.2
		// seconds after start.
		ResPool.msInst.PreLoadGO("UI/Ani/levelup");
	}
	
	void OnDestroy()
	{
		// Removes this component's event listeners again when it is destroyed, using the same
		// owner key as OnDisable.
		Events.msInst.RemoveEventListener(this);
	}

	void PlayMainMusic()
	{
		Audio.msInst.PlayAudioMusic(UIUtility.GetMusicName(EMusicType.Main));
	}
	
	/// <summary>
	/// All four network error keys share NetErrorListener, and a GE_ROLE_INFO event counts as a
	/// successful reconnect. GE_ROLE_INFO is also registered in RegisterEvents, so one dispatch
	/// reaches both NetConnectSucListener and OnRoleInfoEvent.
	/// </summary>
	private void RegisterListener()
	{
		// Network error messages
		Network.msInst.AddMsgListener("net.dns.error", typeof(NetworkDefine.Error), NetErrorListener, this);
		Network.msInst.AddMsgListener("net.connect.fail", typeof(NetworkDefine.Error), NetErrorListener, this);
		Network.msInst.AddMsgListener("net.dis.connect", typeof(NetworkDefine.Error), NetErrorListener, this);
		Network.msInst.AddMsgListener("net.token.outtime", typeof(NetworkDefine.Error), NetErrorListener, this);
		
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, NetConnectSucListener, this);
	}

	private void NetErrorListener(object msg)
	{
		isDisConnet = true;
	}
	
	private void NetConnectSucListener(object msg)
	{
		isDisConnet = false;
		// The flag is checked again five seconds later in hideNetStateObj, so a network error that
		// arrives within that window leaves isDisConnet true.
		Invoke("hideNetStateObj", 5);
	}

	private void hideNetStateObj()
	{
		if(!isDisConnet)
		{
		}
	}

	/// <summary>
	/// Profile-related events refresh profileUi. Mail, friend, gift, mission, exchange and activity
	/// events all go to OnActivityStateEvent or its siblings, which only call UpdateNewMsgRemind.
	/// Card, equipment, rune, thief and quick-finish events go to OnItemChangeEvent, which
	/// refreshes both the profile and the reminders.
	/// </summary>
	private void RegisterEvents()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, OnBagGetEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, OnRoleLevelupEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_GET, OnTeamEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_VITALITY_UPDATE, OnRoleVitalityEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_STAMINA_UPDATE, OnRoleStaminaEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_RECOVER_TIME_UPDATE, OnRoleRecoverTimeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, OnRoleInfoEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Mail_State_Change, OnMailStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Friend_State_Change, OnFriendStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_DayCheckinRecv, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_SETNAME, OnRoleSetNameEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GETGIFT, OnGiftStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_LIST, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_COMPLETE, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MISSION_DONE, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_EXCHANGE_LIST, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_EXCHANGE, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Login7Day, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_PowerRecv, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipDaily, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_VipGift, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_MonthCardRecv, OnActivityStateEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_LevelGift, OnActivityStateEvent, this);
		//Capsule open
		Events.msInst.AddEventListener(enumGameEvent.GE_CAPSULE_OPEN, OnActivityStateEvent, this);
		// new card
		Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STRENGTH, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_CARD_EVOLUTION, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STARUP, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Slot, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MountruneRune_Slot_Win, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Thief_Get, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Instance_QuickFinish, OnItemChangeEvent, this);
	}

	/// <summary>
	/// Order: stop the controller effects, drop the listeners, clear the main tutorial data, then
	/// cancel the tick. Clearing the listeners first stops new events from setting tutorial data
	/// back while the screen is hidden.
	/// </summary>
	void OnDisable()
	{
		MainEffectManager.msInst.StopAllControllerEffect();
		Events.msInst.RemoveEventListener(this);
		// Remove "main" tutorial data
		MainUiTutorialEx.ClearTutorialData(this);
		CancelInvoke("ScheduleTick");
	}

	/// <summary>
	/// The event payload must be a boxed int; any other object throws InvalidCastException at this
	/// cast. When one of the five listed overlay types covers the hub, the non-forced main and
	/// main-expand tutorial data are cleared.
	/// </summary>
	void MaskRes(object obj)
	{
		ETutorialUIType etut = (ETutorialUIType)(int)obj;
		if(etut == ETutorialUIType.RoleInfo || etut == ETutorialUIType.LevelUp
			|| etut == ETutorialUIType.VipUp || etut == ETutorialUIType.InstanceDetail || etut == ETutorialUIType.CardDetail)
		{
			MainUiTutorialEx.ClearMainNotForceData(this);
			MainUiTutorialEx.ClearMainExpandNotForceData(this);
		}
	}

	/// <summary>
	/// This is the inverse of MaskRes and also accepts MainExpand. Data is restored only while the
	/// state is GS_Main or GS_ISel, and main tutorial data only in GS_Main.
	/// </summary>
	void DisMaskRes(object obj)
	{
		ETutorialUIType etut = (ETutorialUIType)(int)obj;
		if (etut == ETutorialUIType.RoleInfo || etut == ETutorialUIType.LevelUp
			|| etut == ETutorialUIType.VipUp || etut == ETutorialUIType.InstanceDetail
			|| etut == ETutorialUIType.CardDetail || etut == ETutorialUIType.MainExpand )
		{
			if (State.msInst.GetGameState() == enumGameState.GS_Main ||
				State.msInst.GetGameState() == enumGameState.GS_ISel )
			{
                if (State.msInst.GetGameState() != enumGameState.GS_ISel)
                {
                    MainUiTutorialEx.SetMainNotForceData(this);
                }
				// Main-expand data is restored only if UiTransmit reports no InstanceDetail mask,
				// or if the mask being closed is InstanceDetail itself; the nested check does the
				// same for CardDetail. Example: closing RoleInfo while a CardDetail mask is still
				// up skips SetMainExpandNotForceData.
				if(!UiTransmit.msInst.GetMask(ETutorialUIType.InstanceDetail) 
				   || etut == ETutorialUIType.InstanceDetail)
				{
					if(!UiTransmit.msInst.GetMask(ETutorialUIType.CardDetail) 
					   || etut == ETutorialUIType.CardDetail)
					{
						MainUiTutorialEx.SetMainExpandNotForceData(this);
					}

				}

			}
		}


		// Closing the VipUp overlay uses up a pending isOpenMaterial request by scrolling the
		// content to its end (Value 1). OnRoleLevelupEvent handles the same request.
		if(etut == ETutorialUIType.VipUp && isOpenMaterial)
		{
			isOpenMaterial = false;
			sclContent.Value = 1.0f;
		}
	}
	/// <summary>
	/// The static request flags outlive any one instance. isOpenMaterial is consumed by DisMaskRes
	/// and OnRoleLevelupEvent, isOpenThief only by OnRoleLevelupEvent (scroll to 0), and
	/// isShowNewEff by StChgRes on entering GS_Main.
	/// </summary>
	public static bool isOpenMaterial = false;
	public static bool isOpenThief = false;
	public static bool isShowNewEff = false;

	private int UpdateIndex = 0;
	/// <summary>
	/// UpdateIndex goes 0→1→2→3 and then stops, so UpdateTutorialData runs exactly once, on the
	/// second LateUpdate. The counter is never reset, so re-enabling the object does not repeat it.
	/// </summary>
	void LateUpdate()
	{
		if (UpdateIndex <= 2)
		{
			++UpdateIndex;

			if (UpdateIndex == 2)
			{
				MainUiTutorialEx.UpdateTutorialData(this);
			}
		}

	}

	/// <summary>
	/// Scheduled by StChgRes two seconds after the level-up effect is shown.
	/// </summary>
	void HideExplosion()
	{
		explosionEff.SetActive(false);
	}

	/// <summary>
	/// Entering GS_Main hides bgObj and shows the content. CheckOpenSystem only runs when the
	/// OccusionUi was hidden, so lock states are re-read each time the hub becomes visible again.
	/// Any other state shows bgObj and hides the content.
	/// </summary>
	void StChgRes(object obj)
	{
		if (State.msInst.GetGameState() == enumGameState.GS_Main)
		{
			bgObj.SetActive(false);
			
			if (!sclContent.GetComponent<OccusionUi>().IsShow)
			{
				sclContent.GetComponent<OccusionUi>().Show(true);
				CheckOpenSystem();
			}
			
			MainUiTutorialEx.SetMainNotForceData(this);
			MainUiTutorialEx.SetMainExpandNotForceData(this);
			// A pending level-up effect is played only when the role level is not 5. Clone and
			// flag are handled in one pass, so the effect plays once per request. The clone is
			// placed at the template's world position and gets a Destruct component with mfLife 2.
			if(isShowNewEff && RoleManager.msInst.RoleInfo.level != 5)
			{
				isShowNewEff = false;
				GameObject levelUpeff = (GameObject)GameObject.Instantiate(levelEff);
				levelUpeff.transform.position = levelEff.transform.position;
				levelUpeff.AddComponent<Destruct>().mfLife = 2;
				levelUpeff.SetActive(true);
				explosionEff.SetActive(true);
				Invoke("HideExplosion", 2);
			}
			personalDetailUi.gameObject.SetActive(false);
		}
		else
		{
			bgObj.SetActive(true);
			
			sclContent.GetComponent<OccusionUi>().Show(false);
			
			// GS_ISel restores main-expand data and returns at once, which also skips the menu
			// checks at the end of this method.
			if (State.msInst.GetGameState() == enumGameState.GS_ISel)
			{
				MainUiTutorialEx.SetMainExpandNotForceData(this);
				return;
			}
			else
			{
				// Here the state is not GS_Main, so the effective rule is to clear main tutorial
				// data unless a triggered tutorial contains the step "LevelGift2_List".
				bool containTutorial = false;
				if (TutorialManager.msInst.HaveTriggeredTutorial())
				{
					if (TutorialManager.msInst.ContainTutorialStep("LevelGift2_List"))
					{
						containTutorial = true;
					}
				}

				if (!containTutorial || State.msInst.GetGameState() == enumGameState.GS_Main)
				{
					MainUiTutorialEx.ClearMainNotForceData(this);
				}
			}
		}

		// The menu is switched back on when leaving instance selection for any state except
		// GS_PVE, or when leaving Dobk for any state except GS_PVP. Example: GS_ISel to GS_Main
		// re-shows it, while GS_ISel to GS_PVE leaves it as it is.
		if((State.msInst.GetLastState() == enumGameState.GS_ISel && 
		  State.msInst.GetGameState() != enumGameState.GS_PVE) ||
		   (State.msInst.GetLastState() == enumGameState.GS_Dobk &&
			State.msInst.GetGameState() != enumGameState.GS_PVP))
		{
			if(!menuUi.gameObject.activeSelf)
				menuUi.gameObject.SetActive(true);
		}

		// Logs the previous and current state whenever the menu is still hidden after a state
		// change.
		if(!menuUi.gameObject.activeSelf)
		{
			Debug.LogWarning(">>>>>>>>>>>>HideMainMenuRes State.msInst.GetLastState ()" + 
				State.msInst.GetLastState().ToString() + " " + State.msInst.GetGameState().ToString());
		}
	}
	
	/// <summary>
	/// Despite the event name, this can also show the menu: it is active only when no guide
	/// instance is set (id 0) and no Dobk jump is in progress. OnInstanceClick resets that id to 0.
	/// </summary>
	void HideMainMenuRes(object param)
	{
		Debug.LogWarning(">>>>>>>>>>>>HideMainMenuRes");
		menuUi.gameObject.SetActive(ChapterManager.msInst.CurGuideInstanceId == 0 && 
		                            !ActivityManager.msInst.IsInDobkJump);
	}

	/// <summary>
	/// Runs every second while enabled, and once directly from OnRoleLevelupEvent. It first
	/// re-checks triggered tutorials. It then starts the first guide when a "main" guide exists in
	/// GS_Main, or a "mainexpand" guide exists in any state, unless a quick finish is running.
	/// Finally it refreshes the gift marker.
	/// </summary>
	void ScheduleTick()
	{
		TutorialManager.msInst.CheckTriggeredTutorial();
		// For guide every tick.
		if((State.msInst.GetGameState() == enumGameState.GS_Main && 
			TutorialManager.msInst.HaveTutorialGuild("main")) ||
		   TutorialManager.msInst.HaveTutorialGuild("mainexpand"))
		{
			if(!ChapterManager.msInst.isInQuickFinish)
			{
				TutorialManager.msInst.StartFirstTutorialGuide(true);
				MainUiTutorialEx.UpdateTutorialData(this);
			}
		}
		
		newGiftObj.SetActive(ShopManager.msInst.hasGift);
	}


	private bool isDisConnet;
	
	/// <summary>
	/// Calls UpdateParent on each hub button, and on the UIItem of the two MainMenuButton fields.
	/// </summary>
	private void UpdateUIItemParent()
	{
		btnBag.UpdateParent();
		btnTeam.UpdateParent();
		btnPve.UpdateParent();
		btnGuild.UpdateParent();
		btnCapsule.UpdateParent();

		menuBtnArena.UIItem.UpdateParent();
		btnTreasure.UIItem.UpdateParent();

		btnThief.UpdateParent();

	}

	/// <summary>
	/// Each marker mirrors one manager flag. The activity marker also needs role level 3 or higher.
	/// newSwitchTipsObj reads activeSelf of the three markers set just above, so it must come last;
	/// it shows when any of them is on and the level is below 30. Example: level 2 with only
	/// activity data leaves both the activity marker and the switch tip off.
	/// </summary>
	private void UpdateNewMsgRemind()
	{
		newThiefObj.SetActive(ThiefManager.msInst.hasNewThief);
		newMailObj.SetActive(MailManager.msInst.hasNewMail);
		friendNewInviteObj.SetActive(FriendManager.msInst.hasNewInvite);
		newActivityObj.SetActive(ActivityManager.msInst.hasNewActivityData && RoleManager.msInst.RoleInfo.level >= 3);
		newGiftObj.SetActive(ShopManager.msInst.hasGift);
		newHeroObj.SetActive(CardManager.msInst.hasTips);
		newSwitchTipsObj.SetActive((newActivityObj.activeSelf || newGiftObj.activeSelf || 
		                            newHeroObj.activeSelf) && RoleManager.msInst.RoleInfo.level < 30);
	}

	/// <summary>
	/// The panel's own canShow() decides visibility; it is called after a level-up.
	/// </summary>
	private void ShowNewFunTips()
	{
		newFunTipsUi.gameObject.SetActive(newFunTipsUi.canShow());
	}
	
	/// <summary>
	/// Most buttons follow RoleManager's open check, but the treasure icon follows treasure library
	/// 0's isOpen flag. btnCapsule is tied to EGameSystem.Augury.
	/// </summary>
	private void CheckOpenSystem()
	{
		ChkOpenAndSet(EGameSystem.Friend, menuUi.btnFriend.sprIcon);
		ChkOpenAndSet(EGameSystem.Thief, btnThief);
		ChkOpenAndSet(EGameSystem.Dobk, btnDobk);
		bool bLvTreasure = TreasureManager.msInst.getTreasureLib(0).isOpen;
		Utility.SetSpriteName(btnTreasure.sprIcon, btnTreasure.sprIcon.getCurSpriteName(), string.Empty, !bLvTreasure);
		ChkOpenAndSet(EGameSystem.Arena, menuBtnArena.UIItem);
		ChkOpenAndSet(EGameSystem.Augury, btnCapsule);
		ChkOpenAndSet(EGameSystem.Ore, btnOre);
		ChkOpenAndSet(EGameSystem.Alcatraz, btnIslet);
		ChkOpenAndSet(EGameSystem.Dwarf, btnDwarf);
		ChkOpenAndSet(EGameSystem.Trial, btnHeroTrial);
	}
	
	/// <summary>
	/// Sprite overload: passes the locked flag (!opened) to Utility.SetSpriteName, keeping the
	/// current sprite name.
	/// </summary>
	private void ChkOpenAndSet(EGameSystem gameSystem, tk2dSprite sprite)
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(gameSystem);
		Utility.SetSpriteName(sprite, sprite.getCurSpriteName(), string.Empty, !bLv);
	}
	
	/// <summary>
	/// UIItem overload: passes the locked flag (!opened) to Utility.SetUIItemState.
	/// </summary>
	private void ChkOpenAndSet(EGameSystem gameSystem, tk2dUIItem uiItem)
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(gameSystem);
		Utility.SetUIItemState(uiItem, !bLv, true);
	}
	
	/// <summary>
	/// Clears the guide instance id, chapter index, last instance and change flag before entering
	/// GS_ISel. A zero guide id is also what HideMainMenuRes needs in order to show the menu.
	/// </summary>
	private void OnInstanceClick()
	{
		ChapterManager.msInst.CurGuideInstanceId = 0;
		ChapterUi.mnCurIndex = -1;
		PveManager.msInst.LastDoingInstanceId = -1;
		PveManager.msInst.IsChangeState = false;
		// Clear state
		State.msInst.SetGameState(enumGameState.GS_ISel);
	}

	private void OnHeroClick()
	{
		HeroListUI.isReset = true;
		State.msInst.SetGameState(enumGameState.GS_Hero);
	}

	/// <summary>
	/// Pattern shared by most click handlers: if the system is closed, show a message built from
	/// definition text 200055, a colon and the system's open level, play the click sound after
	/// fBtnClickSoundTime, and return without changing state.
	/// </summary>
	private void OnOreClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Ore);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Ore);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_Ore);
		// The state is switched before UiTransmit opens the ore view.
		UiTransmit.msInst.OpenOre();
	}

	void PlaySoundEff()
	{
		Audio.msInst.PlayAudioEffect("sound_tongyong_6");
	}
	
	private void OnAlcatrazClick()
	{
		// An open level of exactly 99 gets the fixed alert 100087 instead of the level message,
		// with no delayed sound.
		if (RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Alcatraz) == 99)
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100087);
			return;
		}
		
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Alcatraz);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Alcatraz);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_Islet);
	}
	
	private void OnDwarfClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Dwarf);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Dwarf);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_Dwarf);
	}
	
	/// <summary>
	/// The Bag, Mall, Treasure, Arena, Friend and Activity handlers call their *IconLoadedCb with
	/// null; the manager parameter is not read.
	/// </summary>
	private void OnBagCommonClick()
	{
		BagCommonIconLoadedCb(null);
	}
	
	private void BagCommonIconLoadedCb(IconSpriteManager manager)
	{
		State.msInst.SetGameState(enumGameState.GS_BAG);
	}
	
	private void OnTeamClick()
	{
		State.msInst.SetGameState(enumGameState.GS_TEAM);
	}

	private void OnHeroTrialClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Trial);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Trial);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_HeroTrial);
	}
	
	private void OnMallClick()
	{
		MallIconLoadedCb(null);
	}
	
	private void MallIconLoadedCb(IconSpriteManager manager)
	{
		State.msInst.SetGameState(enumGameState.GS_MALL);
	}
	
	private void OnSystemClick()
	{
		personalDetailUi.gameObject.SetActive(false);
		State.msInst.SetGameState(enumGameState.GS_SYSTEM);
	}
	
	/// <summary>
	/// Treasure access depends on library 0's isOpen, not on the role-level check. When it is
	/// closed, format string 300068 is filled with the library's VIP and level requirements.
	/// </summary>
	private void OnTreasureClick()
	{
		bool bLvTreasure = TreasureManager.msInst.getTreasureLib(0).isOpen;
		
		if (!bLvTreasure)
        {
            TreasureLibrary lib = TreasureManager.msInst.getTreasureLib(0);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300068, lib.marketConfig.vip, lib.marketConfig.level));

            Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		TreasuleIconLoadedCb(null);
	}
	
	private void TreasuleIconLoadedCb(IconSpriteManager manager)
	{
		State.msInst.SetGameState(enumGameState.GS_Treasure);
	}
	
	private void OnArenaClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Arena);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Arena);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		ArenaIconLoadedCb(null);
	}
	
	private void ArenaIconLoadedCb(IconSpriteManager iconManager)
	{
		// Set before the state change so the arena screen can see it on entry.
		PvpSelUi.isEnterFromMain = true;
		State.msInst.SetGameState(enumGameState.GS_Arena);
	}
	
	private void OnDobkClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Dobk);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Dobk);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_Dobk);
		
	}
	
	/// <summary>
	/// Resets DobkUi.dobkShowId and DobkUi.isClear, then enters GS_Dobk.
	/// </summary>
	void DobkIconLoadedCb(IconSpriteManager iconManager)
	{
		DobkUi.dobkShowId = 0;
		DobkUi.isClear = true;
		State.msInst.SetGameState(enumGameState.GS_Dobk);
	}
	
	/// <summary>
	/// A locked friend system shows the fixed alert 100087 instead of the open-level message.
	/// </summary>
	private void OnFriendClick()
	{
		if (!RoleManager.msInst.IsGameSystemOpened(EGameSystem.Friend))
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100087);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		FriendIconLoadedCb(null);
	}
	
	private void FriendIconLoadedCb(IconSpriteManager manager)
	{
		State.msInst.SetGameState(enumGameState.GS_Friend);
	}
	
	private void OnMailClick()
	{
		State.msInst.SetGameState(enumGameState.GS_Mail);
	}
	
	private void OnThiefClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Thief);
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Thief);

			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}

		// Thief reset, change to tranc show.
		ThiefUi.isReset = true;
		State.msInst.SetGameState(enumGameState.GS_Thief);
	}

	/// <summary>
	/// Two gates: the system must be open, and CreditsManager.CreditsLsn() must return true. If the
	/// second fails, an OK alert 100086 is shown and the state is left unchanged.
	/// </summary>
	private void OnCreditsClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Credits);
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Credits);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		if (!CreditsManager.msInst.CreditsLsn())
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100086);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_Credits);
	}
	private void OnActivityClick()
	{
		ActivityIconLoadedCb(null);
	}
	
	private void ActivityIconLoadedCb(IconSpriteManager manager)
	{
		ActivityUi.selIndex = 0;
		State.msInst.SetGameState(enumGameState.GS_Activity);
	}
	
	/// <summary>
	/// Refreshes the panel data before showing it, so it never appears with stale values.
	/// </summary>
	private void OnPersonalDetailDown()
	{
		personalDetailUi.UpdateData();
		personalDetailUi.Show();
	}
	
	private void OnLogoutClick()
	{
		UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL, 100079, LogoutCallback);
	}
	
	/// <summary>
	/// Acts only on OK. Order: hide the panel, log out, set the reset-login flag, dispatch
	/// GE_LOGOUT, then switch to GS_Login, so listeners receive the logout event before the state
	/// changes.
	/// </summary>
	private void LogoutCallback(AlertReturnType retn)
	{
		if (retn == AlertReturnType.OK)
		{
			personalDetailUi.gameObject.SetActive(false);
			
			// Handler logout
			LoginManager.msInst.Logout();
			
			// To login state
			LoginManager.msInst.isResetLogin = true;
			
			Events.msInst.DispatchEvent(enumGameEvent.GE_LOGOUT, null);
			
			State.msInst.SetGameState(enumGameState.GS_Login);
		}
	}
	
	private void OnChatClick()
	{
		State.msInst.SetGameState(enumGameState.GS_CHAT);
	}
	
	private void OnFragmentClick()
	{
		State.msInst.SetGameState(enumGameState.GS_Fragment);
	}
	
	private void OnDailyClick()
	{
	}
	
	/// <summary>
	/// Always shows alert 100087 and the delayed sound; no state change happens.
	/// </summary>
	private void OnSociatyClick()
	{
		UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100087);
		Invoke("PlaySoundEff", fBtnClickSoundTime);
	}
	
	/// <summary>
	/// Gated by EGameSystem.Augury, the same system that sets btnCapsule's lock state.
	/// </summary>
	private void OnStarClick()
	{
		bool bLv = RoleManager.msInst.IsGameSystemOpened(EGameSystem.Augury);
		
		if (!bLv)
		{
			string sMessage = Utility.getDescFromDef(200055) + ":" + RoleManager.msInst.GameSystemOpenLevel(EGameSystem.Augury);
			
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, sMessage);
			Invoke("PlaySoundEff", fBtnClickSoundTime);
			return;
		}
		
		State.msInst.SetGameState(enumGameState.GS_Augury);
	}

	private void OnBagGetEvent(object param)
	{
		profileUi.UpdateProfile();
	}
	
	private void OnItemChangeEvent(object param)
	{
		profileUi.UpdateProfile();
		UpdateNewMsgRemind();
	}
	
	/// <summary>
	/// A level-up can unlock systems, so the lock states and reminders are rebuilt here. If both
	/// scroll requests are set, isOpenThief is applied last and the content ends at Value 0.
	/// ScheduleTick is run at once instead of waiting up to a second.
	/// </summary>
	private void OnRoleLevelupEvent(object param)
	{
		RoleInfo info = RoleManager.msInst.RoleInfo;
		UiTransmit.msInst.GetAlertUi().ShowLevelUp(info);
		profileUi.UpdateProfile();
		CheckOpenSystem();
		OnGiftStateEvent(null);
		if(isOpenMaterial)
		{
			isOpenMaterial = false;
			sclContent.Value = 1.0f;
		}
		if(isOpenThief)
		{
			isOpenThief =false;
			sclContent.Value = 0.0f;
		}
		ScheduleTick();

		//检测界面内容
		ShowNewFunTips();
	}
	
	private void OnTeamEvent(object param)
	{
		profileUi.UpdateProfile();
	}
	
	/// <summary>
	/// The detail panel is refreshed only while it is visible; otherwise it picks up data through
	/// UpdateData when next opened.
	/// </summary>
	private void OnRoleVitalityEvent(object param)
	{
		profileUi.UpdateProfile();
		
		if (personalDetailUi.gameObject.activeSelf)
		{
			personalDetailUi.UpdateData();
		}
	}
	
	private void OnRoleStaminaEvent(object param)
	{
		profileUi.UpdateProfile();
		
		if (personalDetailUi.gameObject.activeSelf)
		{
			personalDetailUi.UpdateData();
		}
	}
	
	private void OnRoleRecoverTimeEvent(object param)
	{
		if (personalDetailUi.gameObject.activeSelf)
		{
			personalDetailUi.UpdateData();
		}
	}
	
	/// <summary>
	/// Sends GE_Loading with false, then rebuilds the reminders and lock states. UpdateNewMsgRemind
	/// runs twice here, once through OnActivityStateEvent and once directly.
	/// </summary>
	private void OnRoleInfoEvent(object param)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		OnActivityStateEvent(null);
		CheckOpenSystem();
		UpdateNewMsgRemind();
	}
	
	private void OnMailStateEvent(object param)
	{
		UpdateNewMsgRemind();
	}
	
	private void OnFriendStateEvent(object param)
	{
		UpdateNewMsgRemind();
	}
	
	private void OnActivityStateEvent(object param)
	{
		UpdateNewMsgRemind();
	}
	
	private void OnGiftStateEvent(object param)
	{
		UpdateNewMsgRemind();
	}
	
	private void OnRoleSetNameEvent(object param)
	{
		profileUi.UpdateProfile();
		
		if (personalDetailUi.gameObject.activeSelf)
		{
			personalDetailUi.UpdateData();
		}
	}
}
