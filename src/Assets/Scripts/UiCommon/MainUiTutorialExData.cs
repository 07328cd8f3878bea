/*
 * Tutorial hooks for MainUi. The current step's identifier picks which button the guide points at,
 * and that button's box centre and size go to the tutorial manager. A click listener is registered
 * under the owner tmp, which ClearTutorialData removes.
 */
using UnityEngine;

public static partial class MainUiTutorialEx
{
    public static void ClearTutorialData(this MainUi ui)
    {
        Events.msInst.RemoveEventListener(tmp);
    }

    //手指指向当前引导的按钮, 监听点击推动引导
    public static void UpdateTutorialData(this MainUi ui)
    {
        TutorialStep step = TutorialManager.msInst.NowTutorialStep;
        // An identifier ending in _Activity targets the activity button and one ending in _Main
        // targets the menu switch item; any other step, or no step, skips the pointer update.
        tk2dUIItem target = step == null ? null : step.Identify.EndsWith("_Activity") ? ui.btnActivity
            : step.Identify.EndsWith("_Main") ? ui.menuUi.switchUiItem : null;
        if (target != null)
        {
            Vector3 pos = target.GetBoxCenter();
            TutorialManager.msInst.UpdateTutorialData(step.Identify, pos, new Vector3(target.GetBoxWidth(), target.GetBoxHeight(), 0), pos);
        }
        Events.msInst.AddEventListener(enumGameEvent.GE_UIItem_Click, ui.OnUIItemClick, tmp);
        TutorialHook.ShowNow();
    }

    static void OnUIItemClickOne(MainUi ui, tk2dUIItem clicked, tk2dUIItem target, string keyStep)
    {
        TutorialHook.ClickOne(clicked, target, keyStep);
    }
}
