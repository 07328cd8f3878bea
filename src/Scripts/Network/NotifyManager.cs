/*
 * Registers handlers for four server push messages in Awake and turns them into local updates and
 * game events. Each handler casts the message to its response type and ignores null. On errno 0 it
 * updates the matching manager or raises an event. On a nonzero errno the item, hero and chat
 * handlers raise GE_MANAGER_ERROR with the code and message name, while the level-up handler does
 * nothing. Item changes go into the bag at once, but GE_ITEM_CHANGE is raised in the next
 * LateUpdate, so several changes in one frame produce a single event.
 */
using UnityEngine;
using System;


public class NotifyManager : MonoBehaviour
{
	public static NotifyManager msInst = null;

	void Awake()
	{
		msInst = this;

		ListenNotify();
	}

    void ListenNotify()
    {
        // Registration happens in Awake, so Network.msInst must already exist when this object
        // awakes.
        Network.msInst.AddMsgListener("itemchange", typeof(ItemChangeNP.Response), ItemChangeCallback);
        Network.msInst.AddMsgListener("hero.ehat", typeof(EhatNP.Response), HeroEhatCallback);
		Network.msInst.AddMsgListener("role.levelup", typeof(RoleNP.Levelup.Response), RoleLevelupCallback);
		Network.msInst.AddMsgListener("chat.newmsg", typeof(ChatNP.NewMsg.Response), ChatNewMsgCallback);
    }

    void HeroEhatCallback(System.Object msg)
    {
        EhatNP.Response response = (EhatNP.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                // On success, listeners get GE_Hero_Ehat first, then GE_Loading with false.
                Events.msInst.DispatchEvent(enumGameEvent.GE_Hero_Ehat, null);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "hero.ehat";

                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
            }
        }
    }

	void ItemChangeCallback(System.Object msg)
	{
		ItemChangeNP.Response response = (ItemChangeNP.Response)msg;
		if (response != null)
		{
			if (response.errno == 0)
			{
				// 修改本地数据，修改完成之后发送物品变化的通知。
				BagManager.msInst.BagItemChange(response.data);
                // Defers the item-change event to LateUpdate instead of raising it per message.
                isChange = true;
			}
			else
			{
				ManagerError me = new ManagerError();
				me.ErrorCode = response.errno;
				me.ProtocolApi = "itemchange";
				
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
			}
		}
	}

    bool isChange = false;
    void LateUpdate()
    {
        if (isChange)
        {
            // The flag is cleared before dispatch, so a change made by a listener during dispatch
            // sets it again and yields another event next frame.
            isChange = false;
            Events.msInst.DispatchEvent(enumGameEvent.GE_ITEM_CHANGE, null);
        }
    }

	void RoleLevelupCallback(object msg)
	{
		RoleNP.Levelup.Response response = (RoleNP.Levelup.Response)msg;
		if(response != null)
		{
			if(response.errno == 0)
			{
				// A level-up error is dropped without raising a manager error.
				RoleManager.msInst.RoleLevelup(response.data.level, response.data.exp);
			}
		}
	}

    #region Chat
    public void ChatNewMsgCallback(System.Object msg)
    {
        ChatNP.NewMsg.Response response = (ChatNP.NewMsg.Response)msg;
        if (response != null)
        {
            if (response.errno == 0)
            {
                // The chat fetch runs only when ChatManager allows it, but GE_CHAT_NEWMSG is
                // raised either way.
                if (ChatManager.msInst.CanReceive()) ChatManager.msInst.RequestGet();
                Events.msInst.DispatchEvent(enumGameEvent.GE_CHAT_NEWMSG, null);
            }
            else
            {
                ManagerError me = new ManagerError();
                me.ErrorCode = response.errno;
                me.ProtocolApi = "chat.newmsg";

                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, me);
            }
        }
    }
    #endregion
}
