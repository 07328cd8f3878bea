/*
 * Extension hook called from IsletUI.OnDisable; its body changes nothing on the panel.
 */
using UnityEngine;

public static class IsletUITutorialEx
{
    public static void ClearTutorialData(this IsletUI ui)
    {

    }
}
