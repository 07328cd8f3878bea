/*
 * Lists all shop items and gift items in one sorted, two-row scrolling grid and opens the quantity
 * popup for a tapped cell. UpdateData rebuilds the shared list from ShopManager. It runs on Awake,
 * on enable, on each timer tick and on each role-info event. The grid then pulls cells through
 * GridCellForIndex, which uses the same row-plus-column mapping as cell taps. ShowQunitityUi fills
 * the popup and computes its cap, and a confirmed popup is forwarded to actionDelegate with the
 * chosen item and count.
 */
using System.Collections.Generic;

using UnityEngine;
public delegate void MallShopUiActionDelegate(MallShopUi shop, object item, int quantity);

public class MallShopUi : MonoBehaviour
{
	public tk2dUIGridView gridView;
	
	public MallQuantityUi mallQunitityUi;
	
	public MallShopUiActionDelegate actionDelegate;
	
	public ShopLibrary mShopLibaray;
	
	private object mCurBuyItem;
	
	private int selectedIndex = -1;
	
	private ShopAndGiftItemUISorter shopadngiftSort = new ShopAndGiftItemUISorter();
	
 	/// <summary>
 	/// Shop items and gift items mixed together, in sorter order; list index i sits at row i % 2,
 	/// column i / 2.
 	/// </summary>
 	private List<object> list = new List<object>();
	void Awake()
	{
		gridView.cellTempObj.SetActive(false);
		
		gridView.cellDelegate = GridCellForIndex;
		gridView.cellClickedDelegate = GridCellTouched;
		
		mallQunitityUi.actionDelegate = QuantityUiCallback;
		
		UpdateData();
	}
	void OnEnable()
	{
		UpdateData();
		TimerUtility.msInst.AddTimer( -1, -1, 0, 0, 1, new TimerLsn( TimeRes ), true );
		Events.msInst.AddEventListener( enumGameEvent.GE_ROLE_INFO, UpdateVipRes,this );
		
	}
	
	void TimeRes()
	{
		UpdateData();
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
		TimerUtility.msInst.RemoveTimer( new TimerLsn ( TimeRes ) );
	}
	
	void UpdateVipRes (object param)
	{
		UpdateData();
	}

	void UpdateData()
	{
		list.Clear();
		mShopLibaray = ShopManager.msInst.ShopItemLibray;
		foreach(ShopItem item in ShopManager.msInst.ShopItemLibray.mShopItems)
		{
			list.Add(item);
		}
		
		foreach(ShopGiftItem item in ShopManager.msInst.GiftLibrary.mGiftItems)
		{
			list.Add(item);
		}
		
		list.Sort(shopadngiftSort);
		
		gridView.numberOfRows = 2;
		// Columns are the item count halved and rounded up, e.g. 5 items give 3 columns and one
		// empty slot.
		gridView.numberOfCols = (list.Count % 2 == 0) ? (list.Count/2) : (list.Count/2 + 1);
		gridView.ReloadData();
	}
	
	public void UpdateDataHoldOffset()
	{
		// The grid Value is saved and written back, so a refresh keeps the scroll position.
		float dataValue = gridView.Value;
		UpdateData();
		gridView.Value = dataValue;
	}

	tk2dUIGridViewCell GridCellForIndex(tk2dUIGridView gridView, int row, int col)
	{
		MallShopCellUi cell = gridView.DequeueCell() as MallShopCellUi;
		if (null == cell)
		{
			GameObject obj = Instantiate(gridView.cellTempObj) as GameObject;
			obj.SetActive(true);
			cell = obj.GetComponent<MallShopCellUi>();
			cell.actionDelegate = MallShopCellAction;
		}
		// 单数个时最后一格空着
		int index = row + col * 2;
		cell.gameObject.SetActive(index < list.Count);
		if (index < list.Count) cell.SetUIData( list[index]);
		return cell;
	}
	
	void GridCellTouched(tk2dUIGridView gridView, tk2dUIGridViewCell cell)
	{
		// A visible sold-out marker blocks buying and shows alert 100114 instead.
		if(!(cell as MallShopCellUi).selloutObj.activeSelf)
		{
			MallShopCellAction(cell as MallShopCellUi);
		}
		else
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100114);
		}
	}
	
	public void SetShowSel(int itemid)
	{
		BagItem bagitem = new BagItem((uint)itemid);
		
		for(int i = 0;i<ShopManager.msInst.ShopItemLibray.GetItemCount();i++)
		{
			ShopItem item = ShopManager.msInst.ShopItemLibray.GetItemAtIndex(i);
			if(null != item && item.Id == bagitem.LinkId)
			{
				// Scrolls to the column equal to the item's index in the shop library; if several
				// items match, the last one wins.
				gridView.ScrollToCol(i);
			}
		}
	}
	
	private void MallShopCellAction(MallShopCellUi cell)
	{
		selectedIndex = cell.Row + cell.Col * 2;
		object item = list[selectedIndex];
		
		ShowQunitityUi(item);
	}

	private void ShowQunitityUi(object item)
	{
		mCurBuyItem = item;
		
		ShopItem shopItem = item as ShopItem;
		ShopGiftItem giftItem = item as ShopGiftItem;
		// The buy count comes from the log under the item's Id; no log means 0.
		ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(shopItem != null ? shopItem.Id : giftItem.Id);
		
		int buyTimes = null != log ? log.times : 0;
		
		mallQunitityUi.BuyShopItem = item;
		
		mallQunitityUi.shopItem = shopItem;
		mallQunitityUi.giftItem = giftItem;
		
		if (null != shopItem)
			mallQunitityUi.PriceId = shopItem.PriceId;
		else
			mallQunitityUi.PriceId	= giftItem.PriceId;
		
		mallQunitityUi.lblName.text = (shopItem != null ? shopItem.Name : giftItem.Name);
		
		mallQunitityUi.descObj.text = (shopItem != null ? shopItem.Desc : giftItem.Desc);
		UIUtility.SetHeadSpriteName(mallQunitityUi.iconObj, (shopItem != null ? shopItem.Head : giftItem.Head), EItemPrimaryType.Prop, true );
		mallQunitityUi.QuantityValue = 1;
		
		// The cap starts as the remaining buys (MaxBuyTimes 10 with 3 bought gives 7), as 99 when
		// MaxBuyTimes is not positive, or as the gift's BuyTimes. It is then lowered to what money
		// affords and to at most 99.
		mallQunitityUi.maxQuantity = shopItem != null ? shopItem.MaxBuyTimes > 0 ? shopItem.MaxBuyTimes - buyTimes : 99 : giftItem.BuyTimes ;
		int countMoneyBuy = shopItem != null ? shopItem.getCanBuyCountByMoney() :giftItem.moneyBuyCount ;
		mallQunitityUi.maxQuantity = mallQunitityUi.maxQuantity < countMoneyBuy ? mallQunitityUi.maxQuantity : countMoneyBuy;
		if( mallQunitityUi.maxQuantity > 99 )
			mallQunitityUi.maxQuantity = 99;
		// Setting the count again refreshes the popup's price label and currency icon for the
		// newly assigned item.
		mallQunitityUi.QuantityValue = 1;
		
		mallQunitityUi.gameObject.SetActive(true);
	}
	
	public void MallShowBuy(int itemid)
	{
		BagItem bagItem = new BagItem((uint)itemid);
		ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById((int)bagItem.LinkId);
		
		ShowQunitityUi(shopItem);
	}

	void QuantityUiCallback(MallQuantityUi quantity ,MallQuantityUiAction action)
	{
		if( action == MallQuantityUiAction.Confirm )
		{
			int buyNum = quantity.QuantityValue;
			if (null != actionDelegate)
			{
 				actionDelegate(this, mCurBuyItem, buyNum);
			}
		}
		// The popup closes on both Confirm and Cancel.
		mallQunitityUi.gameObject.SetActive(false);
	}
}
