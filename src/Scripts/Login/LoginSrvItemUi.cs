/*
 * One row in the server list: it shows a server's name and status text, and a click chooses that
 * server.
 */
using UnityEngine;

public class LoginSrvItemUi : BaseItem
{
    public tk2dUIItem uiItem;
    public tk2dUILabel nameObj;
    public tk2dUILabel stateObj;

    public LoginSrvUi srvUi; 
    public LoginSrvListUi listUi;

    void Start()
    {
        uiItem.OnClick += uiItemClick;
    }

    void uiItemClick()
    { 
        // State 4 cannot be picked: the click raises alert 100163 and keeps the list open.
        if (mSrvItem.state == 4)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100163);
            return;
        }
        // Passes the server to the login panel, then closes the list.
        srvUi.SetSrv(mSrvItem);
        listUi.gameObject.SetActive(false);
    }

    public override void SetData(System.Object data)
    {
        mSrvItem = data as LoginNP.SrvItem;
        nameObj.text = mSrvItem.name;
        // Status text id comes from the state: state 2 reads description 200252.
        stateObj.text = Utility.changeEnterString(Utility.getDescFromDef(200251 + mSrvItem.state - 1));
    }

    public LoginNP.SrvItem mSrvItem;
}
