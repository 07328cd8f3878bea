/*
 * Keeps a list of extract entries built from item config ids, plus an extracted id set by callers.
 * Each TreasureExtractItem reads its icon, name and id from the stored config at access time.
 */
using System.Collections.Generic;

public class TreasureExtractItem
{
	public string Icon{
		get{
			return itemConfig.head;
		}
	}
	
	public ItemItemConfig itemConfig{
		get;
		set;
	}
	public string name{
		get{
			return itemConfig.name;
		}
	}
	
	public int id{
		get{
			return itemConfig.id;
		}
	}
}

public class TreasureExtractData
{
	private int mExtractedId;

	public void AddExtractItem(int id)
    {
		TreasureExtractItem item = new TreasureExtractItem ();
		// The entry keeps the config object and reads its fields on each access.
		item.itemConfig = ConfigMgr.Instance.ItemItem.configs [id];
		extractList.Add (item);
		
	}

	public void ClearExtractItem()
	{
		extractList.Clear ();
	}

	public List<TreasureExtractItem> extractList = new List<TreasureExtractItem>();

	public int extractedId
	{
		get{return mExtractedId;}
		set{mExtractedId = value;}
	}
}
