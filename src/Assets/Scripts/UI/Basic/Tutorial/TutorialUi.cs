/*
 * Declares the two callback signatures for a tutorial step, one called before its message shows
 * and one called when it is clicked.
 */
using UnityEngine;


// delegate
public delegate void TutorialUiMsgWillShowDelegate(TutorialUi tutorial,TutorialStep step);
public delegate void TutorialUiMsgClickDelegate(TutorialUi tutorial, TutorialStep step);
