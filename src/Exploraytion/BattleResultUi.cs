/*
 * Shows the end-of-battle screen. Init branches on the response's win flag. On a win it plays a
 * sound, loads a star effect and, after 1.75 seconds, ShowContent reveals the result-type panel
 * and the rewards. On a loss it passes the result to the strengthen panel and gives it retnBtnRes,
 * so that panel's return action also ends in Retn. Retn advances tutorial steps, hides this
 * object, and then either moves to the main screen and restores the game state through LoadFinish
 * or only broadcasts the end-battle event.
 */
using UnityEngine;
using StorageNP;
using ChapterNP;

public class BattleResultUi : MonoBehaviour
{

    public GameObject[] resultTypeObjs;
    public GameObject contentObj;
    public ItemContainer rewardItemContainer;
    public GameObject effObj;
    public GameObject effObj2;
    public tk2dUIItem mReturnbtn;
    /// <summary>
    /// Holds the one victory effect loaded by ShowEff; OnDisable and OnDestroy unload it and set it
    /// to null, so a later call does not unload it again.
    /// </summary>
    private Effect objWinTmp = null;

    private BattleResultData mBattleResultData;
    string winSound = "sound_zdsl";
    string failureSound = "sound_zdsb";
	public BattleResultUi()
	{
	}
    /// <summary>
    /// Key for the load-finished listener added in levelUpClickRes; LoadFinish and LoadFinish_Click
    /// remove the listeners registered under it.
    /// </summary>
    private static string tmp = "battleresultui";
    void Start()
    {
        mReturnbtn.OnClick += OnReturnClick;
    }

    void OnDisable()
    {
        this.ClearTutorialData();
        if (null != objWinTmp)
        {
            Effect.UnLoad(objWinTmp);
            objWinTmp = null;
        }
    }

    void OnDestroy()
    {
        // The result data exists only after Init, so it is disposed only when set.
        if (mBattleResultData != null)
		{
			mBattleResultData.Dispose();      
		}
        mBattleResultData = null;

        if (null != objWinTmp)
        {
            Effect.UnLoad(objWinTmp);
            objWinTmp = null;
        }
    }

    public void Init(BattleResultData battleResultData)
    {
        this.mBattleResultData = battleResultData;
        // An iswin value of 1 counts as a win; any other value takes the failure path.
        if (mBattleResultData.battleResposeData.iswin == 1)
        {
            Audio.msInst.PlayAudioEffect(winSound);
            // The content stays hidden until ShowContent runs after the effect.
            contentObj.SetActive(false);

            effObj.SetActive(true);
            effObj2.SetActive(true);
            ShowEff(mBattleResultData.battleResposeData.star, mBattleResultData.resultType == EBattleResultType.Pve_Tutorial);

            // Cancelling first keeps a repeated Init from queuing a second ShowContent.
            CancelInvoke("ShowContent");
            Invoke("ShowContent", 1.75f);
		}
        else
        {
            Audio.msInst.PlayAudioEffect(failureSound);
            contentObj.SetActive(false);

            effObj.SetActive(false);
            effObj2.SetActive(false);

            // The strengthen panel is found through UiTransmit; setting retnBtnRes lets its return
            // action call back into OnReturnClick.
            StrengthenUi strengthenUi = (UiTransmit.msInst.GetStrengthenTran() as Component).gameObject.GetComponent<StrengthenUi>();
            strengthenUi.isPve = true;
            strengthenUi.retnBtnRes = retnBtnRes;
            (strengthenUi as Component).gameObject.SetActive(true);
            strengthenUi.SetData(mBattleResultData);
        }
    }

    //胜利特效后显示结算内容: 类型, 奖励
    void ShowContent()
    {
        contentObj.SetActive(true);
        for (int i = 0; i < resultTypeObjs.Length; i++)
        {
            // Only the object whose position equals resultType's enum value is active; a
            // resultType of value 1 activates resultTypeObjs[1] and hides the rest.
            resultTypeObjs[i].SetActive(i == (int)mBattleResultData.resultType);
        }
        rewardItemContainer.SetData(mBattleResultData.rewardList);
    }
    public void ShowEff(int star, bool isPveTutorial = false)
    {
        // A star count of 0 is shown as three stars, so both the effect asset and the star sound
        // use the three-star variant.
        if (star == 0)
        {
            star = 3;
        }
        // Tutorial battles load an asset with a different name suffix and place it under effObj2
        // instead of effObj.
        if (isPveTutorial)
        {
            objWinTmp = Effect.Load("UI/Ani/zhandoushengli", star + "kexing2");
            objWinTmp.transform.parent = effObj2.transform;
        }
        else
        {
            objWinTmp = Effect.Load("UI/Ani/zhandoushengli", star + "kexing");
            objWinTmp.transform.parent = effObj.transform;
        }
        // Resetting the local position puts the effect at its parent's origin.
        objWinTmp.transform.localPosition = Vector3.zero;
        if (star > 0)
        {
            Audio.msInst.PlayAudioEffect("sound_win_star" + star);
        }
        
    }

    /// <summary>
    /// Level-up popup callback that clears itself first so it fires once. If a game system was
    /// unlocked, it finishes the tutorial steps, hides this UI and goes to the main screen;
    /// otherwise it returns as usual.
    /// </summary>
    private void levelUpClickRes(EGameSystem gameSystem)
    {
        UiTransmit.msInst.GetAlertUi().levelUpItem.levelUpClickRes = null;
        if (gameSystem != EGameSystem.None)
        {
            HeroListUI.isReset = true;
            if (TutorialManager.msInst.ContainTutorialStep("Jump_Battle_Retn"))
            {
                TutorialManager.msInst.ContinueTutorial();
                var step = TutorialManager.msInst.QueryByKeyStep("Jump_Battle_Equip");
                // The step found by key is marked finished by its config id.
                TutorialManager.msInst.SetFinishStep(step.mStepConfig.id, true, false, true);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
            }
            this.gameObject.SetActive(false);
            // The listener is registered before the transition starts, so LoadFinish_Click can
            // handle the transition's load-finished event.
            Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinish_Click, tmp);
            UiTransmit.msInst.Trans2Main(true);
        }
        else
        {
            Retn();

        }
    }

    void ShowLevelUp()
    {
        // The popup's click callback is set before showing it, so the choice comes back to
        // levelUpClickRes.
        UiTransmit.msInst.GetAlertUi().levelUpItem.levelUpClickRes = levelUpClickRes;
        UiTransmit.msInst.GetAlertUi().levelUpItem.Show();
    }

    void LoadFinish_Click(object obj)
    {
        State.msInst.SetGameState(enumGameState.GS_Main);
        Events.msInst.RemoveEventListener(tmp);
    }

    void retnBtnRes()
    {
        OnReturnClick();
    }

    void OnReturnClick()
    {
        Retn();
    }

    void Retn()
    {
        if (TutorialManager.msInst.ContainTutorialStep("Jump_Battle_Retn"))
        {
            TutorialManager.msInst.ContinueTutorial();

        }
        if (TutorialManager.msInst.ContainTutorialStep("Instance_2_Win_Continue")
            && mBattleResultData.battleResposeData.iswin == 1)
        {
            // On a win, returning also advances the tutorial's continue step for the second
            // instance.
            this.Instance2WinClick(this.mReturnbtn);
        }
        this.gameObject.SetActive(false);

        // Players past instance 3, or at role level 2 or above, go to the main screen and restore
        // the state. For example, last instance 2 at level 1 only dispatches GE_End_Battle.
        if (PveManager.msInst.LastDoingInstanceId > 3 || RoleManager.msInst.RoleInfo.level >= 2)
        {
            UiTransmit.msInst.Trans2Main(true);
            LoadFinish(null);
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_End_Battle, null);
        }
    }

    void LoadFinish(object param)
    {
        // If the previous state is not GS_ISel and the hard-chapter tutorial step is pending, the
        // game is forced to GS_Main; otherwise the previous state is popped.
        if (State.msInst.GetLastState() != enumGameState.GS_ISel && TutorialManager.msInst.ContainTutorialStep("HardChapter_Hard"))
        {
            State.msInst.SetGameState(enumGameState.GS_Main);
        }
        else
        {
            State.msInst.PopState();
        }
        Events.msInst.RemoveEventListener(tmp);
    }
	
}
