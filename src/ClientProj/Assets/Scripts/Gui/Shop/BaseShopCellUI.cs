/*
 * Base for shop cells. SetShopItemInfo looks the item up in the ItemItem config and fills the
 * icon, name, price, count and an exchanged marker; an unknown id logs an error and leaves the
 * cell untouched.
 */
using UnityEngine;

public class BaseShopCellUI : BaseItem {
	[SerializeField]
	public tk2dUILabel nameLabel;
	[SerializeField]
	public tk2dUILabel itemPriceLabel;
	[SerializeField]
	public tk2dSprite itemSprite;
	[SerializeField]
	public tk2dSprite iconSprite;
    [SerializeField]
    public tk2dUILabel numLabel;
    [SerializeField]
    public GameObject itemObject;

	public BaseShopCellUI() {
	}

	protected void SetShopItemInfo(int _id, int _num, int _price, int iconType ,int _exchanged , int _maxPrice ){
		if(!ConfigMgr.Instance.ItemItem.configs.ContainsKey(_id)) {
			Debug.LogError("下标为："+_id+"  的物品不存在");
			return;
		}
		ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[_id];
		UIUtility.SetHeadSpriteName(itemSprite, config.head, EItemPrimaryType.Equip, true, UIUtility.GetFrameFromEvo(config.frame), false);
		nameLabel.text = config.name;
		// The price switches from the [FFFFFF] tag to [B04000] when _maxPrice is below it: max 100
		// with price 120 gives "[B04000]120".
		itemPriceLabel.text = (_maxPrice<_price ? "[B04000]" : "[FFFFFF]")+_price;
        UIUtility.SetHeadSpriteName(itemSprite, _id);
        itemObject.SetActive(_exchanged == 1);
        numLabel.text = "[-][FFFFFF] x" + _num + " [-]";
	}
}
