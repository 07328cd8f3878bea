/*
 * Holds a battle response and its result type. It builds the reward list and derives credit values
 * from the win flag, and every credit value is zero when CreditsLsn reports false.
 */
using System.Collections.Generic;

public class BattleResultData {
	public BattleResponseData battleResposeData;
	public EBattleResultType resultType;
	public string preyname;
	/// <summary>
	/// Rebuilt from scratch on every read into one shared list, then copied to a new array. Money
	/// comes first as a single item, then non-null response items, then pairs added through
	/// AddItem.
	/// </summary>
	public BagItem[] rewardList {
		get {
			list.Clear();
			if (battleResposeData.money > 0) {
				BagItem itemData = new BagItem(6000001,0,1,battleResposeData.money);
				list.Add(itemData);
			}	
			if (battleResposeData.items != null) {
				foreach(StorageNP.Get.ItemData data in battleResposeData.items) {
					if (data != null) {
						BagItem item = new BagItem();
						item.InitWithNetItem(data);
						list.Add(item);
					}	
				}		
			}
			for(int i = 0; i < idList.Count; i++)
			{
				BagItem item = new BagItem((uint)idList[i],0,1,numList[i]);
				list.Add(item);
			}
			return list.ToArray();
		}
	}
	
	private List<BagItem> list = new List<BagItem>();
	private List<int> idList = new List<int>();
	private List<int> numList = new List<int>();
	
	public void Clear()
	{
		idList.Clear();
		numList.Clear();
	}
	
	/// <summary>
	/// Counts of zero or less are dropped, so idList and numList always stay the same length.
	/// </summary>
	public void AddItem( int id , int num)
	{
		if(num > 0)
		{
			idList.Add(id);
			numList.Add(num);
		}
	}
	
	/// <summary>
	/// On a win the values are 5, 5 and 3 for self, team and other team; on a loss they are 1, 0
	/// and 0.
	/// </summary>
	public int selfCredits 
	{
		get
		{
			if(isOutTime())
			{
				return 0;
			}
			return battleResposeData.iswin==1?5:1;
		}
	}
	
	public int teamCredits 
	{
		get
		{
			if(isOutTime())
			{
				return 0;
			}
			return battleResposeData.iswin==1?5:0;
		}
	}
	
	public int otherTeamCredits
	{
		get
		{
			if(isOutTime())
			{
				return 0;
			}
			return battleResposeData.iswin==1?3:0;
		}
	}
	
	private bool isOutTime()
	{
		bool isIn = CreditsManager.msInst.CreditsLsn();
		return !isIn;
	}
	
	/// <summary>
	/// The lists are set to null, so AddItem, Clear or rewardList throw afterwards; the object
	/// cannot be reused.
	/// </summary>
	public void Dispose() {
		if (battleResposeData != null) {
			battleResposeData.Dispose();
		}
		battleResposeData = null;
		for (int i = 0; i < list.Count; i++) {
			list[i] = null;
		}
		list.Clear();
		
		idList.Clear();
		numList.Clear();
		list = null;
		idList = null;
		numList = null;
	}
}
