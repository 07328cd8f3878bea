/*
 * Item cell showing one reward: a null item leaves it unchanged; otherwise it sets the head sprite
 * to 0.45 scale and labels the item name and count.
 */
using UnityEngine;

public class IsletRewardCellUI : BaseItem 
{
	public tk2dSprite headSprite;
	public tk2dUILabel itemInfoLabel ;
	
	public override void SetData(object data)
	{
		IsletRewardInfo info = (IsletRewardInfo)data;
		if (info == null)
		{
			return;
		}
		
		headSprite.transform.localScale = new Vector3 (0.45f,0.45f,1f);
		UIUtility.SetHeadSpriteName(headSprite, info.ItemID);
		string  itemName = ConfigMgr.Instance.ItemItem.configs [info.ItemID].name;
		itemInfoLabel.text =  itemName  + "    x" + info.Num.ToString();
	}
}
