/*
 * One buff shop entry. SetData draws the price (red when the player's buff points fall short), the
 * buff's effect text, the fixed currency icon and the item head. It shows the not-buy overlay when
 * a hold-once buff is already owned. A click routes by buff ID: 999 opens the dead-hero panel if
 * any hero is dead, 12 opens the exchange dialog only when a hurt hero exists, and every other ID
 * opens the exchange dialog directly, where the purchase is made.
 */
using UnityEngine;

public class IsletBuffShopCellUI : BaseItem
{
    public tk2dUILabel itemPriceLabel;
    public tk2dUILabel buyInfoLabel;
    public tk2dSprite itemSprite;
    public tk2dSprite iconSprite;
    public GameObject reviveHeroObj;
    public GameObject notBuyObj;
    public IsletExchangeUI isletBuffExchangeUI;

    public string warningSound = "sound_tongyong_6";
    public string itemClickSound = "sound_tongyong_1";

    private IsletBuffBuyInfo isletBuffBuyInfo;

    public override void SetData(object data)
    {
        isletBuffBuyInfo = (IsletBuffBuyInfo)data;
        if (isletBuffBuyInfo == null)
        {
            Debug.LogError("isletBuffBuyInfo value null");
            return;
        }

        SetItemPriceLabel(isletBuffBuyInfo.BuffConfig.price, IsletManager.msInst.GetBuffPoint());

        // The buff ID doubles as the attribute type whose current bonus is looked up.
        EBuffAttriType _attriType = (EBuffAttriType)isletBuffBuyInfo.ID;

        // Type-1 values are multiplied by 100 before rounding, e.g. 0.15 shows as 15; other types
        // are rounded as they are.
        float _typeValue = isletBuffBuyInfo.BuffConfig.type == 1 ? 100 : 1;
        int _addAttriValue = Mathf.RoundToInt(BuffAddAttriManager.msInst.GetBuffAddAttriValue(_attriType) * _typeValue);

        UpdateNotBuyObj();
        SetBuyInfoLabel(Utility.getContentFromString(isletBuffBuyInfo.BuffConfig.name, _addAttriValue));
        iconSprite.SetSprite(UIUtility.getIconNameFromId(6000008));
        UIUtility.SetHeadSpriteName(itemSprite,isletBuffBuyInfo.BuffConfig.head,EItemPrimaryType.Prop,true,-1,false);
    }

    private void OnItemClick()
    {
        if (isletBuffBuyInfo == null)
        {
            Debug.LogError("alcatrazBuffBuyInfo value null");
            return;
        }

        // A hold-once buff (holdnum 1) bought at least once cannot be bought again; this matches
        // the overlay UpdateNotBuyObj shows.
        if (isletBuffBuyInfo.BuffConfig.holdnum == 1 && isletBuffBuyInfo.Num > 0)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100131);
            return;
        }
        if (isletBuffBuyInfo.ID == 999)
        {
            // Only the 999 and 12 branches check points here; other IDs leave the check to
            // IsletExchangeUI.
            if (isletBuffBuyInfo.BuffConfig.price > IsletManager.msInst.GetBuffPoint())
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100126));
                return;
            }
            IsletNP.Log.ResponseData _resp = IsletManager.msInst.GetIsletLogResp();
            // DeadHeroUI fills its list from this same dead-hero list, so the alert is shown
            // instead of opening it with nothing to revive.
            if (IsletManager.msInst.GetDeadHeroList() == null ||
                IsletManager.msInst.GetDeadHeroList().Count == 0)
            {
                Audio.msInst.PlayAudioEffect(warningSound);
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100128));
            }
            else
            {
                reviveHeroObj.SetActive(true);
            }
        }
        else if (isletBuffBuyInfo.ID == 12)
        {
            if (isletBuffBuyInfo.BuffConfig.price > IsletManager.msInst.GetBuffPoint())
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100126));
                return;
            }
            if (IsletManager.msInst.IsExistHurtHero)
            {
                isletBuffExchangeUI.SetIsletBuffBuyInfo(isletBuffBuyInfo);
                isletBuffExchangeUI.gameObject.SetActive(true);
            }
            else
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100152);
            }
        }
        else
        {
            if (!isletBuffExchangeUI)
            {
                Debug.LogError("isletBuffExchangeUI value null");
                return;
            }
            isletBuffExchangeUI.SetIsletBuffBuyInfo(isletBuffBuyInfo);
            isletBuffExchangeUI.gameObject.SetActive(true);
        }

        // The click sound also plays after the no-dead-hero alert, because that path does not
        // return early.
        Audio.msInst.PlayAudioEffect(itemClickSound);
    }

    private void UpdateNotBuyObj()
    {
        if (null == notBuyObj)
        {
            Debug.LogError("notBuyObj value null");
            return;
        }

        if (isletBuffBuyInfo == null)
        {
            Debug.LogError("isletBuffBuyInfo value null");
            return;
        }

        notBuyObj.SetActive(isletBuffBuyInfo.BuffConfig.holdnum == 1 && isletBuffBuyInfo.Num > 0);
    }

    //设置购买信息标签
    private void SetBuyInfoLabel(string _buyInfo)
    {
        if (!buyInfoLabel)
        {
            Debug.LogError("buyInfoLabel value null");
            return;
        }
        buyInfoLabel.text = _buyInfo;
    }

    //设置物品价格标签
    private void SetItemPriceLabel(int _price, int _maxPrice)
    {
        if (!itemPriceLabel)
        {
            Debug.LogError("itemPriceLabel value null");
            return;
        }
        // The price gets a color tag: [D95E51] when the points cannot cover it, else [FFFFFF]. For
        // example, price 50 with 30 points gives [D95E51]50.
        itemPriceLabel.text = (_maxPrice < _price ? "[D95E51]" : "[FFFFFF]") + _price.ToString();
    }
}
