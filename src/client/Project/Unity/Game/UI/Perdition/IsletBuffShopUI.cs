/*
 * Buff shop panel. Whenever it is enabled, a log arrives or a buff purchase completes, it redraws
 * the player's buff points. It then hands IsletManager's current buy-info list to its item
 * container for the shop cells.
 */
using UnityEngine;
using IsletNP.Getshop;

public class IsletBuffShopUI : MonoBehaviour
{
    public GameObject exchangeObj;
    public tk2dUILabel pointLabel;
    public ItemContainer itemContainer;
    public string buyItemSound = "sound_gmwp";

    private ResponseData resp;

    private bool startUpdate = true;

    void OnEnable()
    {
        UpdateBuffShop();
        // The exchange dialog starts hidden each time the shop opens, so a dialog left open
        // earlier does not reappear.
        SetExchangeObjActive(false);
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_Log, OnIsletLog, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_BuyBuff, OnBuyBuff, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    private void OnBuyBuff(object msg)
    {
        // Refreshing from IsletManager lets owned hold-once buffs show their overlay and prices
        // recolor against the new point total.
        UpdateBuffShop();
        Audio.msInst.PlayAudioEffect(buyItemSound);
    }

    private void OnIsletLog(object msg)
    {
        UpdateBuffShop();
    }

    private void UpdateBuffShop()
    {
        SetPointNumber(IsletManager.msInst.GetBuffPoint());

        if (!itemContainer)
        {
            Debug.LogError("itemContainer value null");
            return;
        }
        itemContainer.SetData(IsletManager.msInst.GetIsletBuffBuyInfoList());
    }

    //设置积分值
    private void SetPointNumber(int _value)
    {
        if (!pointLabel)
        {
            Debug.LogError("pointLabel value null");
            return;
        }
        pointLabel.text = _value.ToString();
    }

    //设置兑换物体激活状态
    private void SetExchangeObjActive(bool _isActive)
    {
        if (!exchangeObj)
        {
            Debug.LogError("exchangeObj value null");
            return;
        }
        exchangeObj.SetActive(_isActive);
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }
}
