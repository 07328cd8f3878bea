/*
 * Tutorial extension hooks for DebrisJumpUI; both method bodies are empty.
 */
using UnityEngine;

public static class DebrisJumpUITutorialEx
{
    public static void ClearTutorialData(this DebrisJumpUI ui)
    {

    }

    public static void UpdateTutorialData(this DebrisJumpUI ui)
    {

    }
}
