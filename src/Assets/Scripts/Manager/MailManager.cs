/*
 * Keeps the client's mail lists in step with the server: system mail is held in a local library,
 * friend-apply mail is read through FriendManager's library, and battle mail sits in a third local
 * library. Each request method stores its arguments in fields, registers a listener for its API
 * and sends the message. The matching callback removes that listener, edits the lists using the
 * stored fields, re-sorts them and dispatches GE_Mail_* events so views refresh. A persistent
 * "mail.new" listener appends pushed mails between full "mail.get" refreshes. Deletion is
 * two-phase: views set isWillDel flags, then RequestMail_Del_From_Lib splits the marked entries
 * into refuse and delete requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MailNP;
using SystemGet = MailNP.SystemGet;
using SystemRecv = MailNP.SystemRecv;
using FriendAccept = MailNP.FriendAccept;
using Refuse = MailNP.Refuse;
using FriendDel = MailNP.FriendDel;

/// <summary>
/// Singleton reached through msInst, which stays null until Awake runs; Awake also registers the
/// push listener, and Network.msInst must already exist at that point because Init and
/// RegisterResendRule use it directly.
/// </summary>
public class MailManager: MonoBehaviour{
	
	public static MailManager msInst = null;
	/// <summary>
	/// Mail id of the pending mail.read; the callback matches items against it, so a second read
	/// sent before the first reply replaces it.
	/// </summary>
	int mSystemRecvId = 0;
	/// <summary>
	/// Records whether RequestMail_SystemRecv raised the loading indicator, so its callback lowers
	/// it only in that case.
	/// </summary>
	bool mIsShowLoading = false;
	/// <summary>
	/// The uid and, in mFriendAcceptName, the display name of the pending friends.confirm, kept for
	/// the callback's list removal and alert text.
	/// </summary>
	ulong mFriendAcceptId=0;
	/// <summary>
	/// The uid and, in mFriendCancelName, the name of the pending single refuse, used the same way
	/// by its callback.
	/// </summary>
	ulong mFriendCancelId=0;
	/// <summary>
	/// The uids sent in the last batch refuse; the callback removes apply entries matching any of
	/// them and compares its length with m_DelCount.
	/// </summary>
	ulong[] mRefuseIds;
	/// <summary>
	/// Mail ids sent in the last mail.delete, matched against all three lists in the callback.
	/// </summary>
	int[] mids;
	
	/// <summary>
	/// The friend library here is only counted, sorted, emptied and cleared by this class, while
	/// the public MailFriend_ItemLibray property and the callbacks use FriendManager's apply
	/// library instead.
	/// </summary>
	MailSystemLibrary mMailSystem_ItemLibrary = new MailSystemLibrary();
	MailFriendLibrary mMailFriend_ItemLibrary = new MailFriendLibrary();
	MailBattleLibrary mMailBattle_ItemLibrary = new MailBattleLibrary();
	string mFriendAcceptName=string.Empty;
	string mFriendCancelName=string.Empty;
	/// <summary>
	/// Total entries queued by the last RequestMail_Del_From_Lib, refuses plus deletes; the refuse
	/// callback shows its alert only when this equals its own id count, that is when no deletes
	/// were queued.
	/// </summary>
	public int m_DelCount=0;
	/// <summary>
	/// Decides whether the pending mail.delete shows loading and the success alert; the public
	/// RequestMail_FriendDel always passes true.
	/// </summary>
	bool mDelIsShowLoading = true;	
	void Awake(){
		msInst = this;
		Init();
		RegisterResendRule();
	}
	void RegisterResendRule() {
		Network.msInst.ReqQueue.AddResendApi("mail.get");
		Network.msInst.ReqQueue.AddResendApi("mail.read");
		Network.msInst.ReqQueue.AddResendApi("friends.confirm");
		Network.msInst.ReqQueue.AddResendApi("mail.delete");
	}

	/// <summary>
	/// Empties the three internal libraries only; the apply entries reached through
	/// MailFriend_ItemLibray belong to FriendManager and stay.
	/// </summary>
	public void ClearAll(){
		mMailSystem_ItemLibrary.ClearAll();
		mMailFriend_ItemLibrary.ClearAll();
		mMailBattle_ItemLibrary.ClearAll();
	}
	public MailSystemLibrary MailSystem_ItemLibray
	{
		get{
			return mMailSystem_ItemLibrary;
		}
	}
	/// <summary>
	/// Returns FriendManager's apply library rather than mMailFriend_ItemLibrary, so reads, flags
	/// and removals made through this property land in FriendManager's list.
	/// </summary>
	public MailFriendLibrary MailFriend_ItemLibray
	{
		get{
			return FriendManager.msInst.FriendApply_Library;
		}
	}
	public MailBattleLibrary MailBattle_ItemLibray
	{
		get{
			return mMailBattle_ItemLibrary;
		}
	}
	/// <summary>
	/// This listener stays registered for the object's life, unlike the per-request listeners that
	/// each callback removes.
	/// </summary>
	public void Init(){
		Network.msInst.AddMsgListener("mail.new",typeof(SystemGet.ResponseNew), RequestMail_NewCallback,this);
	}
	
	void RequestMail_NewCallback(object msg){
		SystemGet.ResponseNew response = (SystemGet.ResponseNew)msg;
		if(response != null){
			if(response.errno == 0){
				// Passing the current system count as the start index makes MailDataAdd append a
				// new slot instead of overwriting one; the friend and battle counts are passed but
				// not advanced.
				int i=mMailSystem_ItemLibrary.mMailSystemList.Count;
				int m=mMailFriend_ItemLibrary.mMailFriendList.Count;
				int n=mMailBattle_ItemLibrary.mMailBattleList.Count;
				MailDataAdd(response.data,ref i,ref m,ref n);
				mMailSystem_ItemLibrary.Sort();
				mMailFriend_ItemLibrary.Sort();
				mMailBattle_ItemLibrary.Sort();
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_System_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Battle_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_State_Change,null);
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "mail.get";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,m_ManagerError);
				Utility.Log("Mail_SystemGet失败");
			}
		}
	}

	

	/// <summary>
	/// Writes one server mail into system slot ii, reusing the object there or appending one, then
	/// advances ii; mm and nn are neither read nor changed. Type 1 takes the server's title and
	/// content, other types build them from def-table strings formatted with data.other fields. A
	/// type with no branch, or MAIL_TYPE_OTHER with null other, leaves title and content as the
	/// slot already held them.
	/// </summary>
	void MailDataAdd(SystemGet.ResponseItemData data,ref int ii,ref int mm,ref int nn)
	{
		MailSystemItem item = mMailSystem_ItemLibrary.getItemAtIndexWillSetData(ii);
		if(data.type == 1){
			item.content = data.content;
			item.title = data.title;
		}else if (data.type == (int)MailType.MAIL_TYPE_RANK_WORSHIP) {
			item.title = Utility.getDescFromDef(200080);
			item.content = Utility.GetFormatString(300032,data.other.name,data.other.money);
		}else if (data.type == (int)MailType.MAIL_TYPE_OTHER) {
			if(data.other != null){
				item.title = Utility.getDescFromDef(200126);
				item.content = Utility.GetFormatString(300043,data.other.times);
			}			
		}else if (data.type == (int)MailType.MAIL_TYPE_CREDITS) {
			// Rank 1 selects a different credit text from every other rank.
			if(data.other.rank==1){
				item.content = Utility.GetFormatString(300041,data.other.score);
			}else{
				item.content = Utility.GetFormatString(300042,data.other.score);
			}
			item.title = Utility.getDescFromDef(200125);
		}else if (data.type == (int)MailType.MAIL_TYPE_ORE) {
			item.content = string.Empty+Utility.changeEnterString(Utility.GetFormatString(300053,data.other.rank));
			item.title = Utility.getDescFromDef(200171);
		}else if (data.type == (int)MailType.MAIL_TYPE_HEROFULL) {
			item.content = string.Empty+Utility.changeEnterString(Utility.GetFormatString(300140,data.other.rank));
			item.title = Utility.getDescFromDef(200249);
		}else if (data.type == (int)MailType.MAIL_TYPE_BE_DARE) {
			item.title = Utility.GetFormatString(300034,data.other.name);
			item.content = Utility.GetFormatString(300036,data.other.name,data.other.rank);
		}else if (data.type == (int)MailType.MAIL_TYPE_SYSTEM) {
			item.title = Utility.getDescFromDef(200083);
			int itemID=0;
			// With no attached items the config lookup falls back to item id 0.
			if(data.items != null && data.items.Length > 0){
				itemID = data.items[0].id;
			}else{
				itemID = 0;
			}
			
			// Items of this type appear only in the text; the copy below skips them, so canRecv is
			// false for this type.
			item.content = Utility.GetFormatString(300033,ConfigMgr.Instance.ItemItem.configs[itemID].name,Utility.getStringFromTime(data.time),data.other.name);
		}else if (data.type == (int)MailType.MAIL_TYPE_RANK) {
			// Three cases by which name arrays hold names: winners only, losers only, or both; if
			// both are null no branch runs and content keeps the slot's old value. Each name is
			// wrapped in a [00FF00]…[-] color tag and joined with 、, so winnames {A, B} gives
			// [00FF00]A[-]、[00FF00]B[-].
			if((data.other.losenames==null||data.other.losenames.Length==0)&&data.other.winnames!=null){//01 胜利
				string str=string.Empty;
				for(int i=0;i<data.other.winnames.Length;i++){
					str=str+"[00FF00]"+data.other.winnames[i]+"[-]";
					if(i+1<data.other.winnames.Length){
						str+="、";
					}
				}
				item.content = Utility.GetFormatString(300146,str,data.other.awardmoney);
				
			}else if((data.other.winnames==null||data.other.winnames.Length==0)&&data.other.losenames!=null){//10
				string str=string.Empty;
				for(int i=0;i<data.other.losenames.Length;i++){
					str=str+"[00FF00]"+data.other.losenames[i]+"[-]";
					if(i+1<data.other.losenames.Length){
						str+="、";
					}
				}
				item.content = Utility.GetFormatString(300145,str,data.other.losemoney);
			}else if(data.other.losenames!=null&&data.other.winnames!=null){//11
				string str1=string.Empty;
				for(int i=0;i<data.other.winnames.Length;i++){
					str1=str1+"[00FF00]"+data.other.winnames[i]+"[-]";
					if(i+1<data.other.winnames.Length){
						str1+="、";
					}
				}
				string str2=string.Empty;
				for(int i=0;i<data.other.losenames.Length;i++){
					str2=str2+"[00FF00]"+data.other.losenames[i]+"[-]";
					if(i+1<data.other.losenames.Length){
						str2+="、";
					}
				}
				// The combined text takes the losers and their money first, then the winners and
				// theirs.
				item.content = Utility.GetFormatString(300114,str2,data.other.losemoney,str1,data.other.awardmoney);
			}
			item.title = Utility.getDescFromDef(200237);
		}
		item.time = data.time;
		item.isRecv = (data.readed==1);
		item.id = data.id;
		item.type = data.type;		
		// Cleared before refilling because a reused slot may still hold an earlier mail's drops.
		item.itemIdList.Clear();
		if(data.items != null&&data.type != (int)MailType.MAIL_TYPE_SYSTEM)
		{
			for(int i=0;i<data.items.Length;i++){
				MailDropItem dropItem = new MailDropItem();
				dropItem.id = data.items[i].id;
				dropItem.num = data.items[i].num;
				item.itemIdList.Add(dropItem);
			}
		}
		ii++;
	}
	
	/// <summary>
	/// Full refresh: the system list is first cut to the server's length, then slots 0..n-1 are
	/// overwritten in server order, reusing item objects. With 5 local items and 3 from the server,
	/// 3 rewritten items remain; with 2 local, the third is appended. A null list empties all three
	/// internal libraries, and the four events fire either way.
	/// </summary>
	void MailDataGet(SystemGet.ResponseData responseData)
	{
		if(responseData.list != null)
		{
			mMailSystem_ItemLibrary.removeAfterIndex(responseData.list.Length);
			int i=0;
			int m=0;
			int n=0;
			foreach(SystemGet.ResponseItemData data in responseData.list)
			{				
				MailDataAdd(data,ref i,ref m,ref n);				
			}
			// Sorting after every slot is written puts unread mail first and newer mail first
			// within each group.
			mMailSystem_ItemLibrary.Sort();
			mMailFriend_ItemLibrary.Sort();
			mMailBattle_ItemLibrary.Sort();
		}else {
			mMailSystem_ItemLibrary.removeAfterIndex(0);
			mMailFriend_ItemLibrary.removeAfterIndex(0);
			mMailBattle_ItemLibrary.removeAfterIndex(0);
		}
		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_System_Get,null);
		Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);
		Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Battle_Get,null);
		Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_State_Change,null);
	}
	
	/// <summary>
	/// The listener added here is removed by the callback, so it serves one reply.
	/// </summary>
	public void RequestMail_Get(){
		Network.msInst.AddMsgListener("mail.get",typeof(SystemGet.Response), RequestMail_GetCallback,this);
		SystemGet.Request request = new SystemGet.Request();
		Network.msInst.SendMsg(request);
	}
	
	void RequestMail_GetCallback(object msg){
		Network.msInst.RemoveMsgListener(this,"mail.get");
		SystemGet.Response response = (SystemGet.Response)msg;
		if(response != null){
			if(response.errno == 0){
				MailDataGet(response.data);
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "mail.get";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,m_ManagerError);
				Utility.Log("Mail_SystemGet失败");
			}
		}
	}
	
	/// <summary>
	/// Reads one mail by id; the id and loading flag are kept in fields because the callback
	/// receives only the response.
	/// </summary>
	public void RequestMail_SystemRecv(int id ,bool isShowLoading = true){
		mSystemRecvId = id;
		mIsShowLoading = isShowLoading;
		if(isShowLoading){
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,true);
		}
		Network.msInst.AddMsgListener("mail.read",typeof(SystemRecv.Response), RequestMail_SystemRecvCallback,this);
		SystemRecv.Request request = new SystemRecv.Request(id);
		Network.msInst.SendMsg(request);
	}

	/// <summary>
	/// The indicator is lowered before the response is checked, so it clears on error and on a null
	/// response too.
	/// </summary>
	void RequestMail_SystemRecvCallback(object msg){
		if(mIsShowLoading){
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,false);
		}
		Network.msInst.RemoveMsgListener(this,"mail.read");
		SystemRecv.Response response = (SystemRecv.Response)msg;
		if(response != null){
			if(response.errno == 0){
				MailSystemItem item=null;
				// Finds the system item with the stored id, marks it received and, for non-system
				// types with drops, alerts their names and counts, e.g. " {name}x5,{name}x2" with
				// a leading space and comma separators.
				foreach(MailSystemItem m_item in MailSystem_ItemLibray.mMailSystemList){
					if(m_item.id == mSystemRecvId){
						m_item.isRecv = true;		
						if(m_item.type != (int)MailType.MAIL_TYPE_SYSTEM &&m_item.itemList.Length>0){
							string data = " ";
							for(int i=0;i<m_item.itemList.Length;i++){
								ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[(int)m_item.itemList[i].id];
								data=data+config.name+"x"+m_item.itemList[i].num;
								if(i!=m_item.itemList.Length-1){
									data=data+",";
								}				
							}
							Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(300056,data));							
						}
						item = m_item;
						// Items other than type 1 leave the list once read, while type 1 items
						// stay marked received; removing inside foreach works only because the
						// break right after ends the enumeration.
						if(m_item.type != 1){
							MailSystem_ItemLibray.mMailSystemList.Remove(m_item);
						}
						break;
					}
				}
				// The same id is also marked read in the friend and battle lists; these loops do
				// not stop at the first match.
				foreach(MailFriendItem m_item in MailFriend_ItemLibray.mMailFriendList){
					if(m_item.id == mSystemRecvId){
						m_item.isRead = true;
					}
				}
				foreach(MailBattleItem m_item in mMailBattle_ItemLibrary.mMailBattleList){
					if(m_item.id == mSystemRecvId){
						m_item.isRead = true;
					}
				}
				mMailSystem_ItemLibrary.Sort();
				MailFriend_ItemLibray.Sort();
				mMailBattle_ItemLibrary.Sort();
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_System_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Battle_Get,null);
				// The state event carries the found item, or null when no system item had the id.
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_State_Change,item);
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "mail.read";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,m_ManagerError);
				Utility.Log("Mail_SystemRecv失败");
			}
		}
	}
	
	public void RequestMail_FriendAccept(ulong id,string name){
		mFriendAcceptId = id;
		mFriendAcceptName = name;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,true);
		Network.msInst.AddMsgListener("friends.confirm",typeof(FriendAccept.Response), RequestMail_FriendAcceptCallback,this);
		FriendAccept.Request request = new FriendAccept.Request(id);
		Network.msInst.SendMsg(request);
	}
	
	void RequestMail_FriendAcceptCallback(object msg){
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,false);
		Network.msInst.RemoveMsgListener(this,"friends.confirm");
		FriendAccept.Response response = (FriendAccept.Response)msg;
		if(response != null){
			if(response.errno == 0)
			{
				// Removes only the first apply entry with the uid and then asks FriendManager to
				// reload friends; if nothing matches, no reload is asked but the alert still
				// shows.
				for(int i=0;i<FriendManager.msInst.FriendApply_Library.mMailFriendList.Count;i++){
					if(FriendManager.msInst.FriendApply_Library.mMailFriendList[i].uid==mFriendAcceptId){
						FriendManager.msInst.FriendApply_Library.mMailFriendList.RemoveAt(i);
						FriendManager.msInst.RequestFriend_Get(false);
						break;
					}
				}	
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(100047,null,mFriendAcceptName));
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);	
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "friends.confirm";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,m_ManagerError);
				Utility.Log("Mail_FriendAccept失败");
			}
		}
	}
	
	/// <summary>
	/// Refuses a single application through friends.refuse, the same API RequestMail_Refuse uses
	/// with its own callback.
	/// </summary>
	public void RequestMail_FriendCancel(ulong id,string name){
		mFriendCancelId = id;
		mFriendCancelName = name;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,true);
		Network.msInst.AddMsgListener("friends.refuse",typeof(Refuse.Response), RequestMail_FriendCancelCallback,this);
		Refuse.Request request = new Refuse.Request(new ulong[]{id});
		Network.msInst.SendMsg(request);
	}

	void RequestMail_FriendCancelCallback(object msg){
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,false);
		Network.msInst.RemoveMsgListener(this,"friends.refuse");
		Refuse.Response response = (Refuse.Response)msg;
		
		if(response != null){
			if(response.errno == 0)
			{
				// Removes the first matching apply entry; unlike the accept path, the friend list
				// is not reloaded and only friend events are dispatched.
				for(int i=0;i<FriendManager.msInst.FriendApply_Library.mMailFriendList.Count;i++){
					if(FriendManager.msInst.FriendApply_Library.mMailFriendList[i].uid==mFriendCancelId){
						FriendManager.msInst.FriendApply_Library.mMailFriendList.RemoveAt(i);
						break;
					}
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(100048,null,mFriendCancelName));
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Friend_State_Change,null);
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "friends.confirm";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,m_ManagerError);
				Utility.Log("Mail_FriendCancel失败");
			}
		}
	}
	
	/// <summary>
	/// Null or empty input sends nothing and leaves the loading indicator untouched.
	/// </summary>
	public void RequestMail_Refuse(ulong[] ids){
		if(ids != null&&ids.Length>0){
			mRefuseIds = ids;
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,true);
			Network.msInst.AddMsgListener("friends.refuse",typeof(Refuse.Response), RequestMail_RefuseCallback,this);
			Refuse.Request request = new Refuse.Request(ids);
			Network.msInst.SendMsg(request);
		}
	}

	void RequestMail_RefuseCallback(object msg){
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,false);
		Network.msInst.RemoveMsgListener(this,"friends.refuse");
		Refuse.Response response = (Refuse.Response)msg;
		if(response != null){
			if(response.errno == 0)
			{
				// Walks backwards so RemoveAt does not shift entries not yet visited; only
				// apply-type entries whose uid is in mRefuseIds are removed, and the inner break
				// stops at the first matching id.
				for(int i=MailFriend_ItemLibray.mMailFriendList.Count-1;i>=0;i--){
					for(int m=0;m<mRefuseIds.Length;m++){
						if(MailFriend_ItemLibray.mMailFriendList[i].uid==mRefuseIds[m]&&MailFriend_ItemLibray.mMailFriendList[i].type==MailFriendItemType.MAIL_FRIEND_TYPE_APPLY){
							MailFriend_ItemLibray.mMailFriendList.RemoveAt(i);
							break;
						}
					}
				}
				// Example: a batch of 2 applications and 3 mails sets m_DelCount to 5, so this
				// alert is skipped and the delete callback shows its own with 3.
				if(m_DelCount==mRefuseIds.Length){
					Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(100049,null,m_DelCount));//成功移除记录
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_State_Change,null);
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "friends.refuse";
				// A refuse failure is shown directly as an OK alert with the error text instead of
				// a GE_MANAGER_ERROR event.
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String,m_ManagerError.ErrorString());
				Utility.Log("Mail_Refuse失败,errno="+response.errno);
			}
		}
	}
	
	public void RequestMail_FriendDel(int[] ids){
		RequestMail_FriendDel(ids,true);
	}
	
	void RequestMail_FriendDel(int[] ids,bool isShowLoading){
		mids = ids;
		mDelIsShowLoading = isShowLoading;
		if(mDelIsShowLoading){
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,true);
		}
		Network.msInst.AddMsgListener("mail.delete",typeof(FriendDel.Response), RequestMail_FriendDelCallback,this);
		FriendDel.Request request = new FriendDel.Request(ids);
		Network.msInst.SendMsg(request);
	}
	
	void RequestMail_FriendDelCallback(object msg){
		if(mDelIsShowLoading){
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,false);
		}
		Network.msInst.RemoveMsgListener(this,"mail.delete");
		FriendDel.Response response = (FriendDel.Response)msg;
		if(response != null){
			if(response.errno == 0){
				// Ids are matched against every list because one mail.delete may carry friend,
				// system and battle ids together; each list is walked backwards so removals skip
				// nothing.
				if(mids != null){
					for(int i=MailFriend_ItemLibray.mMailFriendList.Count-1;i>=0;i--){
						for(int m=0;m<mids.Length;m++){
							if(MailFriend_ItemLibray.mMailFriendList[i].id==mids[m]){
								MailFriend_ItemLibray.mMailFriendList.RemoveAt(i);
								break;
							}
						}
					}					
				}
				if(mids != null){
					for(int i=MailSystem_ItemLibray.mMailSystemList.Count-1;i>=0;i--){
						for(int m=0;m<mids.Length;m++){
							if(MailSystem_ItemLibray.mMailSystemList[i].id==mids[m]){
								MailSystem_ItemLibray.mMailSystemList.RemoveAt(i);
								break;
							}
						}
					}
				}
				if(mids != null){
					for(int i=MailBattle_ItemLibray.mMailBattleList.Count-1;i>=0;i--){
						for(int m=0;m<mids.Length;m++){
							if(MailBattle_ItemLibray.mMailBattleList[i].id==mids[m]){
								MailBattle_ItemLibray.mMailBattleList.RemoveAt(i);
								break;
							}
						}
					}
				}
				if(mDelIsShowLoading){
					// The count shown is the number of ids sent, not the number of entries
					// actually removed.
					Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(100049,null,mids.Length));//成功删除信应
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_System_Get,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Friend_Get,null);		
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_Battle_Get,null);		
				Events.msInst.DispatchEvent(enumGameEvent.GE_Mail_State_Change,null);
			}else {
				ManagerError m_ManagerError = new ManagerError();
				m_ManagerError.ErrorCode = response.errno;
				m_ManagerError.ProtocolApi = "mail.delete";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,m_ManagerError);
				Utility.Log("Mail_FriendDel失败");
			}
		}
	}
	
	/// <summary>
	/// Clears every deletion mark, in FriendManager's apply list and the two internal lists.
	/// </summary>
	public void ResetDel(){
		foreach(MailFriendItem item in MailFriend_ItemLibray.mMailFriendList){
			item.isWillDel = false;
		}
		foreach(MailSystemItem item in mMailSystem_ItemLibrary.mMailSystemList){
			item.isWillDel = false;
		}
		foreach(MailBattleItem item in mMailBattle_ItemLibrary.mMailBattleList){
			item.isWillDel = false;
		}
	}
	
	/// <summary>
	/// Sends marked entries in two groups: apply entries by uid to friends.refuse, all others by
	/// mail id to mail.delete, and both requests may be pending together. m_DelCount is reset and
	/// then summed, so 1 application plus 2 system mails gives 3. If nothing is marked, alert
	/// 100100 shows and nothing is sent.
	/// </summary>
	public void RequestMail_Del_From_Lib(){
		List<int> listDel = new List<int>();
		List<ulong> listReflushDel = new List<ulong>();
		foreach(MailFriendItem item in MailFriend_ItemLibray.mMailFriendList){
			if(item.isWillDel){
				if(item.type == MailFriendItemType.MAIL_FRIEND_TYPE_APPLY){
					listReflushDel.Add(item.uid);
				}else{
					listDel.Add(item.id);
				}
			}
		}
		foreach(MailSystemItem item in mMailSystem_ItemLibrary.mMailSystemList){
			if(item.isWillDel){
				listDel.Add(item.id);
			}
		}
		foreach(MailBattleItem item in mMailBattle_ItemLibrary.mMailBattleList){
			if(item.isWillDel){
				listDel.Add(item.id);
			}
		}
		m_DelCount = 0;
		if(listReflushDel.Count>0){
			m_DelCount+=listReflushDel.Count;
			RequestMail_Refuse(listReflushDel.ToArray());
		}
		if(listDel.Count>0){
			m_DelCount+=listDel.Count;
			RequestMail_FriendDel(listDel.ToArray());
		}
		if(m_DelCount==0){
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg,100100);
		}
	}
	
	/// <summary>
	/// True as soon as one system item is not received; an empty list gives false.
	/// </summary>
	public bool hasSystemNewMail
	{
		get{
			foreach(MailSystemItem item in MailSystem_ItemLibray.mMailSystemList){
				if(item.isRecv == false){
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Friend and battle entries use isRead where system items use isRecv.
	/// </summary>
	public bool hasFriendNewMail
	{
		get{
			foreach(MailFriendItem item in MailFriend_ItemLibray.mMailFriendList){
				if(item.isRead == false){
					return true;
				}
			}
			return false;
		}
	}
	public bool hasBattleNewMail
	{
		get{
			foreach(MailBattleItem item in MailBattle_ItemLibray.mMailBattleList){
				if(item.isRead == false){
					return true;
				}
			}
			return false;
		}
	}
	public bool hasNewMail
	{
		get{			
			// Short-circuits in system, friend, battle order.
			if(hasSystemNewMail||hasFriendNewMail||hasBattleNewMail){
				return true;
			}else{
				return false;
			}
		}
	}
}

/// <summary>
/// One attached drop: item config id and count, copied from the server's item list.
/// </summary>
public class MailDropItem{
	public int id;
	public int num;
}

/// <summary>
/// Display record for one system mail; later refreshes may rewrite the same object because
/// MailDataAdd reuses slots.
/// </summary>
public class MailSystemItem{
	public int id;
	public string title;
	public string content;
	public int type;
	public bool isRecv;
	public uint time;
	public List<MailDropItem> itemIdList = new List<MailDropItem>();
	public bool isWillDel;
	public List<BagItem> mItemList = new List<BagItem>();
	/// <summary>
	/// Sender label by mail type; types without a case give an empty string, and rank and rank-luck
	/// share one label.
	/// </summary>
	public string SendName
	{
		get{
			switch((MailType)type)
			{
			case MailType.MAIL_TYPE_SYSTEM:
				return Utility.getDescFromDef(200230);
			case MailType.MAIL_TYPE_PLUNDERED:
				return Utility.getDescFromDef(200232);
			case MailType.MAIL_TYPE_BE_DARE:
				return Utility.getDescFromDef(200233);
			case MailType.MAIL_TYPE_CREDITS:
				return Utility.getDescFromDef(200231);
			case MailType.MAIL_TYPE_RANK:
				return Utility.getDescFromDef(200234);
			case MailType.MAIL_TYPE_ORE:
				return Utility.getDescFromDef(200235);
			case MailType.MAIL_TYPE_THIEF:
				return Utility.getDescFromDef(200236);
			case MailType.MAIL_TYPE_RANK_LUCK:
				return Utility.getDescFromDef(200234);
			}
			return string.Empty;
		}
	}
	
	/// <summary>
	/// True when the mail has drops; MAIL_TYPE_SYSTEM mail never gets drops copied, so it is false
	/// for that type.
	/// </summary>
	public bool canRecv{
		get{
			return itemIdList.Count>0;
		}
	}
	
	/// <summary>
	/// Syncs the mItemList pool to itemIdList on every read: slots are reused or added in order,
	/// surplus ones are trimmed, and a new array is returned. With 3 pooled items and 1 drop, slot
	/// 0 is rewritten and slots 2 and 1 are removed.
	/// </summary>
	public BagItem[] itemList
	{
		get
		{
			for(int i=0;i<itemIdList.Count;i++){
				BagItem item = null;
				if(i < mItemList.Count){
					item = mItemList[i];
				}else{
					item = new BagItem();
					mItemList.Add(item);
				}
				item.id = (uint)itemIdList[i].id;
				item.ItemConfig = ConfigMgr.Instance.ItemItem.configs[itemIdList[i].id];
				item.num =itemIdList[i].num;				
			}
			for(int i=mItemList.Count-1;i>=itemIdList.Count;i--){
				mItemList.RemoveAt(i);
			}
			return mItemList.ToArray();
		}
	}
}


/// <summary>
/// Index-addressed list, so refreshes can overwrite slots in place instead of rebuilding items.
/// </summary>
public class MailSystemLibrary
{
	public List<MailSystemItem> mMailSystemList = new List<MailSystemItem>();
	SortMailSystemItem mSortItem = new SortMailSystemItem();
	public MailSystemItem GetItemAtIndex(int index)
	{
		// Out-of-range indexes give null instead of throwing.
		if(index>=mMailSystemList.Count ||index < 0)
			return null;
		return mMailSystemList[index];
	}
	public void AddItem(MailSystemItem item)
	{
		mMailSystemList.Add(item);
	}
	/// <summary>
	/// Returns the item at index or, past the end, appends a new one; the new item lands at the
	/// end, not at index, so callers must fill indexes in order. A negative index logs and returns
	/// null.
	/// </summary>
	public MailSystemItem getItemAtIndexWillSetData(int index)
	{
		if(index<0){
			Debug.LogError("MailSystem getItemAtIndexWillSetData index<0");
			return null;
		}
		MailSystemItem sInfo = GetItemAtIndex(index);
		if(null == sInfo)
		{
			sInfo = new MailSystemItem();
			mMailSystemList.Add(sInfo);
		}
		return sInfo;
	}
	/// <summary>
	/// Keeps the first index items: with 5 items and index 3, slots 4 and 3 are removed, leaving 3;
	/// an index at or past Count removes nothing.
	/// </summary>
	public void removeAfterIndex(int index)
	{
		if(index<0){
			Debug.LogError("MailSystem removeAfterIndex index<0");
			return;
		}
		for (int i = mMailSystemList.Count; i > index; -- i)
		{
			mMailSystemList.RemoveAt(i-1);
		}
	}
	
	public void ClearAll()
	{
		mMailSystemList.Clear();
	}
	public int GetItemCount()
	{
		return mMailSystemList.Count;
	}
	public void Sort(){
		mMailSystemList.Sort(mSortItem);
	}
}

/// <summary>
/// Orders unread before read and, within the same state, newer before older: unread adds 20 and the
/// newer time adds 1, so the read flag always outweighs time. An unread a1 at time 100 against a
/// read a2 at 200 scores 20 to 1 and sorts a1 first. Equal flags and times return 0, and List.Sort
/// is unstable, so such ties may reorder between sorts.
/// </summary>
public class SortMailSystemItem : IComparer<MailSystemItem>{
	public int Compare(MailSystemItem a1,MailSystemItem a2){
		int scoreA= 0;
		int scoreB = 0;
		if(a1.isRecv == false){
			scoreA += 20;
		}
		if(a2.isRecv == false){
			scoreB += 20;
		}
		if(a1.time > a2.time){
			scoreA++;
		}else if(a1.time < a2.time){
			scoreB++;
		}
		if(scoreA > scoreB)
			return -1;
		else if(scoreA < scoreB)
			return 1;
		return 0;
	}
}
