/*
 * Extension hook called when SummonHeroUI is disabled; its body is empty.
 */
using UnityEngine;

public static class  SummonHeroUITutorialEx
{
    public static void ClearTutorialData(this SummonHeroUI ui)
    {
    }
}
