/*
 * ClearTutorialData for TutorialBattlePic has an empty body; calling it changes nothing.
 */
using UnityEngine;

public static class TutorialBattlePicTutorialEx
{
	public static void ClearTutorialData(this TutorialBattlePic ui)
	{
	
	}
}
