/*
 * Keeps the daily exchange offer in sync with the server and sends exchange requests. Awake sets
 * the singleton, registers resend rules, and adds a timer callback that requests the list once the
 * role's level unlocks the system. The list callback clears the library and fills at most one
 * offer. The exchange callback refreshes that offer or clears it, then reports the rewards saved
 * when the request was sent.
 */
using UnityEngine;
using System.Collections.Generic;


public class ExchangeManager : MonoBehaviour {
    public static ExchangeManager msInst = null;
    private ExchangeLibrary mDailyLibray = new ExchangeLibrary();
    private ExchangeItem mOptExchange;
    private BagItem[] lastRewards;

    public ExchangeItem OptExchange
    {
        get { return mOptExchange; }
    }

    public List<ExchangeItem> DailyItems
    {
        get
        {
            // The list is re-sorted on every read, and the returned list is the library's own
            // instance, not a copy.
            mDailyLibray.SortItems();
            return mDailyLibray.GetItems();
        }
    }

    void Awake()
    {
        msInst = this;
        RegisterResendRule();
        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 1, DayLsn);
    }

    private void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("storage.exchange_item");
        Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.exchange");
    }

    public int GetCanExchangeCount()
    {
        return mDailyLibray.GetCanExchangeCount();
    }

    private void DayLsn()
    {
        //等级开启功能后，才调用接口
        if (RoleManager.msInst.RoleInfo.level >= RoleManager.msInst.GameSystemOpenLevel(EGameSystem.ExchangeTask))
        {
            RequestExchangeList();
        }
    }

    public void RequestExchangeList()
    {
        // Any listener this object already has on the API is removed before a fresh one is added.
        Network.msInst.RemoveMsgListener(this, "storage.exchange_item");
        Network.msInst.AddMsgListener("storage.exchange_item", typeof(StorageNP.ExchangeList.Response), ReqExchangeListCallback, this);
        StorageNP.ExchangeList.Request req = new StorageNP.ExchangeList.Request();
        Network.msInst.SendMsg(req);
    }

    private void ReqExchangeListCallback(System.Object msg)
    {
        Network.msInst.RemoveMsgListener(this, "storage.exchange_item");
        StorageNP.ExchangeList.Response msgObj = (StorageNP.ExchangeList.Response)msg;
        if (null != msgObj)
        {
            if (msgObj.errno == 0)
            {
                // Because the library was just cleared, the count check below always passes. The
                // library ends up holding one offer when data.id is positive and none otherwise.
                mDailyLibray.ClearAll();
                if (msgObj.data.id > 0)
                {
                    if (mDailyLibray.GetItems().Count == 0)
                    {
                        ExchangeItem newExItem = new ExchangeItem();
                        mDailyLibray.AddItem(newExItem);
                    }
                    mDailyLibray.GetItems()[0].InitWithNetItem(msgObj.data);
                }
                // Dispatched on every successful response, including one that leaves the library
                // empty.
                Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_EXCHANGE_LIST);
            }
            else
            {
                ManagerError param = new ManagerError();
                param.ErrorCode = msgObj.errno;
                param.ProtocolApi = "storage.exchange_item";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, param);
            }
        }
    }

    public void RequestExchange(int id, BagItem[] materials, ExchangeItem exchangeItem)
    {
        Network.msInst.AddMsgListener("storage.exchange", typeof(StorageNP.Exchange.Response), ReqExchangeCallback, this);
        // Saved here because the callback reports these awards after the library has already been
        // reinitialized with the next offer.
        lastRewards = exchangeItem.awards;
        mOptExchange = mDailyLibray.GetExchangeItemById(id);

        StorageNP.Exchange.Material[] chooseMaterials = new StorageNP.Exchange.Material[materials.Length];
        for (int i = 0; i < materials.Length; ++i)
        {
            chooseMaterials[i] = new StorageNP.Exchange.Material();
            chooseMaterials[i].id = materials[i].id;
            chooseMaterials[i].gid = materials[i].gid;
            // Entries with a nonzero gid send a count of 1. Other entries take the quantity of the
            // offer's item at the same index, so materials must follow the order of
            // exchangeItem.items, as GetConsumeMaterials returns.
            if (chooseMaterials[i].gid != 0)
            {
                chooseMaterials[i].num = 1;
            }
            else
            {
                chooseMaterials[i].num = exchangeItem.GetItemAtIndex(i).num;
            }
        }

        StorageNP.Exchange.Request req = new StorageNP.Exchange.Request(id, chooseMaterials);
        Network.msInst.SendMsg(req);
    }

    private void ReqExchangeCallback(System.Object msg)
    {
        Network.msInst.RemoveMsgListener(this, "storage.exchange");
        StorageNP.Exchange.Response msgObj = (StorageNP.Exchange.Response)msg;
        if (null != msgObj)
        {
            if (msgObj.errno == 0)
            {
                // A response carrying awards describes the next offer, which overwrites the first
                // library entry. Otherwise no offer remains, and the library is emptied.
                if (msgObj.data != null && msgObj.data.awards != null)
                {
                    mDailyLibray.GetItems()[0].InitWithNetItem(msgObj.data);
                }
                else
                {
                    mDailyLibray.ClearAll();
                }
                
                Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_EXCHANGE, lastRewards);
            }
            else
            {
                ManagerError param = new ManagerError();
                param.ErrorCode = msgObj.errno;
                param.ProtocolApi = "storage.exchange";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, param);
            }
        }
    }
}
