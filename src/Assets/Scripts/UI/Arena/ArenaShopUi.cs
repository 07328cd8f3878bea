/*
 * Arena shop panel. Each time it is enabled it listens for shop-list and item-change events, draws
 * the cached shop library at once and registers a TimerUtility callback that refetches the list.
 * Start and the refresh button request the list from the server, and each GE_ARENA_SHOP_GET reply
 * redraws the items and the material count. OnDisable undoes the event, timer and repeating-invoke
 * registrations.
 */
using UnityEngine;

public class ArenaShopUi : MonoBehaviour {

     public tk2dUILabel pointObj;
     public tk2dUILabel autoRefreshTimeObj;
     public tk2dUIItem refreshBtn;
     public ItemContainer itemContainer;
     public tk2dUIItem closeBtn;

     private ArenaShopLibrary mLib;

    public string buyItemSound = "sound_gmwp";

     void Start()
     {
        
        if (refreshBtn != null)
        {
            refreshBtn.OnClick += refreshBtnClick;
        }
        closeBtn.OnClick += closeBtnClick;
        refreshBtnClick();

     }
     void closeBtnClick()
     {
     }
     void refreshBtnClick()
     {
         ArenaManager.msInst.RequestArena_ShopList();
     }

     void OnEnable()
     {
         Events.msInst.AddEventListener(enumGameEvent.GE_ARENA_SHOP_GET, getShopData, this);
         Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, ItemChangeRes, this);
         // Draws the cached library right away with false, so no purchase sound plays. This also
         // sets mLib before any item-change event can read it.
         getShopData(false);
         InvokeRepeating("RefreshShop", 1f, 1f);

         TimerUtility.msInst.AddTimer(-1, -1, 22, 0, 0, TimerLsn, true);
     }

     void TimerLsn()
     {
         ArenaManager.msInst.RequestArena_ShopList();
     }

     void OnDisable()
     {
         TimerUtility.msInst.RemoveTimer(TimerLsn);
         // Removes every event listener registered with this owner, both of those added in
         // OnEnable.
         Events.msInst.RemoveEventListener(this);
         CancelInvoke("RefreshShop");
     }

     /// <summary>
     /// Activating the object runs OnEnable first. RequestArenaShop then either fetches the list or
     /// re-dispatches the cached one.
     /// </summary>
     public void Show()
     {
         gameObject.SetActive(true);
         ArenaManager.msInst.RequestArenaShop(true);
     }

     void getShopData(object param)
     {
         SetData(ArenaManager.msInst.ArenaShop_ItemLibray);
         // Only a true parameter plays the purchase sound: null fails the first test, and false
         // hashes to 0.
         if (param != null && param.GetHashCode() != 0)
         {
             Audio.msInst.PlayAudioEffect(buyItemSound);
         }
     }
     void ItemChangeRes(object param)
     {
         pointObj.text = mLib.materialItem.num.ToString();
     }
     public void SetData(ArenaShopLibrary lib)
     {
         mLib = lib;
         pointObj.text = lib.materialItem.num.ToString();
         itemContainer.isReset = true;
         itemContainer.SetData(lib.mArenaShopList.ToArray());
     }
     void RefreshShop()
     {
         if(mLib!=null)
        {

        }
     }
}
