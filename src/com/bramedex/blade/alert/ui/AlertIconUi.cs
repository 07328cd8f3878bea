/*
 * Turns a mix of BagItem and DropItem entries into one line of name and count pairs. It raises
 * that line as a GE_Alert_Msg_String event rather than showing its own panel, and keeps its own
 * object inactive.
 */
using UnityEngine;

public class AlertIconUi : MonoBehaviour {
	
	/// <summary>
	/// 确认按钮
	/// </summary>
	public tk2dUIItem confirmBtn;
	
	public ItemContainer itemContainer;
	public ItemContainer itemContainer1;
	/// <summary>
	/// 标题的对象列表
	/// </summary>
	public GameObject[] titleObjs;
	// Use this for initialization
	void Start () {
		confirmBtn.OnClick += confirmBtnClick;		
	}	
	
	void confirmBtnClick(){
		gameObject.SetActive(false);
	}	
	
	/// <summary>
	/// 显示获得物品提示
	/// </summary>
	/// <param name="bagItems">物品列表</param>
	public void Show(object[] bagItems,string title, EIconShowType type )
	{       
		gameObject.SetActive(false);
		System.Collections.Generic.List<BagItem> items = new System.Collections.Generic.List<BagItem>();
			
		for(int i=0;i<bagItems.Length;i++){
			BagItem itemId1 = bagItems[i] as BagItem;
			if(itemId1!=null) {
				items.Add(itemId1);
				continue;
			}
			
			// Any entry that is not a BagItem is taken as a DropItem and copied into a new
			// BagItem, with its config looked up by id.
			DropItem itemId2 = bagItems[i] as DropItem;
			BagItem bgItem = new BagItem();
			bgItem.id = (uint)itemId2.id;
			bgItem.num = (int)itemId2.num;
			bgItem.ItemConfig = ConfigMgr.Instance.ItemItem.configs[itemId2.id];
			items.Add(bgItem);
		}
		
		
		// Builds, for example, " Ax2,Bx5": there is a leading space, and commas go only between
		// entries.
		string itemsString = " ";
		for(int i = 0; i < items.Count; i++)
		{ 
			ItemItemConfig itemConfig = ConfigMgr.Instance.ItemItem.configs[(int)( items[i].id )];			       
			itemsString += itemConfig.name + "x"+ items[i].num;
			if(i != items.Count-1)
			{
				itemsString += ",";
			}
		}
		Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(300056, itemsString));
	}
}
