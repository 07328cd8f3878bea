/*
 * One row of the seven-day login reward: shows the day's items and a title taken from a day-based
 * description id. The receive button is shown when the day can be claimed and the received marker
 * when it has been claimed. A click requests that day, and the login event redraws the row from
 * the stored item.
 */
using UnityEngine;

public class Login7DayItemUi : BaseItem
{
	public ItemContainer itemContainer;
	public tk2dUIItem recvBtn;
	public tk2dUILabel titleObj;
	public GameObject recvedObj;
	private Login7DayItem mItem;
	
	void Start()
	{
		recvBtn.OnClick += recvBtnClick;
	}

	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_Login7Day,LoginRecvRes,this);
	}

	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);	
	}

	void LoginRecvRes(object obj)
	{
		// Redraws from the stored item, so the row reflects any flags the request has changed on
		// that object.
		SetData(mItem,mIndex);
	}
	
	void recvBtnClick()
	{
		ActivityManager.msInst.RequestActivity_Login7Day(mItem.day);
	}

	public override void SetData(object data,int index)
	{	
		mItem = data as Login7DayItem;
		if(mItem.canRecv)
		{
			recvBtn.gameObject.SetActive(true);
		}
		else
		{
			recvBtn.gameObject.SetActive(false);
		}
		recvedObj.gameObject.SetActive(mItem.isRecv);
		itemContainer.SetData(mItem.itemList);
		// The description id grows with the day; day 1 gives 200238 and day 7 gives 200244.
		titleObj.text = Utility.getDescFromDef(200238+mItem.day-1);
	}

}
