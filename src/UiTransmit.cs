/*
 * Keeps one persistent UI controller that shows, hides and destroys the game's panels as the game
 * state changes, and runs scene transitions between login, main and battle. Start registers one
 * callback per game state with State.msInst and several event handlers with Events.msInst. On
 * Enter, most callbacks load the panel's prefab through ResPool once, cache its Transform in a
 * field, then activate it. On Exit they hide it, and either keep it or destroy it depending on the
 * state that follows. Scene changes go through LoadLevel. Battle loads wrap it in timed fake
 * progress driven by fPro and GVal, and every load ends in GE_Load_finish, which OnLoadFinish
 * handles to re-enter the main state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class UiTransmit : MonoBehaviour
{
    private Transform mSystem = null;
    private Transform mMall = null;
    private Transform mISel = null;
    private Transform mMain = null;
    private Transform mPvp = null;
    private Transform mPve = null;
    private Transform mSelect = null;
    private Transform mFilter = null;
    private Transform mEquip = null;
    private Transform mTreasure = null;
    private Transform mArena = null;
    private Transform mDobk = null;
    private Transform mCardDetail = null;
    private Transform mFriend = null;
    private Transform mMail = null;
    private Transform mCredits = null;
    private Transform mChat = null;
    private Transform mActivity = null;
    private Transform mThief = null;
    private Transform mTutorial = null;
    private Transform mFragment = null;
    private Transform mTeam = null;
    private Transform mBag = null;
    private Transform mAlert = null;
    private Transform mConversation = null;
    private Transform mPreview = null;
    private Transform mLoading = null;
    private Transform mHero = null;
    private Transform mHeroTeam = null;
    private Transform mAugury = null;
    private Transform mMountedRune = null;
    private Transform mJump = null;
    private Transform mHeroTrial = null;
    private Transform mOre = null;
    private Transform mIslet = null;
    private Transform mDwarf = null;
    private Transform mSummonHero = null;
    private Transform mCleanup = null;
    private Transform mItemTips = null;
    private Transform mTutorialBattleCondition = null;
    private Transform mTutorialBattlePic = null;
    private Transform mTutorialBattleSkill = null;
    
    private GameStateCallBack mLoginState = null;
    private GameStateCallBack mMainState = null;
    private GameStateCallBack mIselState = null;
    private GameStateCallBack mPveState = null;
    private GameStateCallBack mPvpState = null;
    private GameStateCallBack mSytemState = null;
    private GameStateCallBack mBagState = null;
    private GameStateCallBack mMallState = null;
    private GameStateCallBack mTeamState = null;
    private GameStateCallBack mSelectState = null;
    private GameStateCallBack mFilterState = null;
    private GameStateCallBack mTreasureState = null;
    private GameStateCallBack mArenaState = null;
    private GameStateCallBack mDobkState = null;
    private GameStateCallBack mCardDetailState = null;
    private GameStateCallBack mFriendState = null;
    private GameStateCallBack mMailState = null;
    private GameStateCallBack mCreditsState = null;
    private GameStateCallBack mChatState = null;
    private GameStateCallBack mActivityState = null;
    private GameStateCallBack mThiefState = null;
    private GameStateCallBack mTutorialState = null;
    private GameStateCallBack mFragmentState = null;
    private GameStateCallBack mPurchaseState = null;
    private GameStateCallBack mHeroState = null;
    private GameStateCallBack mAuguryState = null;
    private GameStateCallBack mHeroTrialState = null;
    private GameStateCallBack mOreState = null;
    private GameStateCallBack mAlcatrazState = null;
    private GameStateCallBack mDwarfState = null;

    private Transform mStrengthen = null;
    private Transform mPvpShowResult = null;
    public Camera uiCamera = null;
    public GameObject maskObj = null;
    private GameObject mResultObj = null;
    public bool isSetMain = false;
    private bool mIsPvp = false;
    private bool isShowProgress = false;
    private float fPro = 0.0f;

    /// <summary>
    /// Phase and state saved by OnHeroState so that the delayed ShowHeroUi call, which takes no
    /// arguments, can replay them.
    /// </summary>
    private enumGameStatePhase gamestatephasetmp;
    private enumGameState gamestatetmp;

    // 需要显示的主界面
    public enumGameState[] MainMenuStates = null;

    /// <summary>
    /// Layout kind per game state, indexed by the state's int value; 29 entries, so ShowNowState
    /// needs a state value from 0 to 28. Indices 3, 11, 12, 13, 15, 16, 19, 21 and 24 to 28 hold 1
    /// (BOTTOM); indices 6, 7, 14, 18, 22 and 23 hold 2.
    /// </summary>
    private int[] posGameState = new int[] {
        0,0,0,1,0,0,
        2,2,0,0,0,1,
        1,1,2,1,1,0,
        2,1,0,1,2,2,
        1,1,1,1,1
    };		// 0 - 某个地方显示,  1 - BOTTOM, 2 - CENTERBOTTOM
    /// <summary>
    /// Single live instance, set by the first Awake; later copies destroy themselves.
    /// </summary>
    public static UiTransmit msInst = null;
    /// <summary>
    /// Per tutorial UI type, whether it is currently masked; written by the GE_UI_Mask and
    /// GE_UI_DisMask events and read through GetMask.
    /// </summary>
    private Dictionary<ETutorialUIType, bool> maskDict = new Dictionary<ETutorialUIType, bool>();

    // 当前显示
    private ESceneState mSceneState = ESceneState.Initial;
    /// <summary>
    /// State requested through GE_Tran_Main; OnLoadFinish applies it after the main scene finishes
    /// loading, then resets it to GS_NONE.
    /// </summary>
    private enumGameState mShowState = enumGameState.GS_NONE;

    /// <summary>
    /// True until the first GE_Load_finish; that first load skips the two loading-off events in
    /// OnLoadFinish.
    /// </summary>
    private bool isFirstLoadLogin = true;
    /// <summary>
    /// Target fraction for the fake progress bar before a battle scene loads; Trans2Battle picks a
    /// new random value for each battle.
    /// </summary>
    private float GVal = 0.7f;

    #region add UI show action
    /// <summary>
    /// Container that state panels are parented under on Enter; OnLevelWasLoaded keeps it active
    /// only in scene activeLevel.
    /// </summary>
    [SerializeField]
    private UnityEngine.Transform parentObject = null;
    [SerializeField]
    private int activeLevel = 2;
    #endregion

    private void Awake()
    {
        // The four states treated as main-menu panels; Bag, Mall, Activity and Hero entry compare
        // the top of the state history against these.
        MainMenuStates = new enumGameState[4];
        MainMenuStates[0] = enumGameState.GS_Hero;
        MainMenuStates[1] = enumGameState.GS_BAG;
        MainMenuStates[2] = enumGameState.GS_Activity;
        MainMenuStates[3] = enumGameState.GS_MALL;
        // The first instance registers itself and survives scene loads; a duplicate created by
        // reloading a scene destroys its own GameObject, so only one set of listeners exists.
        if (null == msInst)
        {
            msInst = this;
            Init();
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Init()
    {
    }

   

    public void ShowNowState(enumGameState state)
    {
        // The state's int value indexes posGameState directly. Only BOTTOM panels (kind 1)
        // displace others: for example, state 3 hides indices 11, 12, 13, 15, 16, 19, 21 and 24 to
        // 28 through State.HideUi, and skips itself.
        int showType = posGameState[(int)state];
        if (showType == 1)
        {
            for (int i = 0; i < posGameState.Length; i++)
            {
                if (posGameState[i] == 1 && i != (int)state)
                {
                    State.msInst.HideUi(i);
                }
            }
        }
    }

    /// <summary>
    /// Runs on GE_StChg, applying the bottom-panel rule to whatever state State.msInst reports at
    /// that moment.
    /// </summary>
    void StChgRes(object param)
    {
        ShowNowState(State.msInst.GetGameState());
    }

    private void Start()
    {
        // Each delegate is kept in a field, so the same instance that was registered stays
        // reachable after Start.
        mLoginState = new GameStateCallBack(OnLoginState);
        State.msInst.AddStateListener(enumGameState.GS_Login, mLoginState);

        mMainState = new GameStateCallBack(OnMainState);
        State.msInst.AddStateListener(enumGameState.GS_Main, mMainState);

        mIselState = new GameStateCallBack(OnIselState);
        State.msInst.AddStateListener(enumGameState.GS_ISel, mIselState);

        mPveState = new GameStateCallBack(OnPveState);
        State.msInst.AddStateListener(enumGameState.GS_PVE, mPveState);

        mPvpState = new GameStateCallBack(OnPvpState);
        State.msInst.AddStateListener(enumGameState.GS_PVP, mPvpState);

        mSytemState = new GameStateCallBack(OnSystemState);
        State.msInst.AddStateListener(enumGameState.GS_SYSTEM, mSytemState);

        mBagState = new GameStateCallBack(OnBagState);
        State.msInst.AddStateListener(enumGameState.GS_BAG, mBagState);

        mMallState = new GameStateCallBack(OnMallState);
        State.msInst.AddStateListener(enumGameState.GS_MALL, mMallState);

        mTeamState = new GameStateCallBack(OnTeamState);
        State.msInst.AddStateListener(enumGameState.GS_TEAM, mTeamState);

        mSelectState = new GameStateCallBack(OnSelectState);
        State.msInst.AddStateListener(enumGameState.GS_SELECT, mSelectState);

        mFilterState = new GameStateCallBack(OnFilterState);
        State.msInst.AddStateListener(enumGameState.GS_Filter, mFilterState);

        mTreasureState = new GameStateCallBack(OnTreasureState);
        State.msInst.AddStateListener(enumGameState.GS_Treasure, mTreasureState);

        mArenaState = new GameStateCallBack(OnArenaState);
        State.msInst.AddStateListener(enumGameState.GS_Arena, mArenaState);

        mDobkState = new GameStateCallBack(OnDobkState);
        State.msInst.AddStateListener(enumGameState.GS_Dobk, mDobkState);

        mFriendState = new GameStateCallBack(OnFriendState);
        State.msInst.AddStateListener(enumGameState.GS_Friend, mFriendState);

        mMailState = new GameStateCallBack(OnMailState);
        State.msInst.AddStateListener(enumGameState.GS_Mail, mMailState);

        mCreditsState = new GameStateCallBack(OnCreditsState);
        State.msInst.AddStateListener(enumGameState.GS_Credits, mCreditsState);

        mChatState = new GameStateCallBack(OnChatState);
        State.msInst.AddStateListener(enumGameState.GS_CHAT, mChatState);

        mActivityState = new GameStateCallBack(OnActivityState);
        State.msInst.AddStateListener(enumGameState.GS_Activity, mActivityState);

        mThiefState = new GameStateCallBack(OnThiefState);
        State.msInst.AddStateListener(enumGameState.GS_Thief, mThiefState);

        mTutorialState = new GameStateCallBack(OnTutorialState);
        State.msInst.AddStateListener(enumGameState.GS_Tutorial, mTutorialState);

        mFragmentState = new GameStateCallBack(OnFragmentState);
        State.msInst.AddStateListener(enumGameState.GS_Fragment, mFragmentState);

        mPurchaseState = new GameStateCallBack(OnPurchaseState);
        State.msInst.AddStateListener(enumGameState.GS_Purchase, mPurchaseState);

        mHeroState = new GameStateCallBack(OnHeroState);
        State.msInst.AddStateListener(enumGameState.GS_Hero, mHeroState);

        mHeroTrialState = new GameStateCallBack(OnHeroTrial);
        State.msInst.AddStateListener(enumGameState.GS_HeroTrial, mHeroTrialState);

        mOreState = new GameStateCallBack(OnOre);
        State.msInst.AddStateListener(enumGameState.GS_Ore, mOreState);

        mAuguryState = new GameStateCallBack(OnAuguryState);
        State.msInst.AddStateListener(enumGameState.GS_Augury, mAuguryState);

        mAlcatrazState = new GameStateCallBack(OnAlcatrazState);
        State.msInst.AddStateListener(enumGameState.GS_Islet, mAlcatrazState);

        mDwarfState = new GameStateCallBack(OnDwarfState);
        State.msInst.AddStateListener(enumGameState.GS_Dwarf, mDwarfState);

        // Scene transition events: GE_Tran_Main and GE_Tran_Battle start loads, and GE_Load_finish
        // ends them in OnLoadFinish.
        Events.msInst.AddEventListener(enumGameEvent.GE_Tran_Main, new GameEventCallBack(OnTranMain));
        Events.msInst.AddEventListener(enumGameEvent.GE_Tran_Battle, new GameEventCallBack(OnTranBattle));
        Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, new GameEventCallBack(OnLoadFinish));

        Events.msInst.AddEventListener(enumGameEvent.GE_Show_Equip, new GameEventCallBack(ShowEquipRes));

        Events.msInst.AddEventListener(enumGameEvent.GE_Show_BattleResult, new GameEventCallBack(ShowBattleResult));

        Events.msInst.AddEventListener(enumGameEvent.GE_Show_TutorialSkip, new GameEventCallBack(ShowTutorialSkipRes));
        Events.msInst.AddEventListener(enumGameEvent.GE_Show_CurTutorial, new GameEventCallBack(ShowCurTutorialRes));

        Events.msInst.AddEventListener(enumGameEvent.GE_UI_Mask, new GameEventCallBack(MaskRes), this);
        Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, new GameEventCallBack(DisMaskRes), this);

        Events.msInst.AddEventListener(enumGameEvent.GE_EnterBattleTutorial, new GameEventCallBack(EnterBattleTutorialRes), this);

        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, new GameEventCallBack(StChgRes), this);

        // Tutorial, Alert and Loading are children of this persistent object, found once here.
        // GetTutorialTran and GetAlertUi depend on these lookups having succeeded.
        mTutorial = Utility.FindNode(transform, "Tutorial");
        mAlert = Utility.FindNode(transform, "Alert");
        mLoading = Utility.FindNode(transform, "Loading");
    }

    public void Clear()
    {
        // Only hides the panels; the cached objects remain for reuse by later calls.
        if (mStrengthen != null) { mStrengthen.gameObject.SetActive(false); }
        if (mResultObj != null) { mResultObj.SetActive(false); }
    }

    private void MaskRes(object obj)
    {
        // The event payload must be a boxed int holding the enum value; any other payload type
        // makes the unboxing cast throw.
        ETutorialUIType type = (ETutorialUIType)((int)obj);
        if (!maskDict.ContainsKey(type))
        {
            maskDict.Add(type, true);
        }
        maskDict[type] = true;
    }

    private void DisMaskRes(object obj)
    {
        ETutorialUIType type = (ETutorialUIType)((int)obj);
        if (!maskDict.ContainsKey(type))
        {
            maskDict.Add(type, false);
        }
        maskDict[type] = false;
    }

    /// <summary>
    /// Types never masked or unmasked report false.
    /// </summary>
    public bool GetMask(ETutorialUIType type)
    {
        if (maskDict.ContainsKey(type))
        {
            return maskDict[type];
        }
        return false;
    }



    public Transform GetTutorialTran()
    {
        return mTutorial;
    }

    public Transform GetMainTran()
    {
        return mMain;
    }

    public AlertUi GetAlertUi()
    {
        // Needs the Alert child found in Start; if it was missing, mAlert is null and this call
        // throws.
        return mAlert.GetComponent<AlertUi>();
    }

    /// <summary>
    /// Lazy getter pattern also used below: the prefab is loaded on the first call only and the
    /// cached Transform is returned afterwards.
    /// </summary>
    public Transform GetStrengthenTran()
    {
        if (mStrengthen == null)
        {
            GameObject temp = ResPool.msInst.LoadUIByDefault("UI/Prefab/Strengthen");
            mStrengthen = temp.transform;
        }
        return mStrengthen;
    }

    public Transform GetPvpShowResultTran()
    {
        if (null == mPvpShowResult)
        {
            GameObject temp = ResPool.msInst.LoadUIByDefault("UI/Prefab/PvpShowResultUI");
            mPvpShowResult = temp.transform;
        }

        return mPvpShowResult;
    }

    public Transform GetFilterTran()
    {
        if (mFilter == null)
        {
            GameObject temp = ResPool.msInst.LoadUIByDefault("UI/Prefab/Filter");
            mFilter = temp.transform;
        }
        return mFilter;
    }

    public Transform GetCardDetailTran()
    {
        if (mCardDetail == null)
        {
            GameObject temp = ResPool.msInst.LoadUIByDefault("UI/Prefab/CardDetail");
            mCardDetail = temp.transform;
        }
        return mCardDetail;
    }

    public Transform GetSelectTran()
    {
        if (mSelect == null)
        {
            GameObject temp = ResPool.msInst.LoadUIByDefault("UI/Prefab/Select");
            mSelect = temp.transform;
        }
        return mSelect;
    }

    public Transform GetPreviewTran()
    {
        if (mPreview == null)
        {
            GameObject temp = ResPool.msInst.LoadUIByDefault("UI/Prefab/Preview");
            mPreview = temp.transform;
        }
        return mPreview;
    }

    /// <summary>
    /// Event payload must be a boxed bool; true loads and shows the Equip panel, false only hides
    /// it.
    /// </summary>
    private void ShowEquipRes(object obj)
    {
        bool isShow = (bool)obj;
        ShowEquip(isShow);
    }

    private void ShowPvpResultRes(object obj)
    {
        bool isShow = (bool)obj;
        ShowPvpResult(isShow);
    }

    private void ShowPvpCreditsResultRes(object obj)
    {
        bool isShow = (bool)obj;
        ShowPvpCreditsResult(isShow);
    }

    /// <summary>
    /// Test battles get no result screen. The BattleResultUi object is shared with ShowPvpResult,
    /// ShowPvpCreditsResult and Clear, so all of them show or hide the same instance.
    /// </summary>
    private void ShowBattleResult(object param)
    {
        if (PveManager.msInst.isTest == true)
        {
            return;
        }
        // The 'as' cast gives null for a payload that is not BattleResultData, and that null is
        // passed to BattleResultUi.Init.
        BattleResultData _data = param as BattleResultData;
        if (null == this.mResultObj)
        {
            this.mResultObj = ResPool.msInst.LoadUIByDefault("UI/Prefab/BattleResultUi");
        }

        this.mResultObj.SetActive(true);
        this.mResultObj.GetComponent<BattleResultUi>().Init(_data);
        _data = null;
    }

    /// <summary>
    /// 战斗结算 （战斗胜利后的数据设置）
    /// </summary>
    /// <param name="param"></param>
    private void OnShowPveInfoBalance(object param)
    {
        ShowBattleResult(param);
    }

    private void ShowTutorialSkipRes(object obj)
    {
        bool isShow = (bool)obj;
        // Payload is a boxed bool that toggles only the skip button on the Tutorial child.
        TutorialUi ui = GetTutorialTran().GetComponent<TutorialUi>();
        ui.btnSkip.gameObject.SetActive(isShow);
    }

    private void ShowCurTutorialRes(object obj)
    {
        bool isShow = (bool)obj;
        // Showing first fills the panel with the tutorial step that TutorialManager currently
        // holds, then activates it.
        if (isShow)
        {
            TutorialUi ui = GetTutorialTran().GetComponent<TutorialUi>();
            ui.ShowItem(TutorialManager.msInst.NowTutorialStep);
            ui.gameObject.SetActive(true);
        }
        else
        {
            TutorialUi ui = GetTutorialTran().GetComponent<TutorialUi>();
            ui.gameObject.SetActive(false);
        }

    }

    private void OnTranMain(object obj)
    {
        // The payload is the state to open after arriving in the main scene. If the scene is
        // already Main, no load starts and the value stays stored until a later load finish
        // consumes it.
        this.mShowState = (enumGameState)((int)obj);
        if (mSceneState != ESceneState.Main)
        {
            Trans2Main();
        }
    }
    
    private void OnTranBattle(object obj)
    {
        // A battle request while the battle scene is already loaded skips the scene load and runs
        // the load-finish handling directly.
        bool isPvp = (bool)obj;
        if (mSceneState != ESceneState.Battle)
        {
            Trans2Battle(isPvp);
        }
        else
        {
            OnLoadFinish(null);
        }
    }

    private void OnLoadFinish(object obj)
    {
        // Both loading overlays are switched off for every load except the first one, so the very
        // first scene change does not touch the loading state.
        if (!isFirstLoadLogin)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_SceneLoading, false);
            // 第一次切换场景的时候不需要修改loading状态
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        }

        isFirstLoadLogin = false;

        // Battle and login loads only clear the icon loading flag below; the main-scene handling
        // applies only when arriving at Main.
        if (mSceneState == ESceneState.Main)
        {
            // A triggered tutorial guide registered for the "main" UI starts as soon as the main
            // scene is ready.
            TutorialGuide tutorialGuide = TutorialManager.msInst.TriggeredLibrary.QueryByUi("main");
            if (tutorialGuide != null && tutorialGuide.Ui == "main")
            {
                TutorialManager.msInst.StartTutorialGuide(tutorialGuide, false);
            }
            

            // The first arrival after login goes through the state machine with GS_Main, which
            // fires OnMainState via the listener. Later arrivals call OnMainState directly, so
            // Enter logic still runs even when the state itself may be unchanged.
            if (!isSetMain)
            {
                isSetMain = true;
                State.msInst.SetGameState(enumGameState.GS_Main);
            }
            else
            {
                OnMainState(enumGameStatePhase.Enter, enumGameState.GS_Main);
            }

            // A pending request from GE_Tran_Main is applied after GS_Main, so the requested panel
            // opens on top of the main state.
            if (mShowState != enumGameState.GS_NONE)
            {
                State.msInst.SetGameState(mShowState);
                mShowState = enumGameState.GS_NONE;
            }

		}
        IconSpriteManager.msInst.isSceneLoading = false;
    }

    // 登录
    public void OnLoginState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // Entering the login state always reloads the login scene through Trans2Login.
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            Trans2Login();
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {

        }
    }
    private void ShowAfterOnMain()
    {
        // Clears the first-online marker on the role data, 0.1 s after the main state is entered.
        if (RoleManager.msInst.RoleInfo.first_online == 1)
        {
            RoleManager.msInst.RoleInfo.first_online = 0;
        }
    }

    // 主界面
    public void OnMainState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            base.Invoke("ShowAfterOnMain", 0.1f);
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {

        }
    }


    /// <summary>
    /// Throws if the chapter UI has not been loaded or was destroyed on leaving the map state.
    /// </summary>
    public GameObject chapterObj { get { return mISel.gameObject; } }

    // 冒险岛 - 地图界面
    public void OnIselState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            // The loading indicator is raised only when the chapter UI must be loaded or re-shown;
            // Hero and Activity panels are hidden because they share the screen.
            if (null == mISel || !mISel.gameObject.activeSelf)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
                ShowChapterUi();
            }

            if (null != mHero)
            {
                mHero.gameObject.SetActive(false);
            }

            if (null != mActivity)
            {
                mActivity.gameObject.SetActive(false);
            }
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            // Leaving for GS_PVE keeps the chapter object, only hidden, so a later Enter
            // reactivates it without loading; any other destination destroys it.
            if (State.msInst.GetGameState() != enumGameState.GS_PVE)
            {
                if (mISel != null)
                {
                    Destroy(mISel.gameObject);
                    mISel = null;
                }
            }
            else
            {
                if (mISel != null) { mISel.gameObject.SetActive(false); }
            }
        }
    }

    void ShowChapterUi()
    {
        if (null == mISel)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/ChapterUi");
            mISel = go.transform;
        }

        if (mISel != null)
        {
            mISel.gameObject.SetActive(true);
        }
    }

    // 探索界面
    public void OnPveState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // The chapter UI is hidden first, then the non-PvP battle transition starts the fake
        // progress and the load of scene 3.
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            if (mISel != null) { mISel.gameObject.SetActive(false); }
            Trans2Battle();	// 先进入战斗界面，再绘制探索界面
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {

        }
    }

    // 探索界面
    public void OnPvpState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            // Arena and Credits panels are hidden before the PvP battle transition starts.
            if (mArena != null) { mArena.gameObject.SetActive(false); }
            if (mCredits != null) { mCredits.gameObject.SetActive(false); }
            Trans2Battle(true);	// 先进入战斗界面，再绘制探索界面
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {

        }
    }

    // System界面
    public void OnSystemState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // Shared helper detaches and hides on Exit; the System panel is then destroyed, so each
        // Enter loads a fresh copy.
        OnUpdateObjectState(ref mSystem, "System", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mSystem != null)
            {
                Destroy(mSystem.gameObject);
                mSystem = null;
            }
        }
    }

    // Bag界面
    public void OnBagState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {

        OnUpdateObjectState(ref mBag, "BagUi", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Enter)
        {
            // If the previous entry in the state history is one of the four main-menu states, it
            // is popped once. The four entries are distinct, so at most one pop happens per Enter.
            enumGameState lastState = State.msInst.GetLastStateList();
            foreach (enumGameState state in MainMenuStates)
            {
                if (state == lastState)
                {
                    State.msInst.PopLastStateList();
                }
            }

        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mBag != null)
            {
                Destroy(mBag.gameObject);
                mBag = null;

            }

        }
    }

    // Mall界面
    public void OnMallState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {

        OnUpdateObjectState(ref mMall, "Mall", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Enter)
        {
            enumGameState lastState = State.msInst.GetLastStateList();
            foreach (enumGameState state in MainMenuStates)
            {
                if (state == lastState)
                {
                    State.msInst.PopLastStateList();
                }
            }
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mMall != null)
            {
                Destroy(mMall.gameObject);
                mMall = null;

            }
        }
    }

    // Team界面
    public void OnTeamState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mTeam, "Team", gamestatephase, gamestate);
        // Needs a TeamMainUI component on the Team prefab; this panel always shows the PVE team.
        if (gamestatephase == enumGameStatePhase.Enter) { mTeam.GetComponent<TeamMainUI>().SetTeamInfo(TeamType.Pve); } // 主界面的队伍即PVE队伍
    }

    // Select界面
    public void OnSelectState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mSelect, "Select", gamestatephase, gamestate);
    }

    // Filter界面
    public void OnFilterState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mFilter, "Filter", gamestatephase, gamestate);
    }

    // 装备界面
    void ShowEquip(bool isShow)
    {
        // Loads the prefab only when asked to show; hiding before anything was loaded does
        // nothing.
        if (mEquip == null && isShow == true)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Equip");
            mEquip = go.transform;
        }
        if (mEquip != null) { mEquip.gameObject.SetActive(isShow); }
    }

    void ShowPvpResult(bool isShow)
    {
        // Shares mResultObj with ShowBattleResult, so whichever call runs first creates the single
        // BattleResultUi instance.
        if (mResultObj == null && isShow == true)
        {
            mResultObj = ResPool.msInst.LoadUIByDefault("UI/Prefab/BattleResultUi");
        }
        if (null != mResultObj) { mResultObj.gameObject.SetActive(isShow); }
    }

    void ShowPvpCreditsResult(bool isShow)
    {
        if (mResultObj == null && isShow == true)
        {
            mResultObj = ResPool.msInst.LoadUIByDefault("UI/Prefab/BattleResultUi");
        }
        if (null != mResultObj) { mResultObj.gameObject.SetActive(isShow); }
    }



    public void ShowItemTips(Vector3 vCenterPos, Vector3 vOffset, ETipsShowAlign showAlign,
        object obj1, bool _showIcon = true, bool _showNumber = true, string _itemName = "", string _itemDesc = "", string _head = "",bool _showFragment = false)
    {
        // The tips panel is loaded once and reused; every call refreshes its contents through
        // ItemTipsUi.ShowData, with the optional name, description and header defaulting to empty
        // strings.
        if (null == mItemTips)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/ItemTipsUi");
            mItemTips = go.transform;
        }

        ItemTipsUi ui = mItemTips.GetComponent<ItemTipsUi>();
        if (null != ui)
        {
            if (!ui.gameObject.activeSelf)
            {
                ui.gameObject.SetActive(true);
            }
            ui.ShowData(vCenterPos,vOffset,showAlign, obj1, _showIcon, _showNumber, _itemName, _itemDesc, _head,_showFragment);

        }
    }
    // 史实界面
    public void OnTreasureState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // Treasure is destroyed on every Exit, so each Enter loads a new copy.
        OnUpdateObjectState(ref mTreasure, "Treasure", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mTreasure != null)
            {
                Destroy(mTreasure.gameObject);
                mTreasure = null;
            }
        }
    }

    // Arena界面
    public void OnArenaState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mArena, "PvpSelUi", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            // The PvP selection panel is kept, hidden, when the game moves to GS_PVP, and
            // destroyed for any other destination.
            if (State.msInst.GetGameState() != enumGameState.GS_PVP)
            {
                if (mArena != null)
                {
                    Destroy(mArena.gameObject);
                    mArena = null;
                }
            }
        }
    }

    // Dobk界面
    public void OnDobkState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            // Activity is hidden before the Dobk panel opens over it.
            if (null != mActivity)
            {
                mActivity.gameObject.SetActive(false);
            }
        }

        OnUpdateObjectState(ref mDobk, "Dobk", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            // As with Arena, Dobk survives only a move to GS_PVP.
            if (State.msInst.GetGameState() != enumGameState.GS_PVP)
            {
                if (mDobk != null)
                {
                    Destroy(mDobk.gameObject);
                    mDobk = null;
                }
            }
        }
    }

    // CardDetail界面
    public void OnCardDetailState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            if (mCardDetail == null)
            {
                GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/CardDetail");
                mCardDetail = go.transform;
            }
            // Card detail is only hidden on Exit, never destroyed; exiting then asks Unity to
            // unload unreferenced assets and forces a garbage collection.
            if (mCardDetail != null) { mCardDetail.gameObject.SetActive(true); }

        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mCardDetail != null)
            {
                mCardDetail.gameObject.SetActive(false);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
    }
    // Friend界面
    public void OnFriendState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mFriend, "Friend", gamestatephase, gamestate);
    }

    // Mail界面
    public void OnMailState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mMail, "Mail", gamestatephase, gamestate);
        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mMail != null)
            {
                Destroy(mMail.gameObject);
                mMail = null;
            }
        }
    }
    // Credits界面
    public void OnCreditsState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mCredits, "Credits", gamestatephase, gamestate);
    }

    // Chat界面
    public void OnChatState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            if (mChat == null)
            {
                GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Chat");
                mChat = go.transform;
            }
            // Each Enter refreshes chat data on the cached instance; Exit only hides it, so the
            // instance is reused.
            if (mChat != null)
            {
                mChat.gameObject.SetActive(true);
                ChatUi ui = mChat.GetComponent<ChatUi>();
                ui.UpdateChatData();
            }

        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mChat != null) { mChat.gameObject.SetActive(false); }
        }
    }

    // Activity界面
    public void OnActivityState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {

        // Enter pops a main-menu state from the history as in OnBagState, then hides Dobk before
        // the helper below loads and shows Activity.
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            if (gamestatephase == enumGameStatePhase.Enter)
            {
                enumGameState lastState = State.msInst.GetLastStateList();

                foreach (enumGameState state in MainMenuStates)
                {
                    if (state == lastState)
                    {
                        State.msInst.PopLastStateList();
                    }
                }

            }

            if (null != mDobk)
            {
                mDobk.gameObject.SetActive(false);
            }
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            // Exit destroys Activity and nulls the field before the helper call below, so the
            // helper's Exit branch finds null and does nothing.
            if (mActivity != null)
            {
                mActivity.gameObject.SetActive(false);
                Destroy(mActivity.gameObject);
                mActivity = null;
            }
        }

        // On Enter this loads the prefab if needed, parents it under parentObject and activates
        // it.
        OnUpdateObjectState(ref mActivity, "Activity", gamestatephase, gamestate);
    }

    // Thief界面
    public void OnThiefState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mThief, "Thief", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            // Thief is kept, hidden, when moving into GS_PVE, and destroyed otherwise.
            if (State.msInst.GetGameState() != enumGameState.GS_PVE)
            {
                if (mThief != null)
                {
                    Destroy(mThief.gameObject);
                    mThief = null;
                }
            }
        }
    }

    // Tutorial界面
    public void OnTutorialState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // Tutorial is the child found in Start, so Enter moves it under parentObject without
        // loading a prefab.
        OnUpdateObjectState(ref mTutorial, "Tutorial", gamestatephase, gamestate);
        // The helper unparents on Exit. Re-parenting to this persistent object keeps the Tutorial
        // node alive across scene loads, which GetTutorialTran depends on.
        if (gamestatephase == enumGameStatePhase.Exit && null != mTutorial)
        {
            mTutorial.parent = this.transform;
        }
    }

    // Fragment界面
    public void OnFragmentState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mFragment, "Fragment", gamestatephase, gamestate);
    }

    //Purchase界面
    public void OnPurchaseState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // No panel of its own; Enter and Exit toggle the purchase advert on the Alert UI.
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            UiTransmit.msInst.GetAlertUi().HideMallPurchaseAdUi();
        }
    }

    /// <summary>
    /// 切换到登陆界面
    /// </summary>
    public void Trans2Login()
    {
        this.mSceneState = ESceneState.Login;
        // Resetting this makes the next main-scene load go through SetGameState(GS_Main) again in
        // OnLoadFinish.
        isSetMain = false; // 再次登录时重新进入主界面状态
        if (null != LoginUi.msInst)
        {
            Destroy(LoginUi.msInst.gameObject);
            LoginUi.msInst = null;
        }


        // No fake progress for login, so LoadLevel ends by dispatching GE_Load_finish directly;
        // ClearAll first removes panels and resets static UI flags.
        isShowProgress = false;
        ClearAll();
		StartCoroutine (LoadLevel (1));

    }

    public void Trans2Main(bool isFromBattle = false)
    {
		isShowProgress = false;
        this.mSceneState = ESceneState.Main;
        // Coming back from a battle shows the plain loading indicator; otherwise the scene-loading
        // overlay is shown already at 0.99 progress.
        if (isFromBattle)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_SceneLoading, true);
            Events.msInst.DispatchEvent(enumGameEvent.GE_SceneLoadingProgress, 0.99f);
        }
		// Scene build index 2 is the main scene, matching the default activeLevel for
		// parentObject.
		StartCoroutine (LoadLevel (2));
    }



    /// <summary>
    /// Current fake-progress target set by the last Trans2Battle, 0.7 before any battle.
    /// </summary>
    public float GetGVal()
    {
        return GVal;
    }

    public void Trans2Battle(bool isPvp = false)
    {
		isShowProgress = true;
        mIsPvp = isPvp;
        this.mSceneState = ESceneState.Battle;
		// Random.Range with floats includes both ends, so the pre-load bar stops somewhere from
		// 0.25 to 0.95.
		GVal = UnityEngine.Random.Range(0.25f,0.95f);
        Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_CLOSE, null);
		Events.msInst.DispatchEvent(enumGameEvent.GE_SceneLoading, true);
		Events.msInst.DispatchEvent(enumGameEvent.GE_SceneLoadingProgress, 0.0f);

        // Level 1 roles start the bar at 0.4 instead of 0, which shortens the wait before the
        // scene load.
        if(RoleManager.msInst.RoleInfo.level != 1)
        {
            fPro = 0.0f;
        }
        else
        {
            fPro = 0.4f;
        }
		// Progress starts after 0.1 s, then ticks every 0.06 s through ShowProgress.
		base.Invoke ("ShowProgress0", 0.1f);
    }

	private void ShowProgress0()
	{
		base.Invoke ("ShowProgress", 0.06f);
	}

	private void ShowProgress()
	{
		// Each tick adds 0.02 and clamps at GVal. From 0 to a GVal of 0.5 that takes about 25
		// ticks, roughly 1.5 s. From 0.4 with a GVal of 0.3, the first tick gives 0.42, which
		// clamps to 0.3 and starts the load at once.
		fPro += 0.02f;
		if (fPro >= GVal) {
			fPro = GVal;
		}
		Events.msInst.DispatchEvent (enumGameEvent.GE_SceneLoadingProgress, fPro);
		if (fPro >= GVal) {
			base.CancelInvoke("ShowProgress");
            // The battle scene (index 3) starts loading only once the bar reaches GVal. Because
            // isShowProgress is true, LoadLevel then hands over to ShowProgressNext.
            StartCoroutine(LoadLevel(3));
            
		} else {
			base.Invoke("ShowProgress", 0.06f);
		}
	}

	private void ShowProgressNext()
	{
		// After the battle scene loads, the bar climbs from GVal to 1.0 in 0.02 steps every 0.03
		// s; from 0.5 that is about 25 ticks, roughly 0.75 s. Only at 1.0 is GE_Load_finish sent.
		fPro += 0.02f;
		if (fPro >= 1.0f) {
			fPro = 1.0f;
		}
		Events.msInst.DispatchEvent (enumGameEvent.GE_SceneLoadingProgress, fPro);
		if (fPro >= 1.0f) {
			base.CancelInvoke("ShowProgressNext");
			Events.msInst.DispatchEvent(enumGameEvent.GE_Load_finish, null);
		} else {
			base.Invoke("ShowProgressNext", 0.03f);
		}
	}

    IEnumerator LoadLevel(int scene)
    {
        // The mask object stays active for the whole asynchronous load and is switched off once
        // loading completes.
        maskObj.SetActive(true);
        AsyncOperation tAsyncOp = Application.LoadLevelAsync(scene);

		yield return (tAsyncOp);
        maskObj.SetActive(false);
		// The flag is cleared before use, so the fake progress tail runs once per battle
		// transition; the login and main loads signal completion immediately.
		if (isShowProgress) {
			isShowProgress = false; 
			ShowProgressNext ();
		} else { 
			Events.msInst.DispatchEvent (enumGameEvent.GE_Load_finish, null);
		}

    }





    /// <summary>
    /// 英雄
    /// </summary>
    /// <param name="gamestatephase"></param>
    /// <param name="gamestate"></param>
    void OnHeroState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // A pending delayed call is cancelled first, so only the latest phase is applied. Enter
        // followed by Exit within 0.05 s never shows the panel.
        CancelInvoke("ShowHeroUi");
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            if (null == mHero || !mHero.gameObject.activeSelf)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
            }
        }
        gamestatephasetmp = gamestatephase;
        gamestatetmp = gamestate;
        // The panel work runs 0.05 s later in ShowHeroUi, using the phase and state saved in the
        // temp fields.
        base.Invoke("ShowHeroUi",0.05f);
        if (gamestatephase == enumGameStatePhase.Exit)
        {
            // Exit destroys the Hero panel right away unless moving to GS_PVE. The delayed
            // ShowHeroUi then sees null and its Exit branch does nothing.
            if (State.msInst.GetGameState() != enumGameState.GS_PVE)
            {
                if (null != mHero)
                {
                    Destroy(mHero.gameObject);
                    mHero = null;
                }
            }
        }
    }

    void ShowHeroUi()
    {
        OnUpdateObjectState(ref mHero, "HeroUi", gamestatephasetmp, gamestatetmp);
        if (gamestatephasetmp == enumGameStatePhase.Enter)
        {
            // The state history is checked when the delayed call runs, not when the state was
            // entered.
            enumGameState lastState = State.msInst.GetLastStateList();
            foreach (enumGameState state in MainMenuStates)
            {
                if (state == lastState)
                {
                    State.msInst.PopLastStateList();
                }
            }
        }
    }
    
    /// <summary>
    /// 卜算相关
    /// </summary>
    void OnAuguryState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mAugury, "AuguryUI", gamestatephase, gamestate);
        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (mAugury != null)
            {
                Destroy(mAugury.gameObject);
                mAugury = null;
            }
        }
    }


    void OnAlcatrazState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        // Serves GS_Islet. The Islet panel survives only a move into GS_PVE.
        OnUpdateObjectState(ref mIslet, "IsletUI", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (State.msInst.GetGameState() != enumGameState.GS_PVE)
            {
                if (null != mIslet)
                {
                    Destroy(mIslet.gameObject);
                    mIslet = null;
                }
            }
        }
    }

    void OnDwarfState(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mDwarf, "DwarfUI", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            // The Dwarf panel survives only a move into GS_PVP.
            if (State.msInst.GetGameState() != enumGameState.GS_PVP)
            {
                if (null != mDwarf)
                {
                    Destroy(mDwarf.gameObject);
                    mDwarf = null;
                }
            }
        }
    }

    /// <summary>
    /// 显示上阵装备英雄界面
    /// </summary>
    public void ShowHeroTeam(TeamType _teamType, int _cond = -1)
    {
        // Uses its own TeamMainUI instance, separate from the GS_TEAM panel. The condition
        // argument defaults to -1 and is passed on unchanged.
        if (null == mHeroTeam)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/TeamMainUI");
            mHeroTeam = go.transform;
        }

        if (null != mHeroTeam)
        {
            TeamMainUI ui = mHeroTeam.GetComponent<TeamMainUI>();
            ui.SetTeamInfo(_teamType, _cond);
            mHeroTeam.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 扫荡界面
    /// </summary>
    /// <param name="_datas"></param>
    public void ShowCleanUp(ChapterNP.QuickFinish.ResponseItemData[] _datas)
    {
        // The cleanup panel is loaded once, activated, and given the quick-finish result items on
        // each call.
        if (null == mCleanup)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/CleanUpUi");
            mCleanup = go.transform;
        }
        mCleanup.gameObject.SetActive(true);
        if (null != mCleanup)
        {
            ChapterCleanupUi ui = mCleanup.GetComponent<ChapterCleanupUi>();
            ui.SetData(_datas);
        }
    }

    public void HideCleanUp()
    {
        if (mCleanup != null)
            mCleanup.gameObject.SetActive(false);
    }

    /// <summary>
    /// 神将招募界面
    /// </summary>
    /// <param name="_index"></param>
    public void ShowSummonHero(int _index)
    {
        if (null == mSummonHero)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/SummonHeroUI");
            mSummonHero = go.transform;
        }

        if (null != mSummonHero)
        {
            SummonHeroUI ui = mSummonHero.GetComponent<SummonHeroUI>();
            // A prefab without SummonHeroUI logs an error and is left inactive.
            if (!ui)
            {
                Debug.LogError("tempSummonHero SummonHeroUI Component value null");
                return;
            }
            ui.SetHero(_index);
            mSummonHero.gameObject.SetActive(true);
        }
    }

    public void OnHeroTrial(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mHeroTrial, "SpecialinsUI", gamestatephase, gamestate);
        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (State.msInst.GetGameState() != enumGameState.GS_PVE)
            {
                if (null != mHeroTrial)
                {
                    Destroy(mHeroTrial.gameObject);
                    mHeroTrial = null;
                }
            }
        }
    }

    public void ShowJump(ItemJumpInfo _itemJumpInfo)
    {
        // Parented under parentObject only when first loaded; later calls reuse the same object in
        // place.
        if (null == mJump)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/ItemJumpUI");
            mJump = go.transform;
            mJump.parent = this.parentObject;
        }

        if (null != mJump)
        {
            ItemJumpUI ui = mJump.GetComponent<ItemJumpUI>();
            ui.OnItemJumpInfo(_itemJumpInfo);
            mJump.gameObject.SetActive(true);
        }
    }

    public void OnOre(enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        OnUpdateObjectState(ref mOre, "OreMainUI", gamestatephase, gamestate);

        if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (State.msInst.GetGameState() != enumGameState.GS_PVP)
            {
                if (null != mOre)
                {
                    Destroy(mOre.gameObject);
                    mOre = null;
                }
            }
        }

    }

    public void OpenOre()
    {
        // Does nothing if the ore panel is not currently loaded.
        if (mOre != null)
        {
            OreMainUI ore = mOre.GetComponent<OreMainUI>();
            ore.OpenOre();
        }
    }

    /// <summary>
    /// 战斗中，显示教程条件
    /// </summary>
    public void ShowTutorialBattleCondition()
    {
        if (null == mTutorialBattleCondition)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/TutorialBattleCondition");
            mTutorialBattleCondition = go.transform;
        }
        
        if (null != mTutorialBattleCondition)
        {
            mTutorialBattleCondition.gameObject.SetActive(true);
        }
    }

    public void ShowTutorialBattlePic(string pic, TutorialBattlePic.BtnClick btnClick,int continueIndex = 0,bool isHasFrame=true,bool isScale=false)
    {
        if (null == mTutorialBattlePic)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/TutorialBattlePic");
            mTutorialBattlePic = go.transform;
        }

        if (null != mTutorialBattlePic)
        {
            TutorialBattlePic ui = mTutorialBattlePic.GetComponent<TutorialBattlePic>();
            // Deactivating before Show and activating afterwards makes Unity run the components'
            // disable and enable callbacks even when the picture is already visible.
            mTutorialBattlePic.gameObject.SetActive(false);
            ui.Show(pic, btnClick, continueIndex,isHasFrame,isScale);
            mTutorialBattlePic.gameObject.SetActive(true);
        }
    }

    public void HideTutorialBattlePic()
    {
        if (null != mTutorialBattlePic)
        {
            mTutorialBattlePic.gameObject.SetActive(false);
        }
    }

    public void ShowTutorialBattleSkill(Vector3 v)
    {
        if (null == mTutorialBattleSkill)
        {
            GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/TutorialBattleSkill");
            mTutorialBattleSkill = go.transform;
        }

        if (null != mTutorialBattleSkill)
        {
            // The marker is activated, then moved to the given world position.
            mTutorialBattleSkill.gameObject.SetActive(true);
            mTutorialBattleSkill.position = v;
        }
    }

    public void HideTutorialBattleSkill()
    {
        if (null != mTutorialBattleSkill)
        {
            mTutorialBattleSkill.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shared Enter/Exit handling for state panels. The ref parameter writes a newly loaded
    /// Transform back into the caller's field.
    /// </summary>
    private void OnUpdateObjectState(ref Transform _object, string _prefabName, enumGameStatePhase gamestatephase, enumGameState gamestate)
    {
        if (gamestatephase == enumGameStatePhase.Enter)
        {
            if (null == _object)
            {
                // Only prefabs under UI/Prefab can be loaded, by name; Enter on an already loaded
                // panel just re-parents it and shows it.
                GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/" + _prefabName);
                _object = go.transform;
            }
            if (null != _object)
            {
                _object.parent = this.parentObject;
                _object.gameObject.SetActive(true);
            }
        }
        else if (gamestatephase == enumGameStatePhase.Exit)
        {
            if (null != _object)
            {
                // On Exit the panel becomes a hidden scene root. Unless a caller destroys it, the
                // next scene load removes it; the field then compares equal to null, so the next
                // Enter loads a new copy.
                _object.parent = null;
                _object.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unity calls this after each scene load. The panel container is active only in the scene
    /// whose index equals activeLevel.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (null != this.parentObject)
        {
            if (level == activeLevel)
            {
                this.parentObject.gameObject.SetActive(true);
            }
            else
            {
                this.parentObject.gameObject.SetActive(false);
            }
        }
    }

    private void EnterBattleTutorialRes(object obj)
    {
        // Looked up by absolute path in the battle scene; if the node is missing, nothing happens.
        GameObject pve = GameObject.Find("/Battle/PveUi");    // 战斗场景的PveUi
        mPve = pve != null ? pve.transform : null;
        if (null != mPve)
        {
            PveUiTutorialEx.EnterBattleTutorial(mPve.GetComponent<PveUi>());
        }
    }

    /// <summary>
    /// 战斗清除所有界面
    /// </summary>
    public void ClearAll()
    {
        // Removes the panels held under parentObject, plus the chapter UI, which is not parented
        // there.
        Utility.DeleteAndHideChild(this.parentObject.gameObject);
        if (mISel != null)
        {
            Destroy(mISel.gameObject);
            mISel = null;
        }

        // Stops any pending fake-progress tick, so a battle load cannot start after this point.
        base.CancelInvoke("ShowProgress");

        // Static flags on other UI classes are reset to their starting values, so a new session
        // starts with fresh selections and counters.
        DobkUi.isHideGrab = false;
        DobkUi.isClear = false;
        ChapterUi.isCurChapterEasy = true;
        ChapterUi.mnCurIndex = -1;
        ActivityUi.selIndex = 0;
        MainUi.sendtimes=0;
        MainUi.recvtimes=0;
        MainUi.isOpenMaterial = false;
        MainUi.isOpenThief = false;
        MainUi.isShowNewEff = false;
    }
}
