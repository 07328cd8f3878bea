/*
 * Runs the main grab screen with three fragment tabs tracked by mIndex: -1 before any tab, 0
 * equipment, 1 material and 2 activity. Enabling subscribes to grab, item, data and state-change
 * events, starts a once-per-second timer and refreshes. Each refresh requests new items and
 * redraws the current tab through fragmentUi. The grab-result and pop-state listeners live from
 * Start to OnDestroy, so they still hide the grab panel while this screen is disabled. The timer
 * follows the activity phase and falls back to another tab when the activity closes.
 */
using UnityEngine;

public static class DobkUiTutorialEx
{

    public static void ClearTutorialData(this DobkUi ui)
    {
    }

    public static void OnDobkSelClick(this DobkUi ui)
    {
    }
}

public class DobkUi : MonoBehaviour
{
	public tk2dUIItem closeBtn;
	public FragmentUi fragmentUi;
	public DobkGrabUi dobkGrabUi;
	public tk2dUILabel leftActivityTime;
    public GameObject[] leftTimeObjs;

	public tk2dUIToggleButtonGroup toggleBtn;

	public tk2dUIItem helpBtn;
    public tk2dUIItem helpCloseBtn;
    public GameObject helpPanel;

	public static uint dobkShowId = 0;
	private GameEventCallBack mSetGrabResultData = null;
    private GameEventCallBack mSetPopStateData = null;

    public GameObject contentObj;
    /// <summary>
    /// These static flags are reset to false whenever this screen is disabled.
    /// </summary>
    public static bool isHideGrab = false;
    public static bool isClear = false;

    /// <summary>
    /// Set once the activity countdown has been shown, so that the activity closing triggers
    /// CloseActivityUI only a single time.
    /// </summary>
    private bool isShowTime = false;

    private int mIndex = -1;
	void Awake()
	{
		closeBtn.OnClick += closeBtnClick;
		helpBtn.OnClick += helpBtnClick;
        helpCloseBtn.OnClick += helpCloseBtnClick;
	}

    void helpBtnClick()
    {
        helpPanel.SetActive(true);
    }

    void helpCloseBtnClick()
    {
        helpPanel.SetActive(false);
    }

	void setGrabResultData(object param)
	{
		if (param != null)
		{
			// A true payload hides the grab list; false or null leaves it as it is.
			bool val = (bool)param;
			if (val)
			{
				dobkGrabUi.gameObject.SetActive(false);
			}
		}
	}

    void setPopStateData(object param)
    {
        if (param != null)
        {
            bool val = (bool)param;
            // The reverse of the result handler: here a false payload hides the grab list.
            if (!val)
            {
                dobkGrabUi.gameObject.SetActive(false);
            }
        }
    }

	void Start()
	{
        mSetGrabResultData = new GameEventCallBack(setGrabResultData);
        mSetPopStateData = new GameEventCallBack(setPopStateData);
		Events.msInst.AddEventListener(enumGameEvent.GE_PVPDOBKRESULT_GET, mSetGrabResultData);
        Events.msInst.AddEventListener(enumGameEvent.GE_UI_POPState, mSetPopStateData);
	}

    private void StChgRes(object obj)
    {
        // Outside GS_Dobk the content is hidden. On returning to GS_Dobk it is shown again and the
        // current tab is refreshed.
        if (State.msInst.GetGameState() != enumGameState.GS_Dobk)
        {
            if (contentObj.activeSelf)
                contentObj.SetActive(false);
        }
        else
        {
            if (!contentObj.activeSelf)
                contentObj.SetActive(true);
            getData(null);
        }
    }

    //打开界面时取数据, 听夺宝清单
    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_DOBK_GRAB_GET, getGrabData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, ItemChange, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_DOBK_GET, getData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, StChgRes, this);
        // The first tick runs at once, then one runs every second.
        InvokeRepeating("ShowLeftTime", 0f, 1f);
        getData(null);
    }

    //界面关闭后状态重设
    void OnDisable()
    {
		isClear = false;
        DobkUiTutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);
        CancelInvoke("ShowLeftTime");
        isHideGrab = false;
	}
	
	void OnDestroy()
	{
		Events.msInst.RemoveEventListener(enumGameEvent.GE_PVPDOBKRESULT_GET, mSetGrabResultData);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_UI_POPState, mSetPopStateData);
        mInst = null;
	}

	void ItemChange(object param)
	{
		if (!DobkManager.msInst.isComposed)
		{
			getData(null);
		}
	}

	void getData(object param)
	{
		DobkManager.msInst.RequestNewItem();
        // -1 falls through to the equipment tab, so the first refresh opens it.
        if (mIndex == -1 || mIndex == 0)
        {
            equipBtnClick();
        }
        else if (mIndex == 1)
        {
            materialBtnClick();
        }
        else if (mIndex == 2)
        {
            activityBtnClick();
        }
	}

	void getGrabData(object param)
	{
        DobkUiTutorialEx.OnDobkSelClick(this);
        dobkGrabUi.Show();
	}

    void closeBtnClick()
    {
        ActivityManager.msInst.IsInDobkJump = false;
        State.msInst.PopState();
    }

	void equipBtnClick()
	{
        leftActivityTime.gameObject.SetActive(false);
		// The second argument is true only on a tab switch. Going from -1 or 1 to equipment passes
		// true, while a refresh on equipment passes false. mIndex must be updated after this call
		// for that test to hold.
		fragmentUi.SetData(DobkManager.msInst.Fragment_EquipItemLibray,  mIndex != 0);
		mIndex = 0;
	}

	void materialBtnClick()
	{
        leftActivityTime.gameObject.SetActive(false);
		fragmentUi.SetData(DobkManager.msInst.Fragment_PropItemLibray, mIndex != 1);
		mIndex = 1;
	}

	void activityBtnClick()
	{
        // A closed activity leaves mIndex unchanged, so the previous tab stays on screen and only
        // the timer label is hidden.
        if(DobkManager.msInst.Fragment_ActivityItemLibray.isOpen)
        {
            leftActivityTime.gameObject.SetActive(true);
            leftActivityTime.text = DobkManager.msInst.Fragment_ActivityItemLibray.leftTime;
		    fragmentUi.SetData(DobkManager.msInst.Fragment_ActivityItemLibray, mIndex != 2);
		    mIndex = 2;
        }
        else
        {
            leftActivityTime.gameObject.SetActive(false);
        }
	}

	public void CloseActivityUI()
	{
        // An open activity shows its own tab; otherwise the screen returns to whichever of the
        // equipment or material tabs was last used.
        if (DobkManager.msInst.Fragment_ActivityItemLibray.isOpen)
        {
            activityBtnClick();
        }
        else if (mIndex == 0)
		{
			equipBtnClick();
		}
		else if (mIndex == 1)
		{
			materialBtnClick();
		}
	}

    void ShowLeftTime()
    {
		// Runs only while the timer label is visible, which activityBtnClick allows only for an
		// open activity.
		if (leftActivityTime.gameObject.activeSelf && leftActivityTime.gameObject.activeInHierarchy)
        {
            if (DobkManager.msInst.Fragment_ActivityItemLibray.isOpen)
            {
                int state = DobkManager.msInst.Fragment_ActivityItemLibray.state;

                for (int i = 0; i < leftTimeObjs.Length; i++)
                {
                    // Only the marker whose index equals state is shown. For example, state 1
                    // shows leftTimeObjs[1] together with the attack countdown.
                    leftTimeObjs[i].SetActive(i == state);

                }

                if (state == 0)
                {
                    leftActivityTime.text = DobkManager.msInst.Fragment_ActivityItemLibray.leftNpcTime;
                }
                else if (state == 1)
                {
                    leftActivityTime.text = DobkManager.msInst.Fragment_ActivityItemLibray.leftAttackTime;
                }
                else if (state == 2)
                {
                    leftActivityTime.text = DobkManager.msInst.Fragment_ActivityItemLibray.leftTime;
                }
                isShowTime = true;
            }
            else
            {
                // isShowTime makes the fallback run once per closing rather than every second.
                if (isShowTime)
                {
                    CloseActivityUI();
                    isShowTime = false;
                }
            }
        }
    }

	public static DobkUi mInst = null;
}
