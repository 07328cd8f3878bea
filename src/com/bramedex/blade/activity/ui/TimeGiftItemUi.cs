/*
 * Shows one shop gift (icon, name, description, price and limit text), or hides itself when the
 * data is not a ShopGiftItem. Its button switches the game to the mall state.
 */
using UnityEngine;

public class TimeGiftItemUi : BaseItem
{
	public tk2dSprite iconSprite;
	
	public tk2dUILabel nameTextMesh;
	public tk2dUILabel limitTextMesh;
	public tk2dUILabel descTextMesh;
	public tk2dUILabel priceTextMesh;

	public tk2dUIItem enterBtn;
	
	ShopGiftItem item;
	
	void Start()
	{
		enterBtn.OnClick += enterBtnClick;
	}
	
	public override void SetData(object data)
	{
		item = data as ShopGiftItem;
		if(item != null){
			gameObject.SetActive(true);
			iconSprite.SetSprite(item.Head);
			nameTextMesh.text = item.Name;
			descTextMesh.text = item.Desc;
			priceTextMesh.text = item.PriceDesc;
			limitTextMesh.text = item.LimitDesc;
		}else{
			gameObject.SetActive(false);
		}
	}
	
	public override void SetSelected()
	{
		
	}
	
	private void enterBtnClick()
	{
	   State.msInst.SetGameState( enumGameState.GS_MALL );	
	}
}
