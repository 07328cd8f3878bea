/*
 * Extension method on MailUi that shows the current tutorial step in the tutorial UI when a
 * tutorial has been triggered.
 */
using UnityEngine;
/// <summary>
/// 邮件新手引导
/// </summary>
public static class MailUiTutorialEx
{
    public static void UpdateTutorialData(this MailUi mailUi)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
            TutorialUi setUI = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>() as TutorialUi;
            setUI.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }


}
