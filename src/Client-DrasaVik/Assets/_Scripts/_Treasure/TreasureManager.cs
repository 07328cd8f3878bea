/*
 * Keeps the client-side item lists for three markets and runs the list, refresh and exchange
 * requests against the server. Awake publishes the instance and registers resend rules. Start
 * creates the three libraries and a timer that resets their refresh counters. Each request stores
 * its market id in the shared mMarketId, shows the loading state and registers a listener before
 * sending. Each callback hides the loading state, removes that listener and, on errno 0, writes
 * the reply into the library picked by mMarketId. Libraries stay null until Start has run, so
 * requests made before it fail.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; TreasureExchangeUi and other callers reach the manager through this
	/// field.
	/// </summary>
	public static TreasureManager msInst = null;
	/// <summary>
	/// One library per market, indexed by market id 0 to 2; the slots stay null until Start fills
	/// them.
	/// </summary>
	TreasureLibrary[] mTreasure_ItemLibrarys = new TreasureLibrary[3];

	/// <summary>
	/// Item id of the latest exchange request, matched against TreasureItem.id in the exchange
	/// callback.
	/// </summary>
	private int mExchangeId;
	
	public TreasureLibrary[] Treasure_ItemLibrarys {
		get { return mTreasure_ItemLibrarys;}
	}
	
	void Awake()
	{
		msInst = this;
		RegisterResendRule();
	}

	/// <summary>
	/// Timer callback that zeroes every library's times counter, which refreshGold uses as its
	/// index into the diamond price table.
	/// </summary>
	void DayLsn()
	{
        if (mTreasure_ItemLibrarys != null)
        {
            foreach (var lib in mTreasure_ItemLibrarys)
            {
                lib.times = 0;
            }
           
        }
	}

	void Start()
	{
		for (int i = 0; i<mTreasure_ItemLibrarys.Length; i++) {
			// Each library keeps its own index so marketConfig can look up config key marketIndex
			// + 1.
			mTreasure_ItemLibrarys[i] = new TreasureLibrary();
			mTreasure_ItemLibrarys[i].marketIndex = i;
		}
		TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, DayLsn, true);
	}

	public int VipRefreshTime  {
		get { return ConfigMgr.Instance.VipVip.configs[RoleManager.msInst.RoleInfo.vip].market;}
	}
	
	/// <summary>
	/// Builds an empty list and returns it, so the result always has length zero.
	/// </summary>
	public string[] GetHeadNames()
	{
        List<string> sl = new List<string>();
		return sl.ToArray();
	}
	
	/// <summary>
	/// Reuses TreasureItem objects by position: with 5 cached and 3 received, items 3 and 4 are
	/// removed and 0 to 2 overwritten; with 7 received, 0 to 4 are overwritten and 5 and 6
	/// appended. A null item array empties the list.
	/// </summary>
	private void RequestNewTreasure(TreasureNP.ResponseData data)
	{
        mTreasure_ItemLibrarys[mMarketId].time= data.time;
        mTreasure_ItemLibrarys[mMarketId].times = data.times;
        mTreasure_ItemLibrarys[mMarketId].refresh_time = data.refresh_time;
		if (data.items != null)
        {
            mTreasure_ItemLibrarys[mMarketId].removeAfterIndex(data.items.Length);
			int index = 0;
			foreach (var item in data.items)
			{
                TreasureItem treasureItem = mTreasure_ItemLibrarys[mMarketId].getItemAtIndexWillSetData(index);
				
				
				treasureItem.item_id = item.item;
				// item_id and item receive the same value; item_id feeds Icon, name and
				// PrimaryType, while item becomes the bag id in the exchange reward message.
				treasureItem.item = item.item;
				treasureItem.id = item.id;
				treasureItem.material_id = item.material_id;
				treasureItem.material_num = item.material_num;
				treasureItem.times = item.times;
				treasureItem.num = item.num;
                treasureItem.marketIndex = mMarketId;
				index++;
			}
		}
		else
		{
            mTreasure_ItemLibrarys[mMarketId].ClearAll();
		}
	}
	
	
	/// <summary>
	/// Shared by all three request kinds and read by their callbacks, so a reply is stored under
	/// whichever market was requested last.
	/// </summary>
	int mMarketId;
	public void RequestTreasureGet(int marketid)
	{
		mMarketId = marketid;
        // Sends only when the library is empty; otherwise the cached items stay and no event is
        // dispatched, so ClearAll is needed to force a reload.
        if (mTreasure_ItemLibrarys[mMarketId].mTreasureList.Count == 0)
		{

			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
			Network.msInst.AddMsgListener("market.list", typeof(TreasureNP.Get.Response), RequestTreasureGetCallback, this);
			TreasureNP.Get.Request req = new TreasureNP.Get.Request(marketid);
			Network.msInst.SendMsg(req);
		}
	}
	
	private void RequestTreasureGetCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "market.list");
		TreasureNP.Get.Response res = (TreasureNP.Get.Response)msg;
		// A null reply still clears the loading state but dispatches no event.
		if (res != null) {
			if(res.errno == 0){
				RequestNewTreasure(res.data);
				Events.msInst.DispatchEvent(enumGameEvent.GE_TREASURE_GET, true);
			}
			else
			{
				ManagerError e = new ManagerError();
				e.ErrorCode = res.errno;
				e.ProtocolApi = "market.list";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,e);
				//failed
				Utility.Log("获取藏宝阁数据失败");
			}
		}
	}
	
	/// <summary>
	/// Unlike the list request, this always sends, and isFree is passed through in the request.
	/// </summary>
	public void RequestTreasureRefresh(int marketid, bool isFree)
	{
		mMarketId = marketid;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("market.refresh", typeof(TreasureNP.Refresh.Response), RequestTreasureRefreshCallback, this);
		TreasureNP.Refresh.Request req = new TreasureNP.Refresh.Request(mMarketId,isFree);
		Network.msInst.SendMsg(req);
	}

	private void RequestTreasureRefreshCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "market.refresh");
		TreasureNP.Refresh.Response res = (TreasureNP.Refresh.Response)msg;
		if (res != null) {
			if(res.errno == 0){
				RequestNewTreasure(res.data);
				Events.msInst.DispatchEvent(enumGameEvent.GE_TREASURE_GET, true);
			}
			else
			{
				ManagerError e = new ManagerError();
				e.ErrorCode = res.errno;
				e.ProtocolApi = "market.list";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,e);
				//failed
				Utility.Log("获取藏宝阁数据失败");
			}
		}
	}


	public void RequestTreasureExchange(int marketid, int id)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		Network.msInst.AddMsgListener("market.exchange", typeof(TreasureNP.exchange.Response), RequestTreasureExchangeCallback, this);
		TreasureNP.exchange.Request req = new TreasureNP.exchange.Request(marketid, id);
		// Both fields are set before SendMsg so the callback can find the exchanged item.
		mExchangeId = id;
		mMarketId = marketid;
		Network.msInst.SendMsg(req);
	}
	
	private void RequestTreasureExchangeCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "market.exchange");
		TreasureNP.exchange.Response res = (TreasureNP.exchange.Response)msg;
		if (res != null) {
			if(res.errno == 0){
				// On success, finds the item whose id matches mExchangeId, lowers its remaining
				// times by one and shows a reward message; if nothing matches, only the event
				// below fires.
				foreach(TreasureItem item in mTreasure_ItemLibrarys[mMarketId].mTreasureList)
				{
					if(mExchangeId == item.id)
					{
						item.times--;
						
						List<BagItem> items = new List<BagItem>();
						BagItem bag = new BagItem();
						bag.id = (uint)item.item;
						bag.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)bag.id];
						bag.num = item.num;
						items.Add(bag);
						
						// Joins names as "name" + "x" + count with commas between entries; with
						// the single entry built here there is no comma.
						string str = string.Empty;
						for (int i = 0; i < items.Count; i++)
						{
							ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[(int)items[i].id];
							str += config.name + "x" + items[i].num;
							if (i != items.Count - 1)
							{
								str += ",";
							}
						}
						
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300138, str));
						break;
					}
				}
				// Carries false here and true after list or refresh; TreasureExchangeUi closes on
				// this event whatever its value.
				Events.msInst.DispatchEvent(enumGameEvent.GE_TREASURE_GET, false);
			}
			else
			{
				ManagerError e = new ManagerError();
				e.ErrorCode = res.errno;
				e.ProtocolApi = "market.exchange";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,e);
				//failed
				Utility.Log("藏宝阁兑换失败");
			}
		}
	}

	/// <summary>
	/// Empties every library, so the next RequestTreasureGet for any market goes to the server
	/// again.
	/// </summary>
	public void ClearAll() {
		foreach (TreasureLibrary lib in mTreasure_ItemLibrarys) {
			lib.ClearAll();
		}
	}
	
	/// <summary>
	/// No bounds check: an index outside 0 to 2 throws IndexOutOfRangeException.
	/// </summary>
	public TreasureLibrary getTreasureLib(int market) {
		return mTreasure_ItemLibrarys[market];
	}

	/// <summary>
	/// Hands market.list to ReqQueue.AddResendApi and market.exchange to
	/// ReqQueue.AddIngoreAndGetBagApi; what each does is handled inside ReqQueue.
	/// </summary>
	private void RegisterResendRule()
    {
        Network.msInst.ReqQueue.AddResendApi("market.list");
        Network.msInst.ReqQueue.AddIngoreAndGetBagApi("market.exchange");
    }
}
