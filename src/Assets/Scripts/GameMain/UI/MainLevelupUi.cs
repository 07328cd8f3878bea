/*
 * Level-up popup. Show activates it unless the game is in PVE/PVP without a callback or in quick
 * finish. ShowData then fills the labels, decides whether a newly opened system is announced in
 * mGameSystem, and sizes the background. OnConfirmClick either passes mGameSystem to
 * levelUpClickRes or changes game state and tutorial, then hides. OnDisable does the bookkeeping
 * that runs on every close: it alerts for a first hard chapter, updates the chapter level and
 * copies level into lastLevel, so the next popup compares from there.
 */
using UnityEngine;

public partial class MainLevelupUi : MonoBehaviour {
	public tk2dUILabel				   lblLevel1;
	public tk2dUILabel				   lblLevel2;
	public MainLevelupContentUi		   levelupContent;
	
	public tk2dUIItem	newFunBtn;
	public tk2dUIItem	confirmBtn;
	
	public tk2dSlicedSprite backSpriteObj;
	
	public Animation levelupAniObj;
	public GameObject contentObj;
	public GameObject maskObj;

	public GameObject effObj;

	/// <summary>
	/// None means nothing new. Arena is set both for a newly opened system and for the market
	/// opening. Alcatraz is set for the first hard chapter. Non-None values other than Alcatraz
	/// send confirm to the main state.
	/// </summary>
	private EGameSystem mGameSystem;
	public delegate void LevelUpClick(EGameSystem gameSystem);
	public LevelUpClick levelUpClickRes;
	/// <summary>
	/// Set at the top of Show before its early returns, so it can be true while the popup stayed
	/// closed; only Hide clears it.
	/// </summary>
	public static bool isShowing = false;
	
	// Use this for initialization
	void Start () {
		newFunBtn.OnClick += OnConfirmClick;
		confirmBtn.OnClick += OnConfirmClick;
		confirmBtn.gameObject.SetActive(false);
	}
	
	public void SetUIData(RoleInfo role){
		lblLevel2.text = role.level.ToString();
		ShowData(role.lastLevel, role.level);
	}
	
	void OnEnable()
	{
		Audio.msInst.PlayAudioEffect("sound_zddjts");
		// Default auto-close after 2.5 s. ShowData cancels it when something new is announced and
		// schedules an auto-confirm instead.
		Invoke ("Hide",2.5f);
		effObj.SetActive(true);
		Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinishRes, this);
	}
	
	void LoadFinishRes(object param){
		Hide();
	}
	
	public void FinishAni(){
		contentObj.SetActive(true);
		if (this.gameObject.activeSelf) {
			UpdateTutorial();
		}
	}
	
	void ShowData(int level1, int level2) {
		maskObj.SetActive(false);
		lblLevel1.text = RoleManager.msInst.RoleInfo.lastLevel.ToString();
		bool isShowNew = false;
		int newCount = 0;

		mGameSystem = EGameSystem.None;
		foreach (RoleSystemConfig config in ConfigMgr.Instance.RoleSystem.configs.Values) {
			// A system counts as new when its level lies in (lastLevel, level] and it has tomain
			// 1. For example, lastLevel 9 and level 11 catches levels 10 and 11 but not 9.
			if (config.level > RoleManager.msInst.RoleInfo.lastLevel && config.level <= RoleManager.msInst.RoleInfo.level && config.tomain == 1) {
				isShowNew = true;
				mGameSystem = EGameSystem.Arena;
			}
		}
		//如果竞技场没有新开，说明商城没有开启，那么判断是否上了商城的开启档次
		if (!isShowNew) {
			// Market config key 1 is checked only when no system matched. It also needs the role's
			// vip to be below the config's vip.
			MarketMarketConfig config = ConfigMgr.Instance.MarketMarket.configs[1];
			if (config.vip > RoleManager.msInst.RoleInfo.vip && config.level > RoleManager.msInst.RoleInfo.lastLevel && config.level <= RoleManager.msInst.RoleInfo.level) {
				isShowNew = true;
				mGameSystem = EGameSystem.Arena;
				MainUi.isOpenMaterial = true;
			}
		}
		MainUi.isShowNewEff = isShowNew;

		newCount = ChapterManager.msInst.getHardWillOpenCount(RoleManager.msInst.RoleInfo.level);
		// Announced only when exactly one hard chapter opens at the new level and none did at the
		// old level. This overrides any Arena choice above.
		if(newCount == 1 && ChapterManager.msInst.getHardWillOpenCount(RoleManager.msInst.RoleInfo.lastLevel)==0)
		{
			isShowNew = true;
			mGameSystem = EGameSystem.Alcatraz;
		}
		if (!isShowNew) {
			backSpriteObj.dimensions = new Vector2(386, 136);
		} else {
			maskObj.SetActive(true);
			if (this.gameObject.activeSelf) {
				Debug.LogWarning(">>>>>>>>>>>>>>>1");
				// The auto-confirm is scheduled only while the popup is active: 1 s without a
				// callback, 2 s with one.
				if (levelUpClickRes == null) {
					CancelInvoke("Hide");
					Invoke("OnConfirmClick", 1f);
				}
				else {
					CancelInvoke("Hide");
					Invoke("OnConfirmClick", 2f);
				}
			}
			// A larger background leaves room for the new-system content. The plain level-up uses
			// 386×136.
			backSpriteObj.dimensions = new Vector2(578, 314);
		}
		// Content stays hidden until FinishAni reactivates it.
		contentObj.SetActive(false);
	}
	
	void OnDisable()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>3");
		// Pending timers are cancelled so they cannot fire after the popup is reused.
		CancelInvoke("Hide");
		CancelInvoke("OnConfirmClick");
		// The callback lives for one showing only, so callers must set it again before each Show.
		levelUpClickRes = null;

		int newCount = ChapterManager.msInst.getHardWillOpenCount(RoleManager.msInst.RoleInfo.level);
		// Same test as in ShowData, so the hard-chapter message appears when the popup closes.
		if(newCount == 1 && ChapterManager.msInst.getHardWillOpenCount(RoleManager.msInst.RoleInfo.lastLevel)==0)
		{
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.getDescFromDef(200250));
		}

		ChapterManager.msInst.setNowLevel(RoleManager.msInst.RoleInfo.lastLevel, RoleManager.msInst.RoleInfo.level);

		// Must come after setNowLevel and the hard-chapter test, because both read the old
		// lastLevel.
		RoleManager.msInst.RoleInfo.lastLevel = RoleManager.msInst.RoleInfo.level;
		this.Exit();
		this.ClearTutorialData();
		effObj.SetActive(false);
		Events.msInst.RemoveEventListener(this);
	}
	
	void OnConfirmClick()
	{	if (levelUpClickRes != null) {
			levelUpClickRes(mGameSystem);
		}
		else {
			TutorialManager.msInst.CheckTriggeredTutorial();
			TutorialGuide guide = TutorialManager.msInst.TriggeredLibrary.QueryByUi("mainexpand");
			Debug.LogWarning(">>>>>>>>>>>>>>>2,"+mGameSystem);
			//判断点击确定的状态
			if (mGameSystem != EGameSystem.None && mGameSystem != EGameSystem.Alcatraz) {
				ChapterManager.msInst.CurGuideInstanceId = 0;
				UiTransmit.msInst.HideCleanUp();
				State.msInst.SetGameState(enumGameState.GS_Main);
			} else if (guide != null && guide.Id == ConfigMgr.Instance.TutorialStep.configs[TutorialManager.msInst.getStep("HardChapter_Instance")].guideid
				&& !ChapterManager.msInst.isInQuickFinish) {
				//开启攻略副本时
				if (State.msInst.GetGameState() == enumGameState.GS_ISel) {
					// In the hard-chapter guide case while in GS_ISel, a Hero state underneath is
					// popped before the tutorial starts; from any other state the game returns to
					// main instead.
					if (State.msInst.GetLastStateList() == enumGameState.GS_Hero) {
						ChapterManager.msInst.CurGuideInstanceId = 0;
						State.msInst.PopLastStateList();
					}
					TutorialManager.msInst.StartFirstTutorialGuide(true);
				} else {
					ChapterManager.msInst.CurGuideInstanceId = 0;
					State.msInst.SetGameState(enumGameState.GS_Main);
				}
			}
		}
		// Runs on every path; deactivating the popup fires OnDisable and its bookkeeping.
		Hide();
	}
	
	public void Show()
	{	isShowing = true;
		//当前界面需要弹出，休闲副本、抱月台、矿坑return
		if ((State.msInst.GetGameState() == enumGameState.GS_PVE || State.msInst.GetGameState() == enumGameState.GS_PVP)
			 && levelUpClickRes == null) {
			return;
		}
		if (ChapterManager.msInst.isInQuickFinish) {
			return;
		}
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
			// SetActive(true) has already run OnEnable and scheduled Hide, so ShowData is able to
			// cancel it. The activeSelf guard keeps ShowData from running twice.
			ShowData(RoleManager.msInst.RoleInfo.lastLevel, RoleManager.msInst.RoleInfo.level);
		}
	}
	
	public void Hide()
	{	isShowing = false;
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
	}
}

public static partial class MainLevelupUiTutorialEx
{
	public static void ClearTutorialData(this MainLevelupUi ui)
	{
	}
	
	public static void Enter(this MainLevelupUi ui)
	{	
		TutorialManager.msInst.SetMeetCondition(TutorialCondition.LevelAndLastLevelUi, "levelup", true);
		TutorialManager.msInst.CheckTriggeredTutorial();
		if(TutorialManager.msInst.HaveTutorialGuild("levelup"))
		{
			TutorialManager.msInst.StartFirstTutorialGuide(true);
			ui.UpdateTutorialData();
		}
	}
	
	public static void Exit(this MainLevelupUi ui)
	{
		// Called from OnDisable: clears the level-up tutorial condition and refreshes the tutorial
		// data.
		TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.LevelAndLastLevelUi, "levelup", false);
		ui.UpdateTutorialData();
	}
}
