/*
 * Defeat screen with two exits. Only in PVE does enabling mark the battle-fail tutorial condition
 * and possibly start its guide, and only then does disabling unmark it. Return hides the panel and
 * calls the optional callback. The hero button hides the panel and goes to the main screen; once
 * loading finishes, it sets the main state and then the hero state.
 */
using UnityEngine;

//战斗失败后的"变强"界面(prefab UI/Prefab/Strengthen): 去培养英雄, 或返回
public class StrengthenUi : MonoBehaviour
{
    public delegate void BtnClick();
    public BtnClick retnBtnRes;
    public bool isPve;
    public tk2dUIItem retnBtn;
    public tk2dUIItem heroBtn;
    public tk2dUILabel nameObj;
    /// <summary>
    /// Owner key for the one-shot load listener, which LoadFinish removes.
    /// </summary>
    private static string tmp = "strengthenui";

    void Awake()
    {
        retnBtn.OnClick += retnBtnClick;
        heroBtn.OnClick += heroBtnClick;
    }

    void OnEnable()
    {
        if (isPve)
        {
            TutorialManager.msInst.SetMeetCondition(TutorialCondition.BattleFail, "battlefail", true);
            if (TutorialManager.msInst.HaveTutorialGuild("battlefail"))
            {
                TutorialManager.msInst.StartFirstTutorialGuide(true);
            }
            TutorialHook.ShowNow();
        }
    }

    void OnDisable()
    {
        if (isPve)
        {
            TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.BattleFail, "battlefail", false);
        }
    }

    public void SetData(BattleResultData data)
    {
        nameObj.text = data.preyname ?? string.Empty;
    }

    void retnBtnClick()
    {
        gameObject.SetActive(false);
        if (retnBtnRes != null)
        {
            retnBtnRes();
        }
    }

    void heroBtnClick()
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
        // The listener is registered before Trans2Main so that it is in place when loading
        // finishes.
        Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinish, tmp);
        UiTransmit.msInst.Trans2Main(true);
    }

    void LoadFinish(object param)
    {
        Events.msInst.RemoveEventListener(tmp);
        State.msInst.SetGameState(enumGameState.GS_Main); // 英雄界面关闭后回主界面, 不回战斗
        State.msInst.SetGameState(enumGameState.GS_Hero);
    }
}
