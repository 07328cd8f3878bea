/*
 * Extension hook called from SpecialinsUI.OnDisable; its body changes nothing on the panel.
 */
using UnityEngine;

public static class SpecialinsUITutorialEx
{
    public static void ClearTutorialData(this SpecialinsUI ui)
    {

    }
}
