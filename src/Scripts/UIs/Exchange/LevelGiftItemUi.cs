/*
 * One level-gift row: shows the gift's items and its config name, and sets the receive button's
 * state from the negated canRecv flag. A click requests that gift by its id.
 */
using UnityEngine;

public class LevelGiftItemUi : BaseItem
{
	public ItemContainer itemContainer;
	public tk2dUIItem recvBtn;
	public tk2dUILabel titleObj;
	private LevelGiftItem mItem;
	
	void Start()
	{
		recvBtn.OnClick += recvBtnClick;
	}
	
	void recvBtnClick()
	{
		ActivityManager.msInst.RequestActivity_LevelGift(mItem.id);
	}
	
	public override void SetData(object data)
	{
		// A data value that is not a LevelGiftItem casts to null and fails on the next line.
		mItem = data as LevelGiftItem;
		itemContainer.SetData(mItem.itemList);
		Utility.SetUIItemState(recvBtn,!mItem.canRecv);
		titleObj.text = mItem.giftLevelConfig.name;
	}

}
