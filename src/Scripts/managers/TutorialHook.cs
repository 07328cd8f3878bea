/*
 * Holds two steps shared by the per-screen tutorial hooks, both acting on the TutorialUi component
 * fetched from UiTransmit on every access. ShowNow displays the current step only when a tutorial
 * has triggered. ClickOne either advances the overlay or finishes the step found by keyStep.
 */
using UnityEngine;

// 各界面引导钩子共用的两步: 显示当前引导, 处理引导目标按钮的点击
public static class TutorialHook
{
    public static TutorialUi Ui
    {
        get { return UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>(); }
    }

    //有触发的引导时显示当前引导步骤
    public static void ShowNow()
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
            Ui.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }

    //点中引导目标则推到下一步, 点了别处则结束该步
    public static void ClickOne(tk2dUIItem clicked, tk2dUIItem target, string keyStep)
    {
        // A null click never advances, even when the target is null.
        if (clicked != null && clicked == target)
        {
            Ui.ShowNext();
        }
        else
        {
            TutorialStep step = TutorialManager.msInst.QueryByKeyStep(keyStep);
            TutorialManager.msInst.SetFinishStep(step.mStepConfig.id, true, false, true);
            Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
        }
    }
}
