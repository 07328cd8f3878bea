/*
 * Plays the level-up content show and hide animations and ignores any request while one is
 * running. isAnimating is cleared only in OnAnimShowComplete and OnAnimHideComplete, and the hide
 * completion also deactivates the parent popup.
 */
using UnityEngine;

public class MainLevelupContentUi : MonoBehaviour {
	public MainLevelupUi		   levelUpUi;
	bool isAnimating = false;
	
	void FinishAni(){
		levelUpUi.FinishAni();
	}

	/// <summary>
	/// 显示对话框
	/// </summary>
	public void ShowWithAnimation()
	{
		if (isAnimating)
			return;
		
		isAnimating = true;
		animation.Play("anim_alert_show");
	}
	
	/// <summary>
	/// 隐藏对话框
	/// </summary>
	public void HideWithAnimation()
	{
		if (isAnimating)
			return;
		
		isAnimating = true;
		animation.Play("anim_alert_hide");
	}
	
	void OnAnimShowComplete()
	{
		isAnimating = false;
	}
	
	void OnAnimHideComplete()
	{
		isAnimating = false;
		transform.parent.gameObject.SetActive(false);
	}
}
