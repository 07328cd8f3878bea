/*
 * Fills an equipment cell of the selection grid, or hides it for a null item. It sets head, level,
 * name, quality and state text; quality and state read the item as a BagEquipItem.
 */
using UnityEngine;

public class SelectGridViewEquipCell : SelectGridViewCell 
{
	public tk2dSprite sprHead;
	public tk2dSprite sprLocked;
	public tk2dSprite sprLevelBg;

	public tk2dUILabel lblState;
	public tk2dUILabel lblQuality;
	public tk2dUILabel lblLevel;
	public tk2dUILabel lblName;

	public override void SetUIData(BagItem item)
	{
		if (item != null)
		{
			this.gameObject.SetActive(true);

			BagEquipItem equipItem = item as BagEquipItem;

			UIUtility.SetHeadSpriteName(sprHead, item.id, true);
			lblLevel.text = item.level.ToString();
			lblQuality.text = Utility.getDescFromDef(200063) + ":" + (item as BagEquipItem).Quality;
			lblName.text = item.Name;
			lblState.text = UIUtility.GetEquipStateDesc(item as BagEquipItem);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
}
