/*
 * Islet shop screen showing the player's islet token count and the shop list held by IsletManager.
 * On enable it draws the list unless the manager flags a first open. It then asks the manager to
 * update the shop time and listens for exchange and get-shop events, both of which redraw the
 * list. A timer registered through TimerUtility calls the same shop time update again.
 */
using UnityEngine;

public class IsletShopUI : MonoBehaviour
{
    public GameObject   exchangeObj;
    public tk2dUILabel  pointLabel;
    public ItemContainer itemContainer;

    public string buyItemSound = "sound_gmwp";

    int pointValue;
    IsletNP.Getshop.ResponseData resp;

    #region Unity frame calls
    bool startUpdate = true;
    void OnEnable()
    {
        // On a first open, drawing waits for the get-shop event, which calls Init.
        if (!IsletManager.msInst.FirstOpenShop)
        {
            Init();
        }

        IsletManager.msInst.UpdateShopTime();
		Events.msInst.AddEventListener(enumGameEvent.GE_Islet_Exchange, OnExchange, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_Getshop, OnGetshop_CallBack, this);
        TimerUtility.msInst.AddTimer(-1, -1, 22, 0, 0, TimerLsn, true);
    }

    void TimerLsn()
    {
        IsletManager.msInst.UpdateShopTime();
    }

    private void OnGetshop_CallBack(object msg)
    {
        Init();
    }
    
    void Init()
    {
        UpdateShop();
        // Init also hides the exchange panel, while an exchange event only redraws the list.
        SetExchangeObjActive(false);
    }

    void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}
    #endregion

    #region Call backs
    private void OnExchange(object msg)
    {
		UpdateShop();
        Audio.msInst.PlayAudioEffect(buyItemSound);
    }
    #endregion

    #region Update shop
    void UpdateShop()
    {
        UpdatePointNum();
        itemContainer.SetData(IsletManager.msInst.ShopList);
    }

    void UpdatePointNum()
    {
       if (!pointLabel)
        {
            Debug.LogError("pointLabel value null");
            return;
        }
        pointLabel.text = BagManager.msInst.GetIsletTokenNum().ToString();
    }
    #endregion

    #region Set Active 
    void SetExchangeObjActive(bool _isActive)
    {
        if (!exchangeObj)
        {
            Debug.LogError("exchangeObj value null");
            return;
        }
        exchangeObj.SetActive(_isActive);
    }

    #endregion

    #region Close
    void CloseObject()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
