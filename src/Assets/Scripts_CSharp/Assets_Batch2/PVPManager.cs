/*
 * Starts rival battles of several kinds and keeps the current rival's battle data for the battle
 * scene. Each Request method shows the loading indicator, registers a one-shot listener on a
 * protocol name and sends a request. Its callback hides loading, removes the listener, then either
 * stores the rival data, deducts stamina and switches the game state to the PVP state, or
 * dispatches a manager error. The SetCurrentPvpBattleData overloads fill one shared statistics
 * object and rebuild the rival card list that GetRivalCardItem and GetItemById read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reached through msInst, which each Awake overwrites, so the last instance to wake is the one
/// used.
/// </summary>
public class PvpManager : MonoBehaviour {
    private PvpBattleStatisticsData mCurrentPvpData;
 	private TeamType mCurTeamType;
    public static PvpManager msInst = null; 

   	/// <summary>
   	/// Set by the request methods and read later when the rival data is stored, so the uid a
   	/// request was made for is still known in its callback.
   	/// </summary>
   	private ulong mUID;
   	public int battle_id ;
   	private int mItem;
	public ulong otherUid;

	/// <summary>
	/// Rival cards for the current battle; each SetCurrentPvpBattleData call clears and refills it.
	/// </summary>
	private List<BagCardItem> bagCardList = new List<BagCardItem>();

	private string sDobkRivalName = string.Empty;
    void Awake() {
        msInst = this;
		// Created once here and then only overwritten field by field, so CurrentRankData always
		// returns this same object.
		mCurrentPvpData = new PvpBattleStatisticsData();
    }
	
#region PvpData
	public PvpBattleStatisticsData CurrentRankData{
		get{
			return mCurrentPvpData;
		}
	}
	
	public TeamType CurTeamType{
		get{ return mCurTeamType;}
		set{ mCurTeamType = value;}
	}
	
	public void SetCurrentPvpBattleData(PvpNP.ResponseData data){
		// pvptype marks which overload filled the data: 0 here, 1 for the Starbattle response, 2
		// for the Ore response.
		mCurrentPvpData.pvptype = 0;
		mCurrentPvpData.pic = data.rival.pic;
        mCurrentPvpData.battleId = data.battle_id;
        // Uses the stored mUID, not a field of data, so the request or callback that last set mUID
        // decides this value.
        mCurrentPvpData.rivalUid = mUID;
		mCurrentPvpData.otype = 0;
        mCurrentPvpData.rivalName = data.rival.name;
		// 保存bag数据
		bagCardList.Clear();

		for (int i = 0; i < data.rival.team.Length; i++){
			BagCardItem card = new BagCardItem();
			card.InitWithPvpCard(data.rival.team[i]);
			bagCardList.Add(card);
		}
	}
	
	public void SetCurrentPvpBattleData(DwarfNP.Starbattle.ResponseData data){
		mCurrentPvpData.pvptype = 1;
		mCurrentPvpData.pic = data.rival.pic;
        mCurrentPvpData.battleId = data.id;
        mCurrentPvpData.rivalUid = (ulong)data.rival.u_id;
        mCurrentPvpData.rivalName = data.rival.name;
		mCurrentPvpData.otype = 0;
		CurTeamType = TeamType.Pvp_Dwarf;
		
		bagCardList.Clear();
		for ( int i=0; i<data.rival.team.Length; ++i )
		{
			// Only cards with dead at zero or below join the list; a rival team of three with one
			// card at dead 1 gives two cards.
			if (data.rival.team[i].dead <= 0)
			{
				BagCardItem card = new BagCardItem();
				card.InitWithPvpCard( data.rival.team[i] );
				bagCardList.Add(card);
			}
		}
		EnterPvp();
	}
	
	/// <summary>
	/// The Ore response brings no rival uid, name or picture here, so the caller supplies them; pic
	/// defaults to 0.
	/// </summary>
	public void SetCurrentPvpBattleData(Ore.StartBattle.ResponseData data, ulong uid, string name, int pic = 0){
		mCurrentPvpData.pvptype = 2;
		mCurrentPvpData.pic = pic;
        mCurrentPvpData.battleId = data.battle_id;
        mCurrentPvpData.rivalUid = uid;
        mCurrentPvpData.rivalName = name;
		mCurrentPvpData.otype = 0;
		CurTeamType = TeamType.Ore_Getpery;
		
		bagCardList.Clear();
		for ( int i=0; i<data.rival.team.Length; ++i )
		{
			BagCardItem card = new BagCardItem();
			card.InitWithPvpCard( data.rival.team[i] );
			bagCardList.Add(card);
		}
		EnterPvp();
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so the next SetCurrentPvpBattleData call changes what
	/// callers hold.
	/// </summary>
	public List<BagCardItem> GetRivalCardItem(){
		return bagCardList;
	}
	
	/// <summary>
	/// An id of 0 is logged and returns null without searching; otherwise it returns the first card
	/// with a matching id, or null if none matches.
	/// </summary>
	public BagItem GetItemById(uint specialId){
		if ( specialId == 0 )
		{
			Utility.LogError("GetItemById == 0");
			return null;
		}

		for ( int i=0; i<bagCardList.Count; ++i )
		{
			if ( bagCardList[i].id == specialId )
				return bagCardList[i];
		}
		return null;
	}
#endregion
 	
	/// <summary>
	/// 请求炫耀赛
	/// </summary>
	public void RequestDareRank(ulong uid) {
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		mUID = uid;
		// The listener is removed in the callback, so each request gets exactly one callback.
		Network.msInst.AddMsgListener("pvp.darerank", typeof(PvpNP.DareRank.Response), ReqDareRankCallback, this);
		PvpNP.DareRank.Request req = new PvpNP.DareRank.Request(uid);
		Network.msInst.SendMsg(req);
	}
	
	public void ReqDareRankCallback(object msg){
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "pvp.darerank");
		PvpNP.DareRank.Response result = (PvpNP.DareRank.Response)msg;
		// A null response only hides the loading indicator, with no error event and no state
		// change.
		if (result != null) {
			if (result.errno == 0) {
                SetCurrentPvpBattleData(result.data);
                battle_id = result.data.battle_id;
		        otherUid = result.data.rival.u_id;
                // Stamina is deducted locally only on success, using the cost from ArenaManager's
                // data.
                RoleManager.msInst.RoleStaminaChange(-(ArenaManager.msInst.ArenaRandom_ItemLibray.costStamina));
				Events.msInst.DispatchEvent(enumGameEvent.GE_PVP_DARERANK);
                EnterPvp();


			} else {
                ManagerError data = new ManagerError();
                data.ErrorCode = result.errno;
                data.ProtocolApi = "pvp.darerank";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
            }
		}
	}
	
	
	/// <summary>
	/// 请求掠宝赛
	/// </summary>
	public void RequestPvp_Dobk(ulong uid, int item,string sRivalName) {
        mItem = item;
        mUID = uid;
		sDobkRivalName = sRivalName;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		
		Network.msInst.AddMsgListener("pvp.startplunder", typeof(PvpNP.Dobk.Response), RequestPvp_DobkCallback, this);
		PvpNP.Dobk.Request req = new PvpNP.Dobk.Request(item, uid);
		Network.msInst.SendMsg(req);
	}
	
	/// <summary>
	/// 请求掠宝赛(回调)
	/// </summary>
	void RequestPvp_DobkCallback(object msg) {
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "pvp.startplunder");
		PvpNP.Dobk.Response result = (PvpNP.Dobk.Response)msg;
		if (result != null) {
			if (result.errno == 0) {
                SetCurrentPvpBattleData(result.data);
                RoleManager.msInst.RoleStaminaChange(-(DobkManager.msInst.DobkGrab_ItemLibray.costStamina));
				Events.msInst.DispatchEvent(enumGameEvent.GE_PVP_DOBK);
                EnterPvp();

                // The item lock is released only after a successful start; on error it stays.
                DobkManager.msInst.DelOneItemLock(mItem);
			} else {
                ManagerError data = new ManagerError();
                data.ErrorCode = result.errno;
                data.ProtocolApi = "pvp.startplunder";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
				Utility.Log("Pvp_Dobk失败");
            }
		}
	}
	
	/// <summary>
	/// 请求竞技场交战
	/// </summary>
	public void RequestPvp_Credits(int id, ulong helper)
	{
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        //监听API
        Network.msInst.AddMsgListener("arena.attack", typeof(PvpNP.Credits.Response), RequestPvp_CreditsCallback, this);
		//发送记录到服务器
		PvpNP.Credits.Request req = new PvpNP.Credits.Request(id, helper);
		Network.msInst.SendMsg(req);
	}
	
	/// <summary>
	/// 请求竞技场交战（回调）
	/// </summary>
    void RequestPvp_CreditsCallback(object msg)
    {
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		Network.msInst.RemoveMsgListener(this, "arena.attack");
        PvpNP.Credits.Response result = (PvpNP.Credits.Response)msg;
        if (result != null) {
            if (result.errno == 0) {
                battle_id = result.data.battle_id;
                otherUid = result.data.rival.u_id;
                // mUID is set to the rival before the data is stored, so an overload that reads
                // mUID stores this rival's uid.
                mUID = otherUid;
                SetCurrentPvpBattleData(result.data);
				PvpResultManager.Instance.mRivalName = result.data.rival.name;
                RoleManager.msInst.RoleStaminaChange(-(CreditsManager.msInst.CreditsData.costStamina));
				Events.msInst.DispatchEvent(enumGameEvent.GE_PVP_CREDITS);
				
                EnterPvp();
            } else {
                ManagerError data = new ManagerError();
                data.ErrorCode = result.errno;
                data.ProtocolApi = "arena.attack";
                Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR, data);
                Utility.Log("Pvp_CreditsGet失败");
            }
        }
    }
	
	public void EnterPvp() {
		// Every successful start ends here; switching the game state is what enters the battle.
		State.msInst.SetGameState(enumGameState.GS_PVP);
	}
}
