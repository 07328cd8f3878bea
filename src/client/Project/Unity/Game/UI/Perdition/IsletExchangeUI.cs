/*
 * Purchase dialog for a single buff. A shop cell passes in its buy info, and the dialog fills the
 * name, usage text, effect text, colored price and item head. Its buy action re-checks the point
 * balance, sends the buy request and hides the dialog.
 */
using UnityEngine;

public class IsletExchangeUI : MonoBehaviour {
    public tk2dUILabel nameLabel;
    public tk2dUILabel priceLabel;
    public tk2dUILabel descLabel;
    public tk2dUILabel useDescLabel;
    public tk2dBaseSprite priceSprite;
    public tk2dBaseSprite itemSprite;

    private IsletBuffBuyInfo isletBuffBuyInfo;

    public string buyClickSound = "sound_tongyong_1";
    public string notMoneyClickSound = "sound_tongyong_6";

    public void SetIsletBuffBuyInfo(IsletBuffBuyInfo _isletBuffBuyInfo)
    {
        isletBuffBuyInfo = _isletBuffBuyInfo;
        // Uses the same scaling as the shop cell: type-1 bonuses are multiplied by 100 and
        // rounded, e.g. 0.2 gives 20.
        int _addAttriValue = Mathf.RoundToInt(BuffAddAttriManager.msInst.GetBuffAddAttriValue((EBuffAttriType)isletBuffBuyInfo.ID) * (isletBuffBuyInfo.BuffConfig.type == 1 ? 100 : 1));
        nameLabel.text = isletBuffBuyInfo.BuffConfig.itemname;
        useDescLabel.text = isletBuffBuyInfo.BuffConfig.desc;
        descLabel.text = Utility.getContentFromString(isletBuffBuyInfo.BuffConfig.name, _addAttriValue);
        priceLabel.text = (isletBuffBuyInfo.BuffConfig.price > IsletManager.msInst.GetBuffPoint() ? "[D95E51]" : "[FFFFFF]") + isletBuffBuyInfo.BuffConfig.price.ToString();
        UIUtility.SetHeadSpriteName(itemSprite, isletBuffBuyInfo.BuffConfig.head, EItemPrimaryType.Prop, true);
    }

    private void OnRequestIsletBuyBuff()
    {
        if (isletBuffBuyInfo == null)
        {
            Debug.LogError("isletBuffBuyInfo value null");
            return;
        }

        // The balance is read again at click time rather than reusing the price color set in
        // SetIsletBuffBuyInfo.
        if (isletBuffBuyInfo.BuffConfig.price > IsletManager.msInst.GetBuffPoint())
        {
            Audio.msInst.PlayAudioEffect(notMoneyClickSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100126));
            return;
        }
        Audio.msInst.PlayAudioEffect(buyClickSound);
        IsletManager.msInst.RequestIsletBuyBuff(isletBuffBuyInfo.ID);
        // The dialog closes right after sending; the shop redraws when the buy-buff event arrives.
        OnCloseObject();
    }
	
    private void OnCloseObject()
    {
        gameObject.SetActive(false);
    }
}
