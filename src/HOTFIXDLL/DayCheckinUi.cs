/*
 * Fills the check-in list from ActivityManager's library when enabled and again on each check-in
 * claim event, showing the library's month. Listeners are removed on disable, and two buttons open
 * and close a help panel.
 */
using UnityEngine;

public class DayCheckinUi : MonoBehaviour
{
	public ItemContainer itemContainer;
	public tk2dUILabel monthObj;

	
	void Start()
	{
		helpBtn.OnClick += helpBtnClick;
		helpCloseBtn.OnClick += helpCloseBtnClick;
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	public tk2dUIItem helpBtn;
	public tk2dUIItem helpCloseBtn;
	public GameObject helpPanel;
	
	void helpBtnClick()
	{
		if(helpPanel != null)
			helpPanel.SetActive(true);
	}
	
	void helpCloseBtnClick()
	{
		helpPanel.SetActive(false);
	}
	
	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_DayCheckinRecv, getData, this);
		getData(null);
	}
	
	void getData( object param )
	{
		SetData(ActivityManager.msInst.DayCheckin_ItemLibray);
	}
	
	void SetData( DayCheckinLibrary lib)
	{
		itemContainer.SetData( lib.getItemList().ToArray());
		monthObj.text = lib.month.ToString();
	}
}
