/*
 * Fills an exchange panel from one offer: a quantity line, a price colored by how it compares with
 * a maximum, a currency icon, and item details looked up through BagManager. The id and price are
 * kept so that subclasses overriding OnRequestExchange can act on them.
 */
using UnityEngine;

public class BaseExchangeUI : MonoBehaviour
{
    public tk2dUILabel buyDescObj;
    public tk2dUILabel priceObj;
    public tk2dSprite iconObj;
    public BagItemInfoUi infoUi;

    protected int id;
    protected int price;

    public string warningSound = "sound_tongyong_6";
    public string sureBuyItemSound = "sound_tongyong_1";

    public void SetExchangeData(int _id,int _itemID, int _num, int _price,int _maxPrice,int _currency)
    {
        this.id = _id;
        this.price = _price;

        if (this.buyDescObj)
        {
			this.buyDescObj.text = "[D2C912]" + Utility.GetFormatString(300067, "[-][86D81E] " + _num + " [-][D2C912]") + "[-]";
        }

        if (this.priceObj)
        {
			// The price takes the first color only when _maxPrice is below _price (price 120 with
			// max 100); an equal or lower price takes the second.
			this.priceObj.text = (_maxPrice < _price ? "[B04000]" : "[FFFFFF]") + _price.ToString();
        }

        if (this.iconObj)
        {
            Vector3 __maxScale = Vector3.one;
            // Icons for these two currency ids are drawn at 60% scale, and every other currency
            // keeps scale one.
            if (_currency == 6000002 || _currency == 6000001)
            {
                __maxScale *= 0.6f;
            }
            this.iconObj.scale = __maxScale;
            this.iconObj.SetSprite(UIUtility.getIconNameFromId(_currency));
        }

        BagItem __bagItem = BagManager.msInst.GetItemById((uint)_itemID);
        infoUi.SetData(__bagItem);
    }

    protected virtual void OnRequestExchange()
    { 
    }

    protected void OnCloseObject()
    {
        this.gameObject.SetActive(false);
    }
}
