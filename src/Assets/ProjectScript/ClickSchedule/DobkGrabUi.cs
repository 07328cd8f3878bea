/*
 * Lists grab targets with the current and required stamina. Each enable asks DobkManager for fresh
 * grab data, subscribes to stamina and PVP grab events, and renders the cached library at once.
 * Every event redraws from DobkManager.DobkGrab_ItemLibray through Show and SetData. Disabling
 * sets isNoGrabbed and drops this panel's listeners.
 */
using System;

using UnityEngine;

public class DobkGrabUi : MonoBehaviour
{
    public ItemContainer itemContainer;
    public tk2dUILabel staminaObj;
    public tk2dUILabel costStaminaObj;
    public tk2dUIItem changeBtn;
    public tk2dUIItem closeBtn;

    private DobkGrabLibrary mLib;

    void Awake()
    {
        closeBtn.OnClick += closeBtnClick;

        if (changeBtn != null)
        {
            changeBtn.OnClick += changeBtnClick;
        }
    }


    void OnEnable()
    {
        //每次打开界面时，重新请求数据
        DobkManager.msInst.GetDobkGrabData();

        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_STAMINA_UPDATE, getData, this);

        Events.msInst.AddEventListener(enumGameEvent.GE_PVP_DOBK, setPvpDobkData, this);

        // Both calls redraw from the cached library, so the panel shows data before the requested
        // reply arrives.
        getData(null);
        setPvpDobkData(null);
    }
    void OnDisable()

    {

        DobkManager.msInst.isNoGrabbed = true;

        Events.msInst.RemoveEventListener(this);

    }


    void setPvpDobkData(object param)
    {
        getData(null);   
    }


    void getData(object param)
    {
        // The guard stops an event from reopening a closed panel, since Show activates the object.
        if (gameObject.activeSelf)
        {
            Show();
        }
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    void changeBtnClick()
    {

        System.DateTime now = RoleManager.msInst.NowRealDateTime;
        // Seconds since midnight up to 36000 are refused. 09:59:59 gives 35999 and 10:00:00 gives
        // 36000, so both are blocked; 10:00:01 gives 36001 and sends the request.
        if (now.Hour * 3600 + now.Minute * 60 + now.Second <= (3600 * 10))
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100089);
            return;
        }

        DobkManager.msInst.RequestDobk_GrabGet();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        
        SetData(DobkManager.msInst.DobkGrab_ItemLibray);
    }

    public void SetData(DobkGrabLibrary lib)
    {
		mLib = lib;

		itemContainer.SetData (mLib.mDobkGrabList.ToArray ());

		staminaObj.text = mLib.curStamina.ToString();

        costStaminaObj.text = mLib.costStamina.ToString();
    }
}
