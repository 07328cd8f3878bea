/*
 * Grid cell that renders either a ShopItem or a ShopGiftItem passed as object, showing the icon,
 * name, price and purchase-limit text; a null item hides it. The price is wrapped in a colour tag
 * when the bag holds none of the price item or fewer than the price. The limit text shows the
 * remaining buys, or a fixed description when no maximum is set, and a sold-out marker replaces it
 * when none remain. A buy click forwards the cell to actionDelegate unless the sold-out marker is
 * active, in which case an alert is shown instead.
 */
using UnityEngine;

public class MallShopCellUi : tk2dUIGridViewCell
{
    public tk2dSprite sprHead;
    public tk2dSprite sprPriceIcon;
    public tk2dUILabel nameTextMesh;
    public tk2dUILabel limitTextMesh;
    public tk2dUILabel priceTextMesh;

    public MallShopCellAtionDelegate actionDelegate;

    public GameObject selloutObj;

    public void SetUIData(object item1)
    {
        ShopItem item = item1 as ShopItem;
        if (item != null)
        {
            this.gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(sprHead, item.Head, item.DetailType);
            nameTextMesh.text = item.Name;
            
            //Set buy price
            ShopBuyLog buyLog = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(item.Id);
            // The price is for the next purchase, so buyTimes is one past the logged count: after
            // 2 logged buys GetPriceWithTimes(3) is used, and with no log it is 1.
            int buyTimes = buyLog != null ? buyLog.times + 1 : 1;

            BagItem costItem = BagManager.msInst.GetItemById((uint)item.PriceId);
            int buyPrice = item.GetPriceWithTimes(buyTimes);
            if (costItem == null || costItem.num < buyPrice)
            {
                priceTextMesh.text = "[D95E51]" + buyPrice.ToString() + "[-]";
            }
            else
            {
                priceTextMesh.text = buyPrice.ToString();
            }

            string spriceName = UIUtility.GetPriceSpriteName(item.PriceId);

            sprPriceIcon.SetSprite(spriceName);

            // A MaxBuyTimes of zero or less uses the fixed description; otherwise a LimitTimes of
            // 0 marks the item sold out.
            if (item.MaxBuyTimes > 0)
            {
                if (item.LimitTimes == 0)
                {
                    selloutObj.SetActive(true);
                    limitTextMesh.text = string.Empty;
                }
                else
                {
                    limitTextMesh.text = "[EA9400]" + Utility.GetFormatString(300002, "[-][FFFFFF]" + item.LimitTimes + "[-][EA9400]") + "[-]";
                    selloutObj.SetActive(false);
                }
            }
            else
            {
                limitTextMesh.text = "[EA9400]" + Utility.getDescFromDef(200165) + "[-]";
                selloutObj.SetActive(false);
            }
        }
        else
        {
            this.gameObject.SetActive(true);
            ShopGiftItem item2 = item1 as ShopGiftItem;
            if (item2 != null)
            {
                UIUtility.SetHeadSpriteName(sprHead, item2.Head, EItemPrimaryType.Prop);
                nameTextMesh.text = item2.Name;
                ShopBuyLog buyLog = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(item2.Id);
                // Gift items count logged buys directly and use their flat Price rather than a
                // price that depends on the number of buys.
                int buyTimes = buyLog != null ? buyLog.times : 0;


                BagItem costItem = BagManager.msInst.GetItemById((uint)item2.PriceId);
                int buyPrice = item2.Price;
                if (costItem == null || costItem.num < buyPrice)
                {
                    priceTextMesh.text = "[D95E51]" + buyPrice.ToString() + "[-]";
                }
                else
                {
                    priceTextMesh.text = buyPrice.ToString();
                }

                string spriceName = UIUtility.GetPriceSpriteName(item2.PriceId);

                sprPriceIcon.SetSprite(spriceName);

                // Example: BuyTimes 3 with 1 logged buy shows 2 remaining; with 3 or more logged
                // buys the sold-out marker shows.
                if (item2.BuyTimes > 0)
                {
                    if (item2.BuyTimes <= buyTimes)
                    {
                        selloutObj.SetActive(true);
                        limitTextMesh.text = string.Empty;
                    }
                    else
                    {
                        limitTextMesh.text = "[EA9400]" + Utility.GetFormatString(300002, "[-][FFFFFF]" + (item2.BuyTimes - buyTimes) + "[-][EA9400]") + "[-]";
                        selloutObj.SetActive(false);
                    }
                }
                else
                {
                    limitTextMesh.text = "[EA9400]" + Utility.getDescFromDef(200165) + "[-]";
                    selloutObj.SetActive(false);
                }
            }
        }

        // Handles the null case after both casts fail; an object of any other type leaves the cell
        // active without filling it.
        if (item1 == null)
        {
            this.gameObject.SetActive(false);
        }
    }
    
    private void OnBuyClick()
    {
        // Whether a purchase is allowed is read from the sold-out marker's active state, which
        // SetUIData sets.
        if (!selloutObj.activeSelf)
        {
            if (actionDelegate != null)
            {
                actionDelegate.Invoke(this);
            }
        }
        else
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100114);
        }
    }
}
