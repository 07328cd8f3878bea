using System.Collections.Generic;
using System;

public class ChapterItem
{
	public int id;//當前數據的 id
	
/// <summary>
/// 單個章節的副本庫
/// </summary>
	public InstanceLibrary instanceLibarary = new InstanceLibrary();

//獲取章節配置表記錄
	public ChapterChapterConfig chapterConfig {
		get {
			
			if(ConfigMgr.Instance.ChapterChapter.configs.ContainsKey(this.id))
				return ConfigMgr.Instance.ChapterChapter.configs[this.id];
			else
			{
				// Ids up to 3 with no config return null without logging.
				if(this.id > 3)
					Utility.LogError("ChapeterInstance Container id = " + id);
				return null;
			}
		}
	}
	
	

//判斷章節是否完美通關
	public bool isAllPass {
		get {
				// A chapter with no instance rows in the config counts as all passed.
				foreach(ChapterInstanceConfig p in ConfigMgr.Instance.ChapterInstance.configs.Values)
				{
					if(p.chapter == this.id)
					{
						InstanceItem instanceItem = this.instanceLibarary.getInstanceItem(p.id);
						if(instanceItem != null)
						{
							if(instanceItem.iswin == false)
								return false;
						}
						else
						{
							// An instance that has no item in the library counts as not won.
							return false;
						}
					}
				}
				return true;
			}
	}
}

// <summary>
// <para>For conveniently management</para>
// </summary>
//
public class ChapterLibrary
{
#region field
	public List<ChapterItem> mChapterList = new List<ChapterItem>();
#endregion // field
	
#region public funciton

	public void removeAfterIndex(int index) {
		if (index < 0) {
			UnityEngine.Debug.LogError("Chapter removeAfterIndex index<0");
			return;
		}
		
		// Walks down from the end so each RemoveAt leaves lower indices in place; keeps items
		// 0..index-1. For example, Count 5 and index 2 removes 4, 3, 2 and leaves 2 items; an
		// index at or past Count removes nothing.
		for (int i=mChapterList.Count; i>index; --i) {
			mChapterList.RemoveAt(i - 1);
		}
	}
	
	public void ClearAll() {
		this.mChapterList.Clear();
	}
	
	public int GetItemCount() {
		return this.mChapterList.Count;
	}

	public ChapterItem getChapterItem(int id) {
		
		foreach(ChapterItem p in mChapterList)
		{
			if(p.id == id)
				return p;
		}
		return null;
		
		
	}
	
	/// <summary>
	/// Add items to current Library from other library.
	/// </summary>
	/// <param name="library">
	/// A <see cref="ChapterLibrary"/>
	/// </param>
	public void AddItemFromLibrary(ChapterLibrary library) {
		// loop through library add item if the to-add item is not null
		for (int index=0; index<library.GetItemCount(); ++index) {
			// Adds the same ChapterItem references, so both libraries share the items.
			if (library.GetItemAtIndex(index)!=null) {
				AddItem(library.GetItemAtIndex(index));
			}
		}
	}
	
	public void AddEasyItemFromLibrary(ChapterLibrary library) {
		// loop through library add item if the to-add item is not null
		for (int index=0; index<library.GetItemCount(); ++index) {
			
			ChapterItem item=library.GetItemAtIndex(index);
			if (item!=null) {
				if (item.chapterConfig!=null && item.chapterConfig.difficult == 1) {
					AddItem(library.GetItemAtIndex(index));
				}
			}
			
		}
	}
	public void AddHardItemFromLibrary(ChapterLibrary library) {
		// loop through library add item if the to-add item is not null
		for (int index=0; index<library.GetItemCount(); ++index) {
			
			ChapterItem item=library.GetItemAtIndex(index);
			if (item!=null) {
				if (item.chapterConfig != null && item.chapterConfig.difficult == 2) {
					AddItem(library.GetItemAtIndex(index));
				}
			}
			
		}
	}
	
	public ChapterItem getChapterHardItem(int chapterid)
	{
		for (int index=0; index<mChapterList.Count; ++index) {
			ChapterItem item = mChapterList[index];
			// Matches the hard chapter whose prechap is the given id, not its own id; returns the
			// first in list order.
			if (item.chapterConfig != null && item.chapterConfig.prechap == chapterid && item.chapterConfig.difficult == 2) {
				return item;
			}
		}
		return null;
	}

	public void SortByChapterId() {
		mChapterList.Sort(new ChapterItemSort());
	}
	
	/// <summary>
	/// Gets item that index matchs with index. Return null if matchs no item.
	/// </summary>
	/// <param name="index">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="ChapterItem"/>
	/// </returns>
	public ChapterItem GetItemAtIndex(int index) {
		
		if (index>=mChapterList.Count||index<0) return null;
		
		return mChapterList[index];
	}
	
	/// <summary>
	/// When index is invalid. Return null. Otherwise construct Item if null.
	/// </summary>
	/// <param name="index">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="ChapterItem"/>
	/// </returns>
	public ChapterItem getItemAtIndexWillSetData(int index) {
		
		if (index<0) {
			UnityEngine.Debug.LogError("Chapter getItemAtIndexWillSetData index<0");
			return null;
		}
		
		// when item at index does not exist construct one
		ChapterItem item=GetItemAtIndex(index);
		// The new item is appended at the end, not placed at index; with Count 3 and index 5 it
		// lands at position 3.
		if (item==null) {
			item=new ChapterItem();
			mChapterList.Add(item);
		}
		
		return item;
	}
	
	/// <summary>
	/// Adds the item to the end of the library
	/// </summary>
	/// <param name="item">
	/// A <see cref="ChapterItem"/>
	/// </param>
	public void AddItem(ChapterItem item) {
		
		mChapterList.Add(item);
	}
	

	
#endregion // public funciton
}

public class ChapterItemSort : IComparer<ChapterItem>
{
	public int Compare(ChapterItem item1, ChapterItem item2)
	{
		// Orders by id ascending; equal ids compare as 0, and List.Sort may reorder them.
		if(item1.id > item2.id)
			return 1;
		else if(item1.id < item2.id)
			return -1;
		else
			return 0;
	}
}
