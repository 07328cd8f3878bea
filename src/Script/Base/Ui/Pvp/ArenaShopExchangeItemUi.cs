/*
 * Confirmation popup for buying one arena shop item. SetData shows the price, styled differently
 * when isMaterialEnough is false, along with a formatted quantity line and the item's bag info.
 * Exchange checks the owned count of item 6000004 against the price; it plays a warning and
 * returns when there are too few, and otherwise requests the purchase. The GE_ARENA_SHOP_GET event
 * then closes the popup.
 */
using UnityEngine;

public class ArenaShopExchangeItemUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;
    public tk2dUIItem exchangeBtn;
    public tk2dUILabel buyDescObj;
    public tk2dUILabel priceObj;
    public tk2dSprite iconObj;
    public BagItemInfoUi infoUi;
    ArenaShopItem mItem;

    public string warningSound = "sound_tongyong_6";
    public string sureBuyItemSound = "sound_tongyong_1"; 
    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
        exchangeBtn.OnClick += exchangeBtnClick;
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ARENA_SHOP_GET, ShopGetRes, this); 
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void ShopGetRes(object obj)
    {
        gameObject.SetActive(false);        
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    void exchangeBtnClick()
    {
        // An item absent from the bag means none is owned, so only the warning sound plays,
        // without the alert shown below.
        BagItem item = BagManager.msInst.GetItemById(6000004);
        if (item == null)
        {
            //提示购买数量不足
            Audio.msInst.PlayAudioEffect(warningSound);
            return;
        }

        // Example: a price of 50 with 30 owned plays the warning and shows alert 100080 with the
        // item's name.
        if (mItem.price > item.num)
        {
            //提示购买数量不足
            Audio.msInst.PlayAudioEffect(warningSound);           
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100080, null, item.Name);
            return;
        }
        Audio.msInst.PlayAudioEffect(sureBuyItemSound); 
        ArenaManager.msInst.RequestArena_ShopBuy(mItem);
    }

    public void SetData(object data)
    {
        mItem = data as ArenaShopItem;
        if (mItem != null)
        {
            if (mItem.isMaterialEnough)
            {
                priceObj.text = mItem.price.ToString();
            }
            else
            {
                priceObj.text = "[D95E51]" + mItem.price.ToString() + "[-]";
            }
            buyDescObj.text = "[A75C26]" +
                Utility.GetFormatString(300067, "[-][FFFFFF] " + mItem.num + " [-][A75C26]") + "[-]";
            BagItem item = BagManager.msInst.GetItemById((uint)mItem.itemId);
            infoUi.SetData(item);
        }
    }
}
