/*
 * Extension methods SelectUi calls on a timer and on disable: the update shows the current
 * tutorial step when one has been triggered, and the clear does nothing.
 */
using UnityEngine;

public static class SelectUiTutorialEx
{
    public static void ClearTutorialData( this SelectUi selectUi )
    {
    }

    public static void UpdateTutorialData( this SelectUi selectUi )
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
            TutorialUi tut = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tut.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }
}
