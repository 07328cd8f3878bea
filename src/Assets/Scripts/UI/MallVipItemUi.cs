using UnityEngine;

public class MallVipItemUi : BaseItem
{
	
	public tk2dUILabel contentObj;
	
	// Use this for initialization
	void Start ()
	{
	}
	
}
