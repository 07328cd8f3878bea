/*
 * Read-only pair of item id and count for one reward cell.
 */
using UnityEngine;

public class IsletRewardInfo 
{
	private int itemID;
	private int num;

	public IsletRewardInfo(int _itemID, int _num)
	{
		itemID = _itemID;
		num = _num;
	}

	public int ItemID
	{
		get { return itemID; }
	}
	
	public int Num
	{
		get { return num; }
	}
}
