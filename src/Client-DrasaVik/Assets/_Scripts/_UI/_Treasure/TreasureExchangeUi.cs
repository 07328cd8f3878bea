/*
 * Exchange dialog for one TreasureItem. While enabled it listens for GE_TREASURE_GET, which closes
 * it, and GE_ITEM_CHANGE, which redraws it from the stored item. The exchange button either shows
 * a shortage prompt or sends RequestTreasureExchange with the item's marketIndex and id.
 */
using UnityEngine;

public class TreasureExchangeUi : MonoBehaviour 
{
	public tk2dUIItem closeBtn;	
	public tk2dUIItem exchangeBtn;	
	public tk2dUILabel buyDescObj;
	public tk2dUILabel priceObj;
	public tk2dSprite iconObj;

	public BagItemInfoUi infoUi;
	
	private TreasureItem mItem;
	public string warningSound = "sound_tongyong_6";
	public string sureBuyItemSound = "sound_tongyong_1";
	
	void Start()
	{
		closeBtn.OnClick += closeBtnClick;
		exchangeBtn.OnClick += exchangeBtnClick;
	}
	
	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_TREASURE_GET, TreasureExchangeRes, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, ItemChangeRes, this);
	}
	void OnDisable()
	{
		// A single call removes both listeners added in OnEnable.
		Events.msInst.RemoveEventListener(this);
	}
	
	void TreasureExchangeRes(object param)
	{
		this.gameObject.SetActive(false);
	}
	
	void ItemChangeRes(object obj)
	{
		SetData (mItem);
	}
	
	void closeBtnClick()
	{
		this.gameObject.SetActive(false);
	}

	void exchangeBtnClick ()
	{
		// Two specific material ids get their own prompts; any other material is named in alert
		// message 100080.
		if (!mItem.isMaterialEnough) {
			if(mItem.material_id == 6000001)
			{
				UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
			}
			else if(mItem.material_id == 6000002)
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_CancelPay, null);
			}
			else
			{
				UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100080, null, mItem.materialConfigItem.itemConfig.name);
			}
			Audio.msInst.PlayAudioEffect(warningSound);
		} else {
			Audio.msInst.PlayAudioEffect(sureBuyItemSound);
			TreasureManager.msInst.RequestTreasureExchange(mItem.marketIndex,mItem.id);
		}
	}
	
	public void SetData(object data) {
		mItem = data as TreasureItem;
		if (mItem != null) {
			iconObj.scale = UIUtility.getIconVector3FromId(mItem.material_id);
			iconObj.SetSprite(UIUtility.getIconNameFromId(mItem.material_id));
			// The price is plain when the bag holds enough material, and wrapped in color markup
			// when it does not.
			if(mItem.isMaterialEnough)
			{
				priceObj.text = mItem.materialConfigItem.needCount.ToString();
			}
			else
			{
				priceObj.text = "[D95E51]" + mItem.materialConfigItem.needCount.ToString() +"[-]";
			}
			buyDescObj.text = "[A75C26]" + Utility.GetFormatString (300067,"[-][FFFFFF] " + mItem.num + " [-][A75C26]")+"[-]";
			// The info panel gets the bag entry for the reward item id, which is null if the bag
			// does not hold it.
			BagItem lossItem = BagManager.msInst.GetItemById ((uint)mItem.item);
			infoUi.SetData (lossItem);
		}
    }
	
}
