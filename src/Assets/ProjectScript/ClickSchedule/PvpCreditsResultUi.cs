/*
 * Shows the outcome of a credits PVP fight, then returns to the main scene. A loss goes straight
 * to the strengthen screen, whose return button leads back here. A win plays a timed chain of
 * Invokes: background slide, star effect, result labels, experience count, then the level-up alert
 * and rewards. The experience gain is animated by two NumberScroll objects advanced in
 * NumberScrollTick; the bar and level are found by stepping back from the role's current
 * experience. Leaving registers a one-shot load-finished listener under the tmp key before
 * switching to main.
 */
using System;

using UnityEngine;

public class PvpCreditsResultUi : MonoBehaviour
{

    public tk2dUILabel rightNameObj;
    public tk2dUILabel expObj;
    public tk2dUIItem confirmBtn;
    public tk2dUILabel selfCreditsObj;
    public tk2dUILabel teamCreditsObj;
    public tk2dUILabel otherTeamCreditsObj;
    public tk2dUILabel teamCreditsNameObj;
    public tk2dUILabel otherTeamCreditsNameObj;
    public ItemContainer itemContainer;
    public tk2dUIProgressBar expProgressObj;
    public tk2dUILabel levelObj;

    public GameObject leftPanel;
    public GameObject expPanel;
    public GameObject expStartPos;
    public GameObject expEndPos;
    public GameObject rewardPanel;
    public GameObject rewardEcptBgPanel;

    public GameObject bgObj;
    public GameObject bgStartPos;
    public GameObject bgEndPos;

    public GameObject clickDescObj;


    private PvpCreditsResultData mData;

    private NumberScroll mExpScroll;
    private int mExpLastTarget;

    private NumberScroll mLvScroll;
    private int mLvLastTarget;
    private int mLvBegin;

    public GameObject objWin;
    private GameObject objWinTmp;

	/// <summary>
	/// Owner key for the one-shot load-finished listeners. RemoveEventListener(tmp) drops them
	/// without touching the listeners owned by this.
	/// </summary>
	static private string tmp = "pvpcreditsresult";

    void Awake()
    {

        confirmBtn.OnClick += confirmBtnClick;
        // Renders the result already held by PvpResultManager; OnEnable later picks up
        // GE_PVPCreditsResult_Get updates.
        getData(null);
     
    }

    
    void getData(object param)
    {
        SetData(PvpResultManager.Instance.CreditsResultData);
    }



    void confirmBtnClick()
    {
        Retn();
    }

    void Retn()
    {
        gameObject.SetActive(false);

		Events.msInst.AddEventListener (enumGameEvent.GE_Load_finish, LoadFinish, tmp);

		UiTransmit.msInst.Trans2Main (true);
    }

	void LoadFinish(object param)
	{
		// If the tutorial step is present the state is set straight to GS_Main; otherwise the
		// previous state is popped. The listener then removes itself, so it fires once.
		if (TutorialManager.msInst.ContainTutorialStep("HardChapter_Hard"))
		{
			State.msInst.SetGameState(enumGameState.GS_Main);
		}
		else
		{
			State.msInst.PopState();
		}

		Events.msInst.RemoveEventListener(tmp);
	}

	
    public void SetResultWin(bool win, int star)
    {
        objWin.SetActive(win);
		if (null != objWinTmp) {
			UnityEngine.Object.Destroy(objWinTmp);
			objWinTmp = null;
		}

        if (win)
        {
            // The effect name is the star count followed by "xing", so 3 gives "3xing"; ShowEff
            // always passes 3.
            objWinTmp = Effect.Load("UI/Ani/shanglijiesuan", star + "xing", false, false).gameObject;
            objWinTmp.transform.parent = objWin.transform;
            objWinTmp.transform.localPosition = Vector3.zero;
        }
        else
        {
			
        }
    }

    public void SetData(PvpCreditsResultData data)
    {
        mData = data;

        leftPanel.SetActive(true);
        expPanel.SetActive(false);
        rewardPanel.SetActive(false);

        clickDescObj.SetActive(false);

        if (!data.win)
        {
            HideResultToStrengthen();
        }
        else
        {
            // The background slides in at 0.05 s and the star effect starts at 0.15 s. ShowEff
            // then schedules ShowResult 1.5 s after that.
            Invoke("ShowEff", 0.15f);
            Invoke("ShowBg", 0.05f);

        }

    }

    void ShowBg()
    {
        Vector3 pos = bgEndPos.transform.position;
        bgObj.transform.position = bgStartPos.transform.position;

        iTween.MoveTo(bgObj, iTween.Hash("position", pos, "easeType", iTween.EaseType.linear, "time", 0.15f));

    }

    void ShowEff()
    {
        SetResultWin(mData.win, 3);
        Invoke("ShowResult", 1.5f);

    }


    void ShowResult()
    {

        rightNameObj.text = Utility.GetFormatString(mData.win ? 300047 : 300048, new object[] { "[00FF00]" + mData.rightName + "[-]" });

        selfCreditsObj.text = mData.selfCredits.ToString();
        teamCreditsObj.text = mData.teamCredits.ToString();
        if (mData.otherTeamCredits > 0)
        {
            // A positive opposing total gets a leading minus, so 15 appears as "-15"; zero or
            // negative values print unchanged.
            otherTeamCreditsObj.text = "-" + mData.otherTeamCredits.ToString();
        }
        else
        {
            otherTeamCreditsObj.text = mData.otherTeamCredits.ToString();
        }

        teamCreditsNameObj.text = Utility.changeEnterString(mData.leftTeamName);
        otherTeamCreditsNameObj.text = Utility.changeEnterString(mData.rightTeamName);
        if (mData.win)
        {
            ShowExp();
        }
        else
        {
        }
    }

    void HideResultToStrengthen()
    {
        leftPanel.SetActive(false);
        ShowStrength();

    }

    void ShowExp()
    {
        expPanel.SetActive(true);

        expObj.text = "0";
        // With base 0, the bar and level reflect the role's experience before the gain is added.
        expProgressObj.Value = getCurExp(0, mData.exp) / getMaxExp(0, mData.exp);
        levelObj.text = getCurLevel(0, mData.exp).ToString();

        OperationManager.DoVoidFuncOnMainThread(StartScrollNum, 250, null);

        InvokeRepeating("NumberScrollTick", tk2dUITime.deltaTime, tk2dUITime.deltaTime);


        // After 3 s the panel moves on by itself; ClickBg can skip this wait once the gain has
        // finished counting.
        Invoke("ShowExpNext", 3);
    }

    void ShowExpNext()
    {
        expPanel.SetActive(false);
        leftPanel.SetActive(false);

        if (MainLevelupUi.isShowing)
        {
            ShowLevelUp();
        }

        ShowReward();

    }

    public void ClickBg()
    {
        // clickDescObj turns on only when the experience count ends, so clicks during the count do
        // nothing. The pending ShowExpNext is cancelled so it does not run a second time.
        if (clickDescObj.activeSelf)
        {
            CancelInvoke("ShowExpNext");
            ShowExpNext();
        }
    }


    void ShowLevelUp()
    {
        UiTransmit.msInst.GetAlertUi().levelUpItem.levelUpClickRes = levelUpClickRes;
        UiTransmit.msInst.GetAlertUi().levelUpItem.Show();

    }

    void levelUpClickRes(EGameSystem gameSystem)
    {
        // The callback is cleared first so the shared alert does not call back into this panel
        // again.
        UiTransmit.msInst.GetAlertUi().levelUpItem.levelUpClickRes = null;
        // Any non-default system choice goes to the main scene and forces GS_Main; the default
        // value takes the normal Retn path.
        if (gameSystem != default(EGameSystem))
        {
            gameObject.SetActive(false);
			Events.msInst.AddEventListener (enumGameEvent.GE_Load_finish, LoadFinish_Click, tmp);
			UiTransmit.msInst.Trans2Main (true);
        }
        else
        {
            Retn();
        }
    }

	void LoadFinish_Click(object obj)
	{
		State.msInst.SetGameState (enumGameState.GS_Main);
		Events.msInst.RemoveEventListener (tmp);
	}


    void ShowReward()
    {
        rewardPanel.SetActive(true);
        itemContainer.SetData(mData.dropList.ToArray());

        rewardEcptBgPanel.transform.localScale = Vector3.one * 0.01f;
        iTween.ScaleTo(rewardEcptBgPanel, iTween.Hash("scale", Vector3.one, "easeType", iTween.EaseType.linear, "time", 0.15f));

    }

    void ShowStrength()
    {
       StrengthenUi strengthenComp = UiTransmit.msInst.GetStrengthenTran().gameObject.GetComponent<StrengthenUi>();

	   strengthenComp.isPve = false;
       // The strengthen screen's return button ends in confirmBtnClick, so the loss path also
       // exits through Retn.
       strengthenComp.retnBtnRes = retnBtnRes;

       string strRes = Utility.GetFormatString(300116, new object[] { "[00FF00]" + mData.selfCredits.ToString() + "[-]" }) + " ";

       strRes += Utility.changeEnterString(Utility.GetFormatString(300117, new object[] { mData.leftTeamName, "[00FF00]" + mData.teamCredits.ToString() + "[-]" }) + " ");

	   if (mData.otherTeamCredits > 0)
	   {
		   strRes += Utility.changeEnterString(Utility.GetFormatString(300117, new object[] { mData.rightTeamName, "[00FF00]-" + mData.otherTeamCredits.ToString() + "[-]" }));
	   }
	   else
	   {
		   strRes += Utility.changeEnterString(Utility.GetFormatString(300117, new object[] { mData.rightTeamName, "[00FF00]" + mData.otherTeamCredits.ToString() + "[-]" }));
	   }

       strengthenComp.gameObject.SetActive(true);

    }

    void retnBtnRes()
    {
        confirmBtnClick();
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_PVPCreditsResult_Get, getData, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
        CancelInvoke("NumberScrollTick");

        if (null != objWinTmp)
		{
			UnityEngine.Object.Destroy(objWinTmp);
			objWinTmp = null;
		}
    }

    void NumberScrollTick()
    {
        // Each tick advances the experience count and shows it with a plus sign. The first tick
        // that finds the count finished shows clickDescObj and drops the scroll, so that step
        // happens once.
        if (mExpScroll != null && !mExpScroll.IsEnd())
        {
            mExpScroll.Update();
            expObj.text = "+" + mExpScroll.GetBaseNum().ToString();
        }
        else
        {
            if (mExpScroll != null)
            {
                clickDescObj.SetActive(true);
            }

            mExpScroll = null;
        }

        if (mLvScroll != null && !mLvScroll.IsEnd())
        {
            mLvScroll.Update();
            expProgressObj.Value = getCurExp(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum()) / getMaxExp(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum());
            levelObj.text = getCurLevel(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum()).ToString();
        }
        else
        {
            mLvScroll = null;
        }
    }

    float getMaxExp(float baseNum, float maxNum)
    {
        // The test RoleInfo.exp - maxNum + baseNum asks whether the part of the gain not yet
        // counted still reaches back into the previous level. With exp 30, a gain of 100 and base
        // 0 the result is -70, so the previous level applies. At base 70 the result is 0, so the
        // current level's ExpCount applies.
        if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0)
        {
            return (float)RoleManager.msInst.RoleInfo.ExpCount;
        }
        else
        {
            return (float)RoleManager.msInst.RoleInfo.lastLevelExp;
        }
    }

    float getCurExp(float baseNum, float maxNum)
    {
        if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0)
        {
            return (float)RoleManager.msInst.RoleInfo.exp - maxNum + baseNum;
        }
        else
        {
            // Continuing the example with lastLevelExp 200: base 0 gives 200 + 30 - 100 = 130 of
            // 200, shown on level - 1.
            return (float)RoleManager.msInst.RoleInfo.lastLevelExp + (float)RoleManager.msInst.RoleInfo.exp - maxNum + baseNum;
        }
    }

    int getCurLevel(float baseNum, float maxNum)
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

    void StartScrollNum()
    {

        // The last target is reset before each call, so the equal branch in ScrollExpNum is taken
        // only for a gain of 0, which gives a 0-to-0 scroll.
        mExpLastTarget = 0;
        ScrollExpNum(0, mData.exp, 30);

        mLvLastTarget = 0;
        // Both scrolls run 30 steps toward mData.exp: the experience count starts from 0 and the
        // level scroll from mLvBegin.
        ScrollLvNum(mLvBegin, mData.exp, 30);
        
    }

    void ScrollExpNum(int Basenum, int TargetNum, int Framecount)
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

    void ScrollLvNum(int Basenum, int TargetNum, int Framecount)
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


}
