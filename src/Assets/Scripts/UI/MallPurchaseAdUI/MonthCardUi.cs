/*
 * Month-card panel driven by ActivityManager's MonthCardData. Claim, new-card and role-info events
 * and a repeating timer all call getData, which reads the data's properties to set the reward
 * list, the button texts and states, and the remaining-days label. Claim clicks go to
 * ActivityManager, and buy clicks open the mall purchase ad.
 */
using UnityEngine;

public class MonthCardUi : MonoBehaviour
{
	public ItemContainer itemContainer;
	public tk2dUILabel leftTimeObj;
    public tk2dUIItem recvBtn;
    public tk2dUIItem buyBtn;
    public GameObject btnTxt1Obj;
    public GameObject btnTxt2Obj;

	// Use this for initialization
	void Start()
	{
		// Click handlers are attached once in Start, while event listeners and the timer are added
		// on each enable and removed on disable.
		recvBtn.OnClick += recvBtnClick;
        buyBtn.OnClick += buyBtnClick;
    }
    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Activity_MonthCardRecv, getData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Activity_MonthCardNew, getData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, getData, this);

        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 1, DayLsn, true);
        // Refreshes at once so the panel is correct before any event arrives.
        getData(null);
    }
    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
        TimerUtility.msInst.RemoveTimer(DayLsn);
    }
    void DayLsn()
    {
        getData(null);
    }

    void recvBtnClick()
    {
        ActivityManager.msInst.RequestActivity_MonthCardRecv();
    }
    void buyBtnClick()
    {
        UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();

    }
    void buyRetn(AlertReturnType rtnType)
    {
        if (rtnType == AlertReturnType.OK)
        {
            UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
        }
    }

    void getData(object param)
    {
        SetData(ActivityManager.msInst.monthCardData);
    }

    void SetData(MonthCardData data)
    {
        itemContainer.SetData(data.itemList);

        string str = string.Empty;
        foreach (var item in data.itemList)
        {
            str += item.Name + ":" + item.num;
            if (item != data.itemList[data.itemList.Length-1])
            {
                str += ",";
            }
        }
        // With a card, the two button texts switch on canRecv, the receive button state is set
        // from !canRecv and the buy button state from !canBuyMonth.
        if (data.hasMonthCard)
        {
            btnTxt1Obj.SetActive(data.canRecv);
            btnTxt2Obj.SetActive(!data.canRecv);


            Utility.SetUIItemState(recvBtn, !data.canRecv);
            Utility.SetUIItemState(buyBtn, !data.canBuyMonth);
            leftTimeObj.gameObject.SetActive(true);
            // Example: 12 days left shows "(12/30)" with 12 in red; 40 days left shows "(40/40)".
            leftTimeObj.text = "(" + ColorEx.ToTk2dStringStyling(Color.red) + data.leftTime + "[-]" + ColorEx.ToTk2dStringStyling(Color.white) + "/" + (data.daysofmonth) + ")";

            Utility.SetUIItemState(recvBtn, !data.canRecv);

        }
        else
        {
            // Without a card the label shows 0 days, and both button states are set to fixed
            // values.
            btnTxt1Obj.SetActive(true);
            btnTxt2Obj.SetActive(false);
            Utility.SetUIItemState(recvBtn, true);
            Utility.SetUIItemState(buyBtn, false);
            leftTimeObj.text = "(" + ColorEx.ToTk2dStringStyling(Color.red) + "0[-]" + ColorEx.ToTk2dStringStyling(Color.white) + "/" + (data.daysofmonth) + ")";

        }
    }
}
