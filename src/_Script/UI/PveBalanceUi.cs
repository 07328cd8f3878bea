/*
 * Runs the timed result screen shown after a PVE battle. Init with a finish response plays a
 * sound. On a loss it opens the strengthen panel. On a win it slides in the background and shows
 * the star effect, then one second later either offers only a return button for early instances at
 * low level or shows experience. Experience starts per-tick number scrolls for exp, money and
 * level progress, then a level-up panel and the reward. The other Init shows per-hero results in a
 * slider, with stars based on deaths. Returning either goes through the main scene and sets the
 * state when loading finishes, or dispatches end-of-battle directly.
 */
using UnityEngine;
using System.Collections;
using PVE;

public static class PveBalanceUiTutorialEx
{
    public static void ClearTutorialData(this PveBalanceUi pveBlanceUi)
    {
    }
}

public partial class PveBalanceUi : MonoBehaviour
{
    /// <summary>
    /// Finish response stored by Init; ShowEff, ShowNext, ShowExp and StartScrollNum read its
    /// iswin, star, exp and money.
    /// </summary>
    private PVE.Finish.ResponseData mPFRData;

    public tk2dUILabel mGotexp;
    public tk2dUILabel mLevel;
    public tk2dUIProgressBar mLevellessProgress;


    public PveResultTopUi topUi;
    public GameObject objContent;
    public GameObject objContentEcptBg;
    public PveResultItemUi moneyItem;
    public PveResultItemUi[] resultItems;


    public tk2dUIItem mReturnbtn;

    public GameObject strengthenObj;

    public GameObject expObj;
    public GameObject expStartPos;
    public GameObject expEndPos;
    public GameObject leftObj;

    public GameObject bgObj;
    public GameObject bgStartPos;
    public GameObject bgEndPos;

    public GameObject clickDescObj;

    public GameObject clickDescObj1;

    public GameObject boxObj;

    public SliderItemContainer sliderItemContainer;

    /// <summary>
    /// Key for the load-finish listeners, so RemoveEventListener(tmp) removes whichever one was
    /// added.
    /// </summary>
    private const string tmp = "pvebalance";


    private int mLvBegin;

    /// <summary>
    /// Each scroll is paired with the last target it was started for; starting it again with the
    /// same target begins at the end value, so nothing replays.
    /// </summary>
    private NumberScroll mExpScroll;
    private int mExpLastTarget = 0;
    private NumberScroll mMoneyScroll;
    private int mMoneyLastTarget = 0;

    private NumberScroll mLvScroll;
    private int mLvLastTarget = 0;

    private string winSound = "sound_zdsl";
    private string failureSound = "sound_zdsb";

    public int LvBegin
    {
        set
        {
            mLvBegin = value;
        }
    }

    // Use this for initialization
    private void Start()
    {
        resultItems[0].UIItem.OnClick += new System.Action(OnItem1Click); 
        resultItems[1].UIItem.OnClick += new System.Action(OnItem2Click); 
        resultItems[2].UIItem.OnClick += new System.Action(OnItem3Click); 
        resultItems[3].UIItem.OnClick += new System.Action(OnItem4Click);
        resultItems[4].UIItem.OnClick += new System.Action(OnItem5Click);

        mReturnbtn.OnClick += new System.Action(OnReturnClick);
        // Keeps this object when a new scene loads, which the return paths cause through
        // Trans2Main.
        DontDestroyOnLoad(gameObject);

    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        this.ClearTutorialData();
        // Stops the repeating NumberScrollTick started by ShowExp.
        CancelInvoke("NumberScrollTick");
    }

    /// <summary>
    /// Runs on every repeat from InvokeRepeating. It advances each active scroll one step and
    /// writes its current value to the UI. When the exp scroll ends, it is cleared and the click
    /// hint appears, which lets ClickBg skip ahead. The money scroll advances here without updating
    /// a label.
    /// </summary>
    private void NumberScrollTick()
    {
        if (mExpScroll != null && !mExpScroll.IsEnd())
        {
            mExpScroll.Update();
            mGotexp.text = "+" + mExpScroll.GetBaseNum().ToString();

        }
        else if (mExpScroll != null)
        {
            mExpScroll = null;
            clickDescObj.SetActive(true);
        }

        if (mMoneyScroll != null && !mMoneyScroll.IsEnd())
        {
            mMoneyScroll.Update();

        }

        if (mLvScroll != null && !mLvScroll.IsEnd())
        {
            mLvScroll.Update();

            // Progress is the current level's exp over that level's cap, both worked out from how
            // much of the gained exp has been shown so far.
            mLevellessProgress.Value = getCurExp(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum()) / getMaxExp(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum());
            mLevel.text = getCurLevel(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum()).ToString();
        }
        else
        {
            mLvScroll = null;
        }
    }

    /// <summary>
    /// These three helpers compute exp minus the part of the gain not yet shown (maxNum - baseNum).
    /// If that is zero or more, the animation is still within the current level. Otherwise it is
    /// inside the previous level, so the previous level's cap, exp and level are used.
    /// </summary>
    private float getMaxExp(float baseNum, float maxNum)
    {
        if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0)
        {
            return RoleManager.msInst.RoleInfo.ExpCount;
        }
        else
        {
            return RoleManager.msInst.RoleInfo.lastLevelExp;
        }
    }

    /// <summary>
    /// e.g. exp 30, gain 50, shown 10: 30 - 50 + 10 = -10, so with lastLevelExp 100 the bar reads
    /// 90 of 100 at level - 1. At shown 20 the result is 0, so it switches to 0 of ExpCount at the
    /// current level.
    /// </summary>
    private float getCurExp(float baseNum, float maxNum)
    {
        if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0)
        {
            return RoleManager.msInst.RoleInfo.exp - maxNum + baseNum;
        }
        else
        {
            return (float)RoleManager.msInst.RoleInfo.lastLevelExp + (float)RoleManager.msInst.RoleInfo.exp - maxNum + baseNum;
        }
    }

    private int getCurLevel(float baseNum, float maxNum)
    {
        if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0)
        {
            return RoleManager.msInst.RoleInfo.level;
        }
        else
        {
            return RoleManager.msInst.RoleInfo.level - 1;
        }
    }

    /// <summary>
    /// A target equal to the previous one starts the scroll at TargetNum, so the value jumps to its
    /// end. Otherwise it counts from Basenum toward TargetNum over Framecount steps.
    /// </summary>
    private void ScrollExpNum(int Basenum, int TargetNum, int Framecount)
    {
        if (mExpLastTarget == TargetNum)
        {
            mExpScroll = new NumberScroll(TargetNum, TargetNum, Framecount);
        }
        else
        {
            mExpScroll = new NumberScroll(Basenum, TargetNum, Framecount);
        }

        mExpLastTarget = TargetNum;
    }

    /// <summary>
    /// Same rule as ScrollExpNum, applied to the money scroll.
    /// </summary>
    private void ScrollMoneyNum(int Basenum, int TargetNum, int Framecount)
    {
        if (mMoneyLastTarget == TargetNum)
        {
            mMoneyScroll = new NumberScroll(TargetNum, TargetNum, Framecount);
        }
        else
        {
            mMoneyScroll = new NumberScroll(Basenum, TargetNum, Framecount);
        }

        mMoneyLastTarget = TargetNum;
    }

    private void ScrollLvNum(int Basenum, int TargetNum, int Framecount)
    {
        if (mLvLastTarget == TargetNum)
        {
            mLvScroll = new NumberScroll(TargetNum, TargetNum, Framecount);
        }
        else
        {
            mLvScroll = new NumberScroll(Basenum, TargetNum, Framecount);
        }

        mLvLastTarget = TargetNum;
    }

    #region item click

    private void OnItem1Click()
    {}

    private void OnItem2Click()
    {
    }

    private void OnItem3Click()
    {
    }

    private void OnItem4Click() {
    }

   
    private void OnItem5Click() {
    }

    #endregion 

    private void OnReturnClick()
    {
        Retn();

    }

   
    private void Retn()
    {
        // Moves the tutorial on when it is waiting at the battle-return step.
        if (TutorialManager.msInst.ContainTutorialStep("Jump_Battle_Retn"))
        {
            TutorialManager.msInst.ContinueTutorial();
        }

        gameObject.SetActive(false);

        // Instances after id 3, or a level of 2 or more, return through the main scene; others
        // only dispatch GE_End_Battle. The listener is added before Trans2Main, so LoadFinish is
        // already in place when loading finishes.
        if (PveManager.msInst.LastDoingInstanceId > 3
            || RoleManager.msInst.RoleInfo.level >= 2)
        {
            Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinish, tmp);
            UiTransmit.msInst.Trans2Main(true);
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_End_Battle, null);
        }
    }


    void LoadFinish(object param)
    {
        // Goes straight to GS_Main when the previous state is not GS_ISel and the HardChapter_Hard
        // tutorial step is pending; otherwise it pops back to the previous state.
        if (State.msInst.GetLastState() != enumGameState.GS_ISel
            && TutorialManager.msInst.ContainTutorialStep("HardChapter_Hard"))
        {
            State.msInst.SetGameState(enumGameState.GS_Main);
        }
        else
        {
            State.msInst.PopState();
        }

        // Removes the listener registered under tmp, so this handler runs once per return.
        Events.msInst.RemoveEventListener(tmp);
    }

    private void OnAddfrientClick()
    {
        OnReturnClick();
    }

    private void StartScrollNum()
    {
        // Resets the remembered targets so each scroll counts up from 0; a gain of 0 still matches
        // the reset value and starts at its end.
        mExpLastTarget = 0;
        mMoneyLastTarget = 0;
        mLvLastTarget = 0;

        // The level scroll also runs over the exp gain, because the getCur* helpers turn the shown
        // amount of exp into the bar and level.
        ScrollExpNum(0, mPFRData.exp, 60);
        ScrollMoneyNum(0, mPFRData.money, 60);
        ScrollLvNum(0, mPFRData.exp, 60);
    }

    public void Init(PVE.Finish.ResponseData data)
    {
        mPFRData = data;
        clickDescObj1.SetActive(false);

        bgObj.SetActive(true);
        boxObj.SetActive(true);
        sliderItemContainer.gameObject.SetActive(false);
        objContent.SetActive(false);
        expObj.SetActive(false);
        leftObj.SetActive(true);
        clickDescObj.SetActive(false);

        // iswin 0 is a loss; any other value starts the win sequence.
        if (data.iswin == 0)
        {
            Audio.msInst.PlayAudioEffect(failureSound);
            leftObj.SetActive(false);
            ShowStrength();
        }
        else
        {
            Audio.msInst.PlayAudioEffect(winSound);
            // ShowBg at 0.05 s slides the background in before ShowEff at 0.15 s shows the stars,
            // and ShowEff schedules ShowNext one second later.
            Invoke("ShowEff", 0.15f);
            Invoke("ShowBg", 0.05f);
        }
    }

    /// <summary>
    /// Used for the per-hero result: background, exp and box stay hidden and the slider of hero
    /// cells is shown instead.
    /// </summary>
    public void Init(PveBattleResult _pveBattleResult)
    {
        bgObj.SetActive(false);
        expObj.SetActive(false);
        boxObj.SetActive(false);


        objContent.SetActive(false);       
        clickDescObj1.SetActive(false);
        leftObj.SetActive(true);
        sliderItemContainer.gameObject.SetActive(true);

        if (_pveBattleResult.iswin == 0)
        {
            Audio.msInst.PlayAudioEffect(failureSound);
            leftObj.SetActive(false);
            ShowStrength();
        }
        else
        {
            Audio.msInst.PlayAudioEffect(winSound);
            StartCoroutine(ShowInfo(_pveBattleResult.heros));
        }
    }

    IEnumerator ShowInfo(PveCardData[] _pveCardData)
    {
        yield return new WaitForSeconds(0.15f);
        // Stars start at 3 and drop by one for each dead hero, never below 1: one death gives 2,
        // two or more give 1.
        int tempStar = 3;
        for (int i = 0; i < _pveCardData.Length; i++)
        {
            if(_pveCardData[i].dead == 1)
            {
                tempStar--;
                if(tempStar <= 1)
                {
                    tempStar = 1;
                    break;
                }
            }
        }
        topUi.SetResultWin(true, tempStar);
        sliderItemContainer.SetData(_pveCardData);
    }

    private void ShowBg()
    {
        Vector3 vtmp = bgEndPos.transform.position;        
        bgObj.transform.position = bgStartPos.transform.position;
        iTween.MoveTo(bgObj, iTween.Hash("position", vtmp, "easeType", iTween.EaseType.linear, "time", 0.15f));
    }

    private void ShowEff()
    {
        if (mPFRData.iswin > 0)
        {
            topUi.SetResultWin(true, mPFRData.star);
        }
        else
        {
            topUi.SetResultWin(false , 0);
        }

        Invoke("ShowNext", 1.0f);
        
    }

    private void ShowNext()
    {
        CancelInvoke("ShowNext");
        // Same early-instance, low-level test as Retn. These players get only the return button
        // and hint, with no exp screen, and a background click then returns through ClickBg.
        if ((PveManager.msInst.LastDoingInstanceId <= 3 && RoleManager.msInst.RoleInfo.level < 2))
        {
            mReturnbtn.gameObject.SetActive(true);
            clickDescObj1.SetActive(true);
        }
        else if (mPFRData.iswin == 1)
        {
            ShowExp();
        }
        else
        {
            leftObj.SetActive(false);
            ShowStrength();
        }
    }

    public void ShowExp()
    {
        expObj.SetActive(true);
        mGotexp.text = "0";

        // StartScrollNum is handed to OperationManager with 500 so the scrolls start later;
        // meanwhile the bar and level are drawn as if none of the gain has been shown.
        OperationManager.DoVoidFuncOnMainThread(StartScrollNum, 500);

        mLevellessProgress.Value = getCurExp(0, mPFRData.exp) / getMaxExp(0, mPFRData.exp);
        mLevel.text = getCurLevel(0, mPFRData.exp).ToString();

        Audio.msInst.PlayAudioEffect("sound_zdhdjy");
        // NumberScrollTick repeats at the UI delta time sampled here, so its rate is fixed when
        // ShowExp runs.
        InvokeRepeating("NumberScrollTick", tk2dUITime.deltaTime, tk2dUITime.deltaTime);


        Vector3 vtmp = expEndPos.transform.position;
        expObj.transform.localPosition = expStartPos.transform.localPosition;
        iTween.MoveTo(expObj, iTween.Hash("position", vtmp
            , "easeType", iTween.EaseType.linear, "time", 0.3f));

        // ShowExpNext runs after 2.5 seconds unless ClickBg cancels this invoke and calls it
        // earlier.
        Invoke("ShowExpNext", 2.5f);
    }

    private void ShowExpNext()
    {
        
        // The level-up panel shows only when MainLevelupUi reports it is showing; the reward
        // display follows in both cases.
        leftObj.SetActive(false);

        //升级面板
        if (MainLevelupUi.isShowing)
        {
            ShowLevelUp();
        }

        ShowReward();
    }

    public void ClickBg()
    {
        // clickDescObj turns active only after the exp scroll ends, so clicks before that do not
        // skip ahead.
        if (clickDescObj.activeSelf)
        {
            CancelInvoke("ShowExpNext");
            ShowExpNext();
        }

        if (clickDescObj1.activeSelf)
        {
            Retn();
        }
    }

    private void ShowLevelUp()
    {
        // Sets the callback before showing, so the panel's choice comes back to levelUpClickRes.
        UiTransmit.msInst.GetAlertUi().levelUpItem.levelUpClickRes = this.levelUpClickRes;
        UiTransmit.msInst.GetAlertUi().levelUpItem.Show();
    }

    private void levelUpClickRes(EGameSystem gameSystem )
    {
        // Clears the callback so a later level-up panel does not call back into this screen.
        UiTransmit.msInst.GetAlertUi().levelUpItem.levelUpClickRes = null;
        
        // Any choice other than EGM_NORMAL leaves through the main scene and sets GS_Main on load.
        // If the return tutorial step is pending, it also continues the tutorial and finishes the
        // equip step. EGM_NORMAL takes the normal Retn path.
        if (gameSystem != EGameSystem.EGM_NORMAL)
        {
            HeroListUI.isReset = true;
            if (TutorialManager.msInst.ContainTutorialStep("Jump_Battle_Retn"))
            {
                TutorialManager.msInst.ContinueTutorial();
                TutorialStep step = TutorialManager.msInst.QueryByKeyStep("Jump_Battle_Equip");
                TutorialManager.msInst.SetFinishStep(step.mStepConfig.id, true, false, true);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
            }
            gameObject.SetActive(false);
            Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinish_Click, tmp);
            UiTransmit.msInst.Trans2Main(true);
        }
        else
        {
            Retn();
        }
    }
    void LoadFinish_Click(object obj)
    {
        State.msInst.SetGameState(enumGameState.GS_Main);
        Events.msInst.RemoveEventListener(tmp);
    }

    private void ShowStrength()
    {
        objContent.SetActive(false);
        // The strengthen panel gets a return callback, so its return button goes back through
        // OnReturnClick.
        StrengthenUi strengthenUi = UiTransmit.msInst.GetStrengthenTran().gameObject.GetComponent<StrengthenUi>();
        strengthenUi.isPve = true;
        strengthenUi.retnBtnRes = new StrengthenUi.BtnClick(retnBtnRes);
        strengthenUi.gameObject.SetActive(true);
    }

    void retnBtnRes()
    {
        OnReturnClick();
    }
}
