/*
 * Shows the dwarf shop list and the player's dwarf count. While enabled it listens for the
 * manager's getshop and exchange events. Enabling asks DwarfManager for the shop, and the manager
 * raises the getshop event either from its cache or after the server replies. That event refreshes
 * the list and hides the exchange panel. A completed exchange refreshes the list and count and
 * plays the purchase sound.
 */
using UnityEngine;

public class DwarfShopUI : MonoBehaviour
{
    public tk2dUILabel pointLabel;
    public GameObject exchangeObj;
    public ItemContainer itemContainer;
    public string buyItemSound = "sound_gmwp";

    private bool oneOpenShop = true;
    private DwarfNP.Getshop.ResponseData resp;

    #region MonoBehaviour
    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Exchange, OnExchange, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Getshop, OnGetshop_CallBack, this);
        // This call must come after the listeners are added, because a cached shop is answered
        // with an immediate GE_Dwarf_Getshop event.
        DwarfManager.msInst.UpdateShopTime();
    }

    void OnGetshop_CallBack(object msg)
    {
        UpdateShop();
        SetExchangeObjActive(false);
    }

    void OnDisable()
    {
        // Removes every listener registered with this component as owner, so a hidden shop does
        // not react to later exchange or getshop events.
        Events.msInst.RemoveEventListener(this);
    }
    #endregion

    #region Event CallBack
    void OnExchange(object msg)
    {
        UpdateShop();
        Audio.msInst.PlayAudioEffect(buyItemSound);
    }
    #endregion

    #region Private Method
    void UpdateShop()
    {
        UpdateDwarfNum();
        if (null == itemContainer)
        {
            Debug.LogError("itemContainer value null");
            return;
        }
        // The container is given the manager's own array, so entries the manager has marked as
        // exchanged show that state on the next refresh.
        itemContainer.SetData(DwarfManager.msInst.GetShopList());
    }

    void UpdateDwarfNum()
    {
        if (!pointLabel)
        {
            Debug.LogError("pointLabel value null");
            return;
        }

        pointLabel.text = BagManager.msInst.GetDwarfNum().ToString();
    }

    void SetExchangeObjActive(bool _isActive)
    {
        if (!exchangeObj)
        {
            Debug.LogError("exchangeObj value null");
            return;
        }

        exchangeObj.SetActive(_isActive);
    }

    void CloseObject()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
