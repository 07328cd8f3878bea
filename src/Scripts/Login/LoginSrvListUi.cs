/*
 * Server list window that fills two containers, recent servers and all servers, each time it opens
 * and again whenever a GE_Srv_List event arrives while it is open.
 */
using UnityEngine;

public class LoginSrvListUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;
    public ItemContainer srvList1;
    public ItemContainer srvList2;

    // Use this for initialization
    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        // The listener is owned by this object and removed in OnDisable, so a hidden list does not
        // refresh.
        Events.msInst.AddEventListener(enumGameEvent.GE_Srv_List, SrvListRes, this);
        ShowData();
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void SrvListRes(System.Object param)
    {
        ShowData();
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    public void ShowData()
    {
        // Each call passes new arrays taken from LoginManager.
        srvList1.SetData(LoginManager.msInst.SrvLastList.ToArray());
        srvList2.SetData(LoginManager.msInst.SrvList.ToArray());
    }
}
