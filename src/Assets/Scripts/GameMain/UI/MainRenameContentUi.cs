/*
 * Deactivates the parent rename dialog when the hide animation completes; the show completion does
 * nothing.
 */
using UnityEngine;

public class MainRenameContentUi : MonoBehaviour {
	void OnAnimHideComplete()
	{
		transform.parent.gameObject.SetActive(false);
	}
	
	void OnAnimShowComplete()
	{
	}
}
