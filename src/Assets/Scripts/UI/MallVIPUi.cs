/*
 * VIP benefits viewer that pages through VIP levels from 1 up to the highest level present in the
 * VipVip config. Start and OnEnable both reset the page to the player's VIP level, raised to 1 if
 * lower, and ShowData redraws after every change.
 */
using UnityEngine;

public class MallVIPUi : MonoBehaviour
{
	public tk2dUIItem closeBtn;
	public tk2dUIItem vipBtn;
	public tk2dUILabel contentObj;
	
	public tk2dTextMesh vipObj;
	
	
	public tk2dUIItem preBtn;
	public tk2dUIItem nextBtn;
	
	public tk2dTextMesh preVipObj;
	public tk2dTextMesh nextVipObj;
	
	public tk2dUIScrollableArea scrollArea;
	
	private int vipIndex ;
	// Use this for initialization
	void Start ()
	{
		closeBtn.OnClick += closeBtnClick;
		vipBtn.OnClick += closeBtnClick;
		preBtn.OnClick += preBtnClick;
		nextBtn.OnClick += nextBtnClick;
		vipIndex = RoleManager.msInst.RoleInfo.vip;
		if(vipIndex <= 0 )
			vipIndex = 1;
		ShowData();
	}
	
	void OnEnable ()
	{
		vipIndex = RoleManager.msInst.RoleInfo.vip;
		if(vipIndex <= 0 )
			vipIndex = 1;
		ShowData();
	}
	void closeBtnClick()
	{
		gameObject.SetActive(false);
	}
	
	void preBtnClick()
	{
		if(vipIndex > 1)
			vipIndex -- ;
		ShowData();
	}
	
	void nextBtnClick()
	{
		if(ConfigMgr.Instance.VipVip.configs.ContainsKey(vipIndex + 1))// Vip_vip 从0级起
			vipIndex ++ ;
		ShowData();
	}
	
	void ShowData()
	{
		
		// The previous button hides at level 1, and the next button hides when the config has no
		// entry for the next level.
		if(vipIndex <= 1)
		{
			preBtn.gameObject.SetActive(false);
		}
		else
		{
			preBtn.gameObject.SetActive(true);
			preVipObj.text = (vipIndex - 1).ToString();
		}

		if( ConfigMgr.Instance.VipVip.configs.ContainsKey(vipIndex + 1) )
		{
			nextBtn.gameObject.SetActive(true);
			nextVipObj.text = (vipIndex+1).ToString();
		}
		else
		{
			nextBtn.gameObject.SetActive(false);
		}
		
		contentObj.text = "[fff8dd]" + Utility.changeEnterString(ConfigMgr.Instance.VipVip.configs[vipIndex].desc) + "[-]";
		vipObj.text = vipIndex.ToString();
		
		Vector2 contentsize = contentObj.getTextSize(contentObj.text);
		
		// The scroll content length follows the rendered text height, and the view resets to the
		// top.
		scrollArea.ContentLength = contentsize.y;
		scrollArea.Value = 0;
	}
	
	
}
