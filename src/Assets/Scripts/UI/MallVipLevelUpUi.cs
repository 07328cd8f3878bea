/*
 * Shows the VIP level-up popup and sets MainUi.isOpenMaterial when market config 1 qualifies for
 * the new level. MallVipLevelUpContentUi plays show and hide animations, and it ignores new
 * requests until the completion handler for the running one clears isAnimating. Finishing the hide
 * deactivates the parent object. Show fills the text only when the popup was inactive, while
 * OnDisable acts on the flag and records the shown VIP as lastVip.
 */
using UnityEngine;

public delegate void MallVipLevelUpUiDelegate();

public class MallVipLevelUpContentUi : MonoBehaviour 
{
		private bool isAnimating = false;
	
	public void ShowWithAnimation()
	{
		if (isAnimating)
		{
			return;
		}
		
		isAnimating = true;
		
		animation.Play( "anim_alert_show" );
	}
	
	public void HideWithAnimation()
	{
		if (isAnimating)
		{
			return;
		}
		
		isAnimating = true;
		
		animation.Play( "anim_alert_hide" );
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


public class MallVipLevelUpUi : MonoBehaviour
{
	public tk2dUILabel		descObj;
	public MainLevelupContentUi	contentObj;
	public tk2dUILabel vipObj;
	
	public tk2dUIScrollableArea scrollArea;
	
	private int mVip;
	public void Show(string desc, int vip)
	{
		if (!gameObject.activeSelf)
		{
			descObj.text = "[fff8dd]"+Utility.changeEnterString(desc)+"[-]";
			gameObject.SetActive(true);
			contentObj.ShowWithAnimation();
			vipObj.text = vip.ToString();
			Vector2 contentsize = descObj.getTextSize(descObj.text);
			scrollArea.ContentLength = contentsize.y;
			scrollArea.Value = 0;
		}
		
		mVip = vip;
		ShowData();
	}

	public void OnHide()
	{
		if (gameObject.activeSelf)
		{
			contentObj.HideWithAnimation();
		}
	}
	
	void OnEnable()
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask,ETutorialUIType.VipUp);
	}
	
	void ShowData ()
	{
		MarketMarketConfig marketCfg = ConfigMgr.Instance.MarketMarket.configs[1];
		// Sets the flag when config 1's level is above the role level and its vip is within the
		// new VIP level but above the stored lastVip.
		if(marketCfg.level > RoleManager.msInst.RoleInfo.level && marketCfg.vip <= mVip && marketCfg.vip > RoleManager.msInst.RoleInfo.lastVip)
			MainUi.isOpenMaterial = true;
   	}
	
	void OnDisable ()
	{
		if(MainUi.isOpenMaterial)
		{
			UiTransmit.msInst.GetAlertUi().HideMallPurchaseAdUi();
			UiTransmit.msInst.GetAlertUi().Hide();
			State.msInst.SetGameState(enumGameState.GS_Main);
		}
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask,ETutorialUIType.VipUp);
		// After mVip is stored, a later popup flags config 1 only if its vip exceeds this level.
		RoleManager.msInst.RoleInfo.lastVip = mVip;
	}
}
