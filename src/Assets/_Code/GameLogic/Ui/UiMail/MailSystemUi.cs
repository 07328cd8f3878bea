/*
 * Shows the system mail list in browse mode or delete mode. Rows read the static isDelPanel flag.
 * Browse mode lists every mail and clears pending delete marks. Delete mode lists only mails that
 * are already received or carry no items. The type field records the mode, so a GE_Mail_System_Get
 * refresh redraws in the same mode. That event is heard only while the panel is enabled, and Show
 * always starts in browse mode.
 */
using UnityEngine;
using System.Collections.Generic;
public class MailSystemUi : MonoBehaviour {
    public ItemContainer itemContainer;
    public static bool isDelPanel = false; //是否是删除面板
    /// <summary>
    /// 0 means browse mode (cancelBtnClick) and 1 means delete mode (delTopBtnClick).
    /// </summary>
    int type;//0 模式删除 1 领取
    void Awake()
    {
    }

    /// <summary>
    /// 设置领取事件
    /// </summary>
    void OnEnable()
    {
        //先监听事件
        Events.msInst.AddEventListener(enumGameEvent.GE_Mail_System_Get, getData, this);
    }
    /// <summary>
    /// 取消事件
    /// </summary>
    void OnDisable()
    {
        //先注销事件
        Events.msInst.RemoveEventListener(this);
    }
    void getData(object param)
    {
        if(type == 0)
        {
            cancelBtnClick();
        }
        else
        {
            delTopBtnClick();
        }
    }
 

    public void Show()
    {
        this.gameObject.SetActive(true);
        cancelBtnClick();
    }

    void SetData(MailSystemItem[] items)
    {
        itemContainer.SetData(items);
    }
    void delBtnClick()
    {
        MailManager.msInst.RequestMail_Del_From_Lib();
    }
	
    void cancelBtnClick()
    {
        isDelPanel = false; //不是删除界面
        MailManager.msInst.ResetDel();
        type = 0;
        SetData(MailManager.msInst.MailSystem_ItemLibray.mMailSystemList.ToArray());
    }

    void delTopBtnClick()
    {
        isDelPanel = true;
        list.Clear();
        foreach (MailSystemItem item in MailManager.msInst.MailSystem_ItemLibray.mMailSystemList)
        {
            if (item.isRecv == true)
            {
                list.Add(item);
                continue;
            }

            // An unreceived mail that still carries items is left out, so it cannot be marked for
            // deletion.
            if (item.itemList.Length <= 0)
            {
                list.Add(item);
            }
        }
        
        type = 1;
        SetData(list.ToArray());
    }
    /// <summary>
    /// This buffer is reused and is cleared each time before delete mode fills it.
    /// </summary>
    List<MailSystemItem> list = new List<MailSystemItem>();
}
