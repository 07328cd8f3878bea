/*
 * Central alert hub that turns alert events into panel calls and also offers Show methods for
 * direct use. MSG alerts go to the timed message panel; every other AlertType goes to the button
 * dialog with a fixed list of button names. The dialog's button index is mapped back to an
 * AlertReturnType for the caller's callback. The remaining methods open specialised panels, mostly
 * by passing their arguments straight through.
 */
using UnityEngine;


public class AlertUi : MonoBehaviour {
	
	public AlertItemUi alertItem;
	public AlertMsgUi alertMsgItem;
	public AlertIconUi alertIconItem;
	public MainLevelupUi levelUpItem;
	public MonsterDetailUi monsterDetailUi;
	public MallPurchaseAdUi mallPurchaseAdUi;
	public FriendMailSendUi friendmailSendUi;
	public LessUseOrBuyUi lessUseOrBuyUi;
	public MallVipLevelUpUi vipLevelUpUi;
	public UseItemAlertUi useItemAlertUi;
	public ShowItemsUi showItemsUi;
	public AlertWifi wifiAlertUi;
	
	public AlertUi msInst;
	public Color defaultColor = Color.white;
	public Color defaultColor1 = Color.white;
	
	/// <summary>
	/// Type of the dialog being shown. btnCallback reads it to interpret the pressed index, so it
	/// must match the button list that Show used.
	/// </summary>
	AlertType mAlertType;
	public delegate void AlertCallback(AlertReturnType retn);
	/// <summary>
	/// Pending callbacks: mCallback for the button dialog and mCallback_Msg for the timed message.
	/// Show sets each, and each is cleared after use.
	/// </summary>
	AlertUi.AlertCallback mCallback;
	AlertUi.AlertCallback mCallback_Msg;
	
	// Use this for initialization
	void Start () {
		// Handlers cast the event argument: GE_Alert_Msg and GE_Alert_OK_ID need an int, and the
		// string events take a string.
		Events.msInst.AddEventListener(enumGameEvent.GE_Alert_Msg,AlertMsgRes);
		Events.msInst.AddEventListener(enumGameEvent.GE_Alert_Msg_String,AlertMsgStringRes);
		Events.msInst.AddEventListener(enumGameEvent.GE_Alert_OK_ID,AlertOKIDRes);
		Events.msInst.AddEventListener(enumGameEvent.GE_Alert_OK_String,AlertOKStringRes);
		Events.msInst.AddEventListener(enumGameEvent.GE_Alert_CancelPay,AlertCancelPayRes);
		Events.msInst.AddEventListener(enumGameEvent.GE_Alert_Icon,AlertIconRes);
		
		alertItem.gameObject.SetActive(false);
		alertMsgItem.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the specialised panels only; the dialog, the message panel and the monster detail,
	/// friend mail and wifi panels keep their state.
	/// </summary>
	public void Clear()
	{
		alertIconItem.gameObject.SetActive(false);
		levelUpItem.gameObject.SetActive(false);
		mallPurchaseAdUi.gameObject.SetActive(false);
		lessUseOrBuyUi.gameObject.SetActive(false);
		vipLevelUpUi.gameObject.SetActive(false);
		useItemAlertUi.gameObject.SetActive(false);
		showItemsUi.gameObject.SetActive(false);
	}
	
	void AlertMsgRes(object obj){
		int msgId = (int)obj;
		Show(AlertType.MSG,msgId);
	}
	
	void AlertMsgStringRes(object obj){
		string str = obj as string;
		Show(AlertType.MSG, str);
	}
	
	void AlertOKIDRes(object obj){
		int msgId = (int)obj;
		Show(AlertType.OK,msgId);
	}
	
	void AlertOKStringRes(object obj){
		string str = obj as string;
		Show(AlertType.OK, str);
	}
	
	void AlertCancelPayRes(object obj){
		// Shows the cancel/pay dialog with message config 100088. Choosing pay opens the mall
		// purchase panel through UiTransmit's AlertUi.
		Show(AlertType.CANCELPAY,100088,delegate(AlertReturnType retn) { 
			if(retn == AlertReturnType.PAY)
			{
				UiTransmit.msInst.GetAlertUi().ShowMallPurchaseAdUi();
			}
		});
	}
	
	void AlertIconRes(object obj){
		BagItem[] idList = obj as BagItem[] ;
		// Only a BagItem array is accepted; any other argument is ignored.
		if(idList != null){
			ShowIcon(idList,string.Empty );
		}
	}

	
#region 等级提升
	public void ShowLevelUp(RoleInfo role)
	{
		levelUpItem.SetUIData(role);
		levelUpItem.Show();
	}
#endregion
	
#region 怪物查看详情界面
	public void ShowMonsterDetailUi(IllustrateItem item)
	{
		monsterDetailUi.Show();
		monsterDetailUi.UpdateMonsterData(item);
	}
#endregion
	
#region 商城购买界面
	public void ShowMallPurchaseAdUi()
	{
		mallPurchaseAdUi.gameObject.SetActive(true);
	}
	
	public void HideMallPurchaseAdUi()
	{
		mallPurchaseAdUi.gameObject.SetActive(false);
	}
#endregion
	
#region 好友发送好友邮件界面
	public void ShowFriendMailSendUi(ulong uid,string name)
	{
		friendmailSendUi.Show(uid,name);
	}
#endregion
	
#region 消耗物品不足界面
	public void ShowLessUseOrBuyUi(ELessItemType lit)
	{
		lessUseOrBuyUi.ItemLessTip(lit);
	}
#endregion
	
#region 竞技场消耗挑战次数界面
	public void ShowUseItemAlertUi(EUseItemType useItemType)
	{
		useItemAlertUi.Show(useItemType);
	}
#endregion
	
#region 显示获得奖励物品界面
	public void ShowItemsUi(BagItem[] items,string desc)
	{
		showItemsUi.Show(items,desc);
	}
#endregion

#region 显示VIP等级提升界面
	public void ShowVipLevelUp(string desc,int vip){
		vipLevelUpUi.Show (desc, vip);
	}
#endregion	
	
	
#region 显示物品相关

	/// <summary>
	/// The single-item overloads wrap the item in a one-element array. All overloads end in
	/// AlertIconUi.Show, with Normal type unless a type is given.
	/// </summary>
	public void ShowIcon(BagItem item ,EIconShowType type)
	{
		BagItem[] items = new BagItem[1];
		items[0] = item;
		alertIconItem.Show(items, string.Empty, type);
	}
	
	public void ShowIcon(BagItem item ,string sTitle)
	{
		BagItem[] items = new BagItem[1];
		items[0] = item;
		ShowIcon(items, sTitle);
	}
	
	public void ShowIcon( BagItem[] itemIdList ,string sTitle = null )
	{
		alertIconItem.Show(itemIdList, sTitle,EIconShowType.Normal);
	}
	
	public void ShowIcon( DropItem item ,string sTitle )
	{
		DropItem[] items = new DropItem[1];
		items[0] = item;
		alertIconItem.Show(items, sTitle,EIconShowType.Normal);
	}
	
	public void ShowIcon(DropItem item ,string sTitle,EIconShowType type)
	{
		DropItem[] items = new DropItem[1];
		items[0] = item;
		alertIconItem.Show(items, sTitle,type );
	}
	
	public void ShowIcon( DropItem[] itemIdList ,string sTitle )
	{
		alertIconItem.Show(itemIdList, sTitle,EIconShowType.Normal );
	}
	
	public void ShowIcon( DropItem[] itemIdList ,string sTitle ,EIconShowType showType)
	{
		alertIconItem.Show(itemIdList, sTitle,showType);
	}
#endregion

#region 显示流量提示框
	public void ShowWifiUi(AlertWifi.CallBackFun callBackFun)
	{
		// The callback is stored before activation, and AlertWifi clears it after one button
		// press.
		wifiAlertUi.callBackFun = callBackFun;
		wifiAlertUi.gameObject.SetActive(true);
	}
	

#endregion

	public void Show(AlertType alertType, int configId){
		Show (alertType,configId,null);
	}
	
	public void Show(AlertType alertType, string sContent){
		Show (alertType,sContent,null);
	}

    public void Hide()
    {
        alertItem.gameObject.SetActive(false);
        alertMsgItem.gameObject.SetActive(false);
        alertIconItem.gameObject.SetActive(false);
    }

	/// <summary>
	/// Resolves the text from the config id and args, then takes the string overload.
	/// </summary>
	public void Show(AlertType alertType, int configId, AlertCallback callback, params object[] args){
		string content = Utility.getMsgContentFromId(configId, args);
        Show(alertType, content, callback, args);
	}
	
		
	public void Show(AlertType alertType, string sContent, AlertCallback callback, params object[] args){
		// A MSG alert goes through msgCallback, so the caller's callback gets NONE when the
		// message hides.
		if(alertType == AlertType.MSG){
			mCallback_Msg = callback;
			alertMsgItem.callback = msgCallback;
			alertMsgItem.Show(sContent);
		}else{
			mAlertType = alertType;
			mCallback = callback;
			alertItem.callBackFun = btnCallback;
		
			// Button names must match template object names in AlertItemUi, and their order sets
			// the index btnCallback receives. For example, OKANDCANCEL puts confirm at 0 and
			// cancel at 1.
			if(alertType == AlertType.OK){
			alertItem.Show(sContent, new string[]{"confirm"});
		}else if(alertType == AlertType.CANCEL){
			 alertItem.Show(sContent, new string[]{"cancel"});
		}else if(alertType == AlertType.OKANDCANCEL){
				alertItem.Show(sContent, new string[]{"confirm","cancel"});
			}else if(alertType == AlertType.CANCELANDOK){
				alertItem.Show(sContent, new string[]{"cancel","confirm"});
		}else if(alertType == AlertType.RETRY){
			alertItem.Show(sContent, new string[]{"retry"});
		}else if(alertType == AlertType.CANCELPAY){
            alertItem.Show(sContent, new string[] { "cancel", "pay" });
        }
       }
	}
	
	void btnCallback(int btnindex){
		// Clears mCallback before invoking it, so a callback that opens a new dialog keeps the new
		// callback.
		AlertCallback callback = mCallback;	
		mCallback = null;
		if(callback != null){
			if(mAlertType == AlertType.OK){
				callback(AlertReturnType.OK);
			}
			else if(mAlertType == AlertType.CANCEL){
				callback(AlertReturnType.CANCEL);
			}
			else if(mAlertType == AlertType.OKANDCANCEL){
				// Converts by arithmetic: index 0 gives enum value 1 and index 1 gives value 2.
				// These must be OK's and CANCEL's values to match the confirm, cancel order.
				callback((AlertReturnType)(btnindex + 1));
			}
			else if (mAlertType == AlertType.CANCELANDOK){
				// The order is reversed here: cancel is index 0 and confirm is index 1.
				if(btnindex == 0){
					callback(AlertReturnType.CANCEL);
				}else{
					callback(AlertReturnType.OK);
				}
			}else if (mAlertType == AlertType.RETRY)
			{
				callback(AlertReturnType.RETRY);
			}
			else if (mAlertType == AlertType.CANCELPAY)
			{
				if(btnindex == 0){
					callback(AlertReturnType.CANCEL);
				}else{
					callback(AlertReturnType.PAY);
				}
			}
		}
	}
	
	/// <summary>
	/// Reports NONE, since a timed message has no buttons.
	/// </summary>
	void msgCallback()
	{
		if(mCallback_Msg!=null){
			mCallback_Msg(AlertReturnType.NONE);
		}
        mCallback_Msg = null;
	}
}
