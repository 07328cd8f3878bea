/*
 * Popup for choosing how many of one shop item or gift item to buy. The shop panel assigns
 * shopItem or giftItem, PriceId and maxQuantity, then sets QuantityValue. Every write to
 * QuantityValue refreshes the count label, the total price and the currency icon. The step buttons
 * keep the count within 1..maxQuantity, and Confirm or Cancel is reported through actionDelegate.
 * While the popup is enabled, a timer hides it once a gift item leaves its sale window.
 */
using UnityEngine;

public enum MallQuantityUiAction
{
	Cancel = 0,
	Confirm = 1
}

public delegate void MallQuantityUiActionDelegate(MallQuantityUi quantity, MallQuantityUiAction action);

public class MallQuantityUi : MonoBehaviour 
{
	public tk2dUILabel lblName;
	public tk2dUILabel lblValue;
	public tk2dUILabel descObj;
	public tk2dBaseSprite iconObj;
	public tk2dSprite sprPriceIcon;
	public tk2dUILabel lblPrice;
	
	public MallQuantityUiActionDelegate actionDelegate;
	
	private object mBuyShopItem;
	public object BuyShopItem
	{
		get { return mBuyShopItem; }
		set { mBuyShopItem = value; }
	}
	
	public int PriceId = 0;
	
	public ShopItem	shopItem;
	public ShopGiftItem	giftItem;
	
	/// <summary>
	/// Upper bound for the step buttons; the shop panel overwrites the 99 default before each
	/// showing.
	/// </summary>
	public int maxQuantity = 99;
	private int quantity = 1;
	public int QuantityValue
	{
		set
		{
			quantity = value;
			lblValue.text = quantity.ToString();
			
			int price = GetBuyPrice(quantity);
			BagItem bagItem = BagManager.msInst.GetItemById((uint)PriceId);
			// The total gets a colour tag when the bag holds no item with id PriceId, or holds
			// fewer than the price.
			if (null == bagItem || bagItem.num < price)
			{
				lblPrice.text = "[D95E51]" + price.ToString() + "[-]";
			}
			else
			{
				lblPrice.text = price.ToString();
			}
			
			sprPriceIcon.SetSprite(UIUtility.getIconNameFromId(PriceId));
		}
		get { return quantity; }
	}

	void OnEnable ()
	{
		//设置timer
		TimerUtility.msInst.AddTimer( -1, -1, 0, 0, 0, new TimerLsn( TimeRes ), true );
	}
	
	void OnDisable ()
	{
		TimerUtility.msInst.RemoveTimer( new TimerLsn ( TimeRes ) );
	}
	
	void TimeRes()
	{
		if( giftItem != null&&!Utility.isBetweenTime( giftItem.StartTime, giftItem.StopTime ) )
			gameObject.SetActive(false);
	}
	
	public int GetBuyPrice(int quan)
	{
		int price = 0;
		if ( shopItem != null )
		{
			ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(shopItem.Id);
			int times = null != log ? log.times : 0;

			// Each unit is priced at its own purchase count: with 3 earlier buys and quan 2, the
			// sum is GetPriceWithTimes(4) + GetPriceWithTimes(5).
			for (int i=1; i<=quan; ++i)
			{
				price += shopItem.GetPriceWithTimes(times + i);
			}
		}
		else
		{
			// Gift items have a flat price, so the quantity only multiplies it; giftItem must be
			// non-null on this path.
			price = giftItem.Price * quan;
		}

		return price;
	}
	
	void OnAdd1Click()
	{
		if (this.quantity + 1 < maxQuantity)
		{
			this.QuantityValue = this.quantity + 1;
		}
		else
		{
            // At or past the cap, the count is pinned to maxQuantity, e.g. 98 with cap 99 becomes
            // 99; a cap of 0 gives 1 instead.
            this.QuantityValue = maxQuantity == 0 ? 1 : maxQuantity;
		}

		
	}
	
	void OnAdd10Click()
	{
		if (this.quantity + 10 < maxQuantity)
		{
			this.QuantityValue = this.quantity + 10;
		}
		else
		{
            this.QuantityValue = maxQuantity == 0 ? 1 : maxQuantity;
		}
	}
	
	void OnSub1Click()
	{
		if (this.quantity - 1 > 0)
		{
			this.QuantityValue = this.quantity - 1;
		}
	}
	
	void OnSub10Click()
	{
		if (this.quantity - 10 > 0)
		{
			this.QuantityValue = this.quantity - 10;
		}
		else
		{
            // Going below 1 clamps to 1, e.g. a count of 10 becomes 1.
            this.QuantityValue = 1;
		}
	}
	
	void OnCancelClick()
	{
        if (actionDelegate != null)
        {
            actionDelegate(this, MallQuantityUiAction.Cancel);
        }
        else
        {
            // With no listener, Cancel sets the count to the cap.
            this.QuantityValue = maxQuantity;
        }
	}
	
	void OnConfirmClick ()
	{
		if (QuantityValue > 0 && actionDelegate != null)
		{
			actionDelegate(this, MallQuantityUiAction.Confirm);
		}
	}
}
