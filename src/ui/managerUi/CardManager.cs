/*
 * Wraps a skill config in CardSkillItem, a read-only view, and keeps those views in
 * CardSkillLibrary, an index-based list that grows on demand and can be trimmed from the end.
 */
using UnityEngine;
using System.Collections.Generic;
using HeroNP;
using StorageNP;
using EhatNP;

public class CardSkillItem {
	private SkillSkillConfig mSkillConfig ;
	private ItemItemConfig mSkillbookConfig ;
	
	public SkillSkillConfig SkillConfig { set { mSkillConfig = value ; if (mSkillConfig != null) {
		System.Collections.Generic.Dictionary<int, ItemItemConfig> itemConfigs = ConfigMgr.Instance.ItemItem.configs ;
	} } }
	

	/// <summary>
	/// Id, Name and Desc read the config set through SkillConfig. Reading them before a config is
	/// assigned throws NullReferenceException.
	/// </summary>
	public int Id 			{ get { return mSkillConfig.id ; } }
	//获取技能名词
	public string Name 		{ get { return mSkillConfig.name ; } }
	//技能说明
	public string Desc    	{ get { return mSkillConfig.desc; } }
	//升级花费
	public int CostMoney	{ get { return 1 ; } }
	//升级需要物品
	public uint Book		{ get { return 0 ;} }
	//升级需要物品数量
	public int BookNum 	{ get { return 1 ; } }
	//下一等级
	public int Next		{ get { return 0; } }
	//等级
	public int Stage { get { return 1; } }
}


public class CardSkillLibrary {
	public List<CardSkillItem> mCardSkillList = new List<CardSkillItem>() ;
 
    /// <summary>
    /// An out-of-range index returns null instead of throwing.
    /// </summary>
    public CardSkillItem GetItemAtIndex(int index) {
		if (index >= mCardSkillList.Count || index < 0)
		{
			return null ;	
		}
		return mCardSkillList[index] ;
    }

    public void AddItem(CardSkillItem item) {
		mCardSkillList.Add(item) ;
    }

    /// <summary>
    /// Returns the entry at index if there is one; otherwise it appends a new entry at the end, not
    /// at index. For example, with 2 entries and index 5, the new item lands at position 2.
    /// </summary>
    public CardSkillItem getItemAtIndexWillSetData(int index) {
		if (index < 0)
		{
			Debug.LogError("CardSkill getItemAtIndexWillSetData index<0") ;
			return null ;
		}
		
		CardSkillItem cardSkillItem = GetItemAtIndex(index) ;
		
		if (cardSkillItem == null)
		{
			cardSkillItem = new CardSkillItem() ;
			mCardSkillList.Add(cardSkillItem) ;
		}
		return cardSkillItem ;
    }

    public void removeAfterIndex(int index) {
		if (index < 0)
		{
			Debug.LogError("CardSkill removeAfterIndex index<0") ;
			return ;
		}
		
		// Removes from the end back down to index, so every entry at position index or later goes.
		// For example, 5 entries with index 2 removes positions 4, 3 and 2, leaving 2.
		for (int i=mCardSkillList.Count ; i> index ; i--)
		{
			mCardSkillList.RemoveAt(i-1) ;
		}
    }

    public void ClearAll() {
		mCardSkillList.Clear() ;
    }

    public int GetItemCount() {
		return mCardSkillList.Count;
    }
}
