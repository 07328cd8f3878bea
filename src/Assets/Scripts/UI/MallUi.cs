/*
 * Mall screen controller that switches between the hero and shop panels, runs capsule draws, and
 * turns buy and gift requests into BagManager and CapsuleManager calls. Each request first checks
 * the player's balance, then saves the ingot count in mBeginIngot, shows the loading overlay and
 * sends the request. The matching bag, capsule or error event clears the overlay and refreshes the
 * panels. Item-change events animate the ingot figure from mBeginIngot to the new balance.
 * Listeners are registered on enable and removed on disable and on destroy.
 */
using System.Collections.Generic;

using UnityEngine;

public delegate void ClickCallBack();

public class MallUi : MonoBehaviour
{
	public MallTopUi mallTopUi;
	
	public MallHeroUi mallHeroUi;
	
	public MallShopUi mallShopUi;
	
	public MallGiftUi mallGiftUi;
	
	public CapsuleUi capsuleUi;
	
	public tk2dUIItem btnClose;
	
	private MallGoodType mGoodType;

	NumberScroll mIngotScroll;
	/// <summary>
	/// Target of the previous scroll; a repeated target makes the next scroll start already at its
	/// end.
	/// </summary>
	int mLastTargetIngot;
	int mBeginIngot;
    public tk2dUIItem shopBtn;
    public tk2dUIItem heroBtn;
	void Awake()
	{
		mallShopUi.actionDelegate = MallShopUiCallback;
		mallGiftUi.actionDelegate = MallGiftUICallback;
		capsuleUi.actionDelegate = CapsuleUiCallback;
		shopBtn.OnClick += shopBtnClick;
		heroBtn.OnClick += heroBtnClick;
	}
	
	void OnEnable()
	{
		RegisterEvents();
		BagManager.msInst.RequestGiftLog();
	}
	
	void OnDestroy()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	void heroBtnClick ()
	{
		SelectedGoodType = MallGoodType.MG_HERO;
	}
	
	void shopBtnClick ()
	{
		SelectedGoodType = MallGoodType.MG_SHOP;
	}
	
	void OnDisable ()
	{
        MallUITutorialEx.ClearTutorialData(this);
		Events.msInst.RemoveEventListener (this);
		CancelInvoke( "ScrollTick" );
		// Leaving the screen resets to the hero tab and clears any loading overlay still shown.
		SelectedGoodType = MallGoodType.MG_HERO;
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, false );
	}
	void ScrollTick()
	{
		// Advances the ingot number animation one step until it reports its end.
		if( mIngotScroll != null && false == mIngotScroll.IsEnd() )
		{
			mIngotScroll.Update();
		}
	}
	void RegisterEvents()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_BUY, OnBagBuyEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_CAPSULE_OPEN, OnCapsuleOpenEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GETGIFT, OnBagGetGiftEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChangeEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, OnItemChangeEvent, this);
		// Called once directly, so the ingot scroll and the shop grid are set up without waiting
		// for an event.
		OnItemChangeEvent(null);
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, OnRoleLevelupEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MALL_SHOWITEM, OnShowItem, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);
	}
	
	public MallGoodType SelectedGoodType
	{
		get { return mGoodType; }
		set 
		{
			mGoodType = value;
			switch(mGoodType)
			{
			case MallGoodType.MG_HERO:
				mallHeroUi.gameObject.SetActive(true);
				mallShopUi.gameObject.SetActive(false);
				break;
				
			case MallGoodType.MG_SHOP:
				mallHeroUi.gameObject.SetActive(false);
				mallShopUi.gameObject.SetActive(true);
				break;
				
			// The gift tab hides both panels and refreshes the tutorial data.
			case MallGoodType.MG_GIFT:
				mallHeroUi.gameObject.SetActive(false);
				mallShopUi.gameObject.SetActive(false);
				MallUITutorialEx.UpdateTutorialData(this);
				break;
			}
		}
	}

	void OnBackClick()
	{
		State.msInst.PopState();
	}
	
	void OnTopToggleGroupChange()
	{
	}
	
	void OnShowItem( object param )
	{
 		shopBtnClick();
		
		// The event payload must be a boxed int item id.
		int itemid = (int)param;
		
		mallShopUi.MallShowBuy(itemid);
		mallShopUi.SetShowSel(itemid);
	}
	
	void OnPurchaseAdClick()
	{
		UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
	}

	void OnCaptureOneClick()
	{
		mBeginIngot = BagManager.msInst.GetIngotNum();
		CapsuleItem item = CapsuleManager.msInst.GetCapsuleItem(1);
		// Capsule 1 checks the ingot price only while leftTime is positive; otherwise the request
		// goes out without a balance check.
		if( item.leftTime > 0 && mBeginIngot < ConfigMgr.Instance.CapsulePrice.configs[1].price )
		{
			Events.msInst.DispatchEvent( enumGameEvent.GE_Alert_CancelPay, null );
			return;
		}	
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, true );
		CapsuleManager.msInst.RequestOpen(1);
	}
	
	void OnCaptureTenClick()
	{
		mBeginIngot = BagManager.msInst.GetIngotNum();
		// Capsule 2 always requires the configs[2] ingot price.
		if( mBeginIngot < ConfigMgr.Instance.CapsulePrice.configs[2].price )
		{
			Events.msInst.DispatchEvent( enumGameEvent.GE_Alert_CancelPay, null );
			return;
		}	
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, true );
		CapsuleManager.msInst.RequestOpen(2);
	}
	
	void OnCaptureTen_Money_Click()
	{
		mBeginIngot = BagManager.msInst.GetMoneyNum();
		if( mBeginIngot < ConfigMgr.Instance.CapsulePrice.configs[4].price )
		{
			UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
			return;
		}	
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, true );
		CapsuleManager.msInst.RequestOpen(4);
	}
	
	void OnCaptureOne_Money_Click()
	{
		mBeginIngot = BagManager.msInst.GetMoneyNum();
		CapsuleItem item = CapsuleManager.msInst.GetCapsuleItem(3);
		// Capsule 3 skips the money check only when leftTimes is positive and leftTime is
		// negative.
		if( ! (item.leftTimes > 0 && item.leftTime < 0) 
			&& mBeginIngot < ConfigMgr.Instance.CapsulePrice.configs[3].price )
		{
			UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
			return;
		}
		
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, true );
		CapsuleManager.msInst.RequestOpen(3);
	}
	
	void CapsuleUiCallback( CapsuleUi capsule, CapsuleUiAction action )
	{
		switch(action)
		{
		case CapsuleUiAction.BuyOne:
			int id = CapsuleManager.msInst.GetCapsuleItem().id;
			CapsuleType capType = (CapsuleType)id;
			// Only BuyOne is handled. The current capsule id picks the handler, and any id other
			// than the first three types goes to the ten-draw money handler.
			if(capType == CapsuleType.One_Ingot)
				 OnCaptureOneClick();
			else if(capType == CapsuleType.Ten_Ingot)
				 OnCaptureTenClick();
			else if(capType == CapsuleType.One_Money)
				 OnCaptureOne_Money_Click();
			else 
				 OnCaptureTen_Money_Click();
			break;
		}
	}

	void MallShopUiCallback(MallShopUi shop, object item, int quantity)
	{
		ShopGiftItem giftItem;
		ShopItem shopItem = item as ShopItem;
		if( null != shopItem )
		{
			ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(shopItem.Id);
			// The price check uses the price at the next purchase count, one past the logged buys.
			int times = null != log ? log.times + 1 : 1;
			
			int price = shopItem.GetPriceWithTimes(times);
			
			// Shop items must pass both the balance check and the purchase limit check; gift items
			// only the balance check.
			if (CheckResBuyCondition(shopItem.PriceId, price, quantity) && CheckVipBuyCondition(shopItem, quantity))
			{
				mBeginIngot = BagManager.msInst.GetIngotNum();
				Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
				BagManager.msInst.RequestBuy(shopItem.Id, quantity, BuyType.Ingot);
			}
		}
		else 
		{
			giftItem = item as ShopGiftItem;

				ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(giftItem.Id);
			int times = null != log ? log.times + 1 : 1;
			
			int price = giftItem.Price;
			
			if (CheckResBuyCondition(giftItem.PriceId, price, quantity))
			{
				mBeginIngot = BagManager.msInst.GetIngotNum();
				Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
				BagManager.msInst.RequestBuy(giftItem.Id, quantity, BuyType.Ingot);
			}
		}
	}	
		
	void MallGiftUICallback(MallGiftUi gift, ShopGiftItem shopItem)
	{
		if (CheckResBuyCondition(shopItem.PriceId, shopItem.Price, 1))
		{
			mBeginIngot = BagManager.msInst.GetIngotNum();
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
			BagManager.msInst.RequestGetGift(shopItem.Id);		
		}
	}

	bool CheckResBuyCondition(int priceId, int priceNum, int quantity)
	{
		// The total is unit price times quantity. Id 6000001 is checked against money and 6000002
		// against ingots; any other id passes without a check.
		int price = priceNum * quantity;
		bool retValue = true;
		if (priceId == 6000001)
		{
			retValue = BagManager.msInst.GetMoneyNum() >= price;
			if (!retValue)
			{
				UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
			}
		}
		else if (priceId == 6000002)
		{
			retValue = BagManager.msInst.GetIngotNum() >= price;
			if(!retValue)
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_CancelPay, null);
			}
		}
		
		return retValue;
	}

	bool CheckVipBuyCondition(ShopItem item, int quantity)
	{
		if(item.MaxBuyTimes > 0)
		{
			ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(item.Id);
			int times = null != log ? log.times : 0;
			
			// With MaxBuyTimes 5 and 3 logged buys, a quantity of 3 gives 5 < 6 and is refused
			// with alert 100019. Items with no positive MaxBuyTimes are never limited here.
			if (item.MaxBuyTimes < times + quantity)
			{
				UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100019);
				return false;
			}
		}
		return true;
	}
	
	void ScrollIngotNum(int Basenum, int TargetNum, int Framecount)
	{
		// When the target matches the previous one, the scroll starts and ends at the target, so
		// no count-up plays.
		if( mLastTargetIngot == TargetNum )
		{
			mIngotScroll = new NumberScroll(TargetNum, TargetNum, Framecount);
		}
		else
		{
			mIngotScroll = new NumberScroll(Basenum, TargetNum, Framecount);
		}
		mLastTargetIngot = TargetNum;
	}

	void OnBagBuyEvent(object param)
	{
        Audio.msInst.PlayAudioEffect( "sound_gmwp" );
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, false );
		mallShopUi.UpdateDataHoldOffset();
		//购买成功
        ShopItem opShopItem = BagManager.msInst.GetOptShopItem();
        ShopGiftItem giftItem = BagManager.msInst.GetOptGiftItem();
        int	optQuantity = BagManager.msInst.GetOptShopQuantity();
		DropItem dropItem = new DropItem();
		// The shop item taken from BagManager is used when present; otherwise the gift item's name
		// is used.
		dropItem.name = (null != opShopItem ? opShopItem.Name : giftItem.Name );
		dropItem.num = (uint)optQuantity;
		
        Events.msInst.DispatchEvent( enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString( 300138, dropItem.name + "x" + dropItem.num ) );
	}
	
	void OnCapsuleOpenEvent(object param)
	{
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, false );
		
		List<BagItem> dropitem = param as List<BagItem>;		
		CapsuleItem item = CapsuleManager.msInst.GetCapsuleItem();
		capsuleUi.gameObject.SetActive(true);
		capsuleUi.UpdatePrice(item);
		capsuleUi.StartLotteryAnimation(dropitem);		
	}

	void ShowNewGiftObj()
	{
 	}
	
	void OnRoleLevelupEvent(object param)
	{
		ShowNewGiftObj();
	}

	void OnBagGetGiftEvent(object param)
	{
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, false );
		mallGiftUi.UpdateData();
	}

	void OnItemChangeEvent (object param)
	{
		// Animates over 40 frames from the balance saved before the last request to the current
		// one.
		ScrollIngotNum(mBeginIngot, BagManager.msInst.GetIngotNum(), 40 );
		mallShopUi.UpdateDataHoldOffset();
	}
    
    void OnManagerErrorEvent(object param)
    {
		Events.msInst.DispatchEvent( enumGameEvent.GE_Loading, false);
        // The payload must be a ManagerError.
        ManagerError error = (ManagerError)param;
        UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, error.ErrorString());
    }
}
