/*
 * Runs all game traffic through one Unity component that owns three connections: logic, login and
 * dir. It polls each connection for incoming data every 0.2 seconds and passes each response to
 * the listeners registered for its command. Listeners are kept as pooled NetEUnit entries inside
 * pooled lists, keyed by command string, and are removed either by delegate or by the hash code of
 * an owner object. Outgoing logic messages stay in a RequestQueue until a response with the same
 * seq arrives, so ResendQueueByRule can replay selected pending requests. Awake must run first
 * because it creates the pools, maps, queue and msInst.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections.Generic;

public class Network : MonoBehaviour {
	/// <summary>
	/// The logic connection. SendMsg, CanSendMsg and isLogicConnectOK all go through it, and only
	/// ConnectLogicSrv replaces it, shutting the old instance down first.
	/// </summary>
	private Connect mConnect = null;
	private LoginConnect mLoginConnect = null;
	private DirConnect mDirConnect = null;
	
	public ObjectPacker mPacker = null;
	/// <summary>
	/// Free NetEUnit objects. Units are taken from the front and returned to the end, so they are
	/// reused instead of allocated each time a listener is added.
	/// </summary>
	private List<NetEUnit> mNetEUnitPool = null;
	/// <summary>
	/// Free listener lists, filled with 20 in Awake. A list leaves the pool when a command gets its
	/// first listener and comes back once its last listener is removed.
	/// </summary>
	private List<List<NetEUnit>> mListPool = null;
	/// <summary>
	/// Maps a response command string to its listeners. A key is present only while its list is
	/// non-empty, because every removal path returns an emptied list to the pool and removes its
	/// key.
	/// </summary>
	private Dictionary<string, List<NetEUnit>> mMsgListeners = null;
	/// <summary>
	/// Maps a response command to the Type registered for it. AddMsgListener overwrites the entry
	/// on every call, so the most recent Type for a command wins.
	/// </summary>
	public Dictionary<string, Type> mMsgFactory = null;
	
	/// <summary>
	/// Set in Awake, so it is null until this component has woken up.
	/// </summary>
	static public Network msInst = null;





	//send message
    private NetworkDefine.RequestQueue mReqQueue = null;
	/// <summary>
	/// Whether the last SendMsg call was a heartbeat. SendMsg uses it to decide whether to send
	/// even when the connection state is not Ok.
	/// </summary>
	private bool mCurMsgIsHeart = false;
	private bool isConnect = false;
    /// <summary>
    /// Updated on every SendMsg that finds a connection, including heartbeats and calls that start
    /// a reconnect instead of sending.
    /// </summary>
    private DateTime mLastSendTime = DateTime.Now;
    //

    public NetworkDefine.RequestQueue ReqQueue
    {
        get { return mReqQueue; }
    }

    /// <summary>
    /// True when at least one request with this command string is still waiting for its response.
    /// FindAll returns a new list, so an empty result means none are pending.
    /// </summary>
    public bool HaveRequestWithApi(string api)
    {
        List<cmd_req> requests = mReqQueue.QueryRequests(api);
        if (requests != null && requests.Count > 0)
        {
            return true;
        }
        return false;
    }

	#region function of monobehaviour
	/// <summary>
	/// Creates all shared state. Every other member dereferences these fields, so calling any of
	/// them before Awake hits null.
	/// </summary>
	private void Awake()
	{
		msInst = this;
		
		mNetEUnitPool = new List<NetEUnit>();
		mListPool = new List<List<NetEUnit>>();
		for (int i= 0; i< 20; ++i)
		{
			mListPool.Add(new List<NetEUnit>());
		}
		mMsgListeners = new Dictionary<string, List<NetEUnit>>();
		mMsgFactory = new Dictionary<string, Type>();
		
		mPacker = new ObjectPacker();
        mReqQueue = new NetworkDefine.RequestQueue();
        mReqQueue.Init();
	}
	
	private void Start()
	{
		// Polls the connections every 0.2 seconds, starting after 0.2 seconds. Tick is looked up
		// by name, so renaming the method silently stops polling.
		InvokeRepeating("Tick", 0.2f, 0.2f);
	}
	#endregion
	
	/// <summary>
	/// Takes the first pooled unit, or allocates a new one when the pool is empty. AddMsgListener
	/// fills it with Set.
	/// </summary>
	private NetEUnit BorrowNetEUnit()
	{
		NetEUnit unit = null;
		if (mNetEUnitPool.Count > 0)
		{
			unit = mNetEUnitPool[0];
			mNetEUnitPool.RemoveAt(0);
		}
		else
		{
			unit = new NetEUnit();
		}
		
		return unit;
	}
	
	private void ReturnNetEUnit(NetEUnit unit)
	{
		if (unit != null)
		{
			unit.Reset();
			mNetEUnitPool.Add(unit);
		}
	}
	
	
	private List<NetEUnit> BorrowList()
	{
		List<NetEUnit> list = null;
		if (mListPool.Count > 0)
		{
			list = mListPool[0];
			mListPool.RemoveAt(0);
		}
		else
		{
			list = new List<NetEUnit>();
		}
		
		return list;
	}
	
	/// <summary>
	/// Returns any units still in the list to the unit pool and then clears it, so every list that
	/// goes back into the pool is empty.
	/// </summary>
	private void ReturnList(List<NetEUnit> list)
	{
		if (list != null)
		{
			for (int i=0; i<list.Count; ++i)
			{
				ReturnNetEUnit(list[i]);
			}
			list.Clear();
			
			mListPool.Add(list);
		}
	}
	
	/// <summary>
	/// Registers a listener with no owner, which stores hash code 0. Such entries can be removed
	/// only by delegate, because RemoveMsgListener(owner) does nothing for a null owner.
	/// </summary>
	public void AddMsgListener(string resp, Type type, NetMsgListener listener)
	{
		if (!string.IsNullOrEmpty(resp))
		{
			AddMsgListener(resp, type, listener, null);
		}
	}

	
	public void AddMsgListener(string resp, Type type, NetMsgListener listener, System.Object owner)
	{
		if (!string.IsNullOrEmpty(resp))
		{
			// The Type mapping is updated even when the listener turns out to be a duplicate.
			mMsgFactory[resp] = type;
			
			// if exist
			List<NetEUnit> list = null;
			if (!mMsgListeners.TryGetValue(resp, out list))
			{
				list = BorrowList();
				mMsgListeners.Add(resp, list);
			}

			bool isUse = false;
			// The duplicate check uses delegate equality, so the same method on the same target
			// counts as already registered. The owner is not compared.
			for (int i=0; i<list.Count; ++i)
			{

				if ((list[i].listener) == listener)
				{
					isUse = true;
					break;
				}
			}
			if (!isUse)
			{
				NetEUnit unit = BorrowNetEUnit();
				// The owner is stored only as its hash code, so removal by owner matches any
				// object whose GetHashCode returns the same value.
				unit.Set(owner == null ? 0 : owner.GetHashCode(), listener);
				list.Add(unit);
			}
			else
			{
				Utility.LogWarning("Repeat AddMsgListener: " + resp);
			}
		}
	}



    /// <summary>
    /// Only the disconnect-received event skips the listeners: it runs Tick directly to poll every
    /// connection once. Token timeout and all other commands are handed to
    /// OperationManager.DoVoidFuncOnMainThread to run DispatchMsgListener.
    /// </summary>
    public void DispatchMsgListenerOnMainThread(string resp, System.Object msg)
    {
        if (resp == NetworkDefine.Api.NET_DIS_CONNECT_RECV)
        {
			Tick();
			Utility.Log(">>>>>>>>>>>>>NetworkDefine.Api.NET_DIS_CONNECT_RECV");
        }
        else if (resp == NetworkDefine.Api.NET_TOKEN_OUTTIME)
		{
            OperationManager.DoVoidFuncOnMainThread(DispatchMsgListener, resp, msg);
            Utility.LogError(">>>>>>>>>>>>>NetworkDefine.Api.NET_TOKEN_OUTTIME");
		}
        else
        {
			OperationManager.DoVoidFuncOnMainThread(DispatchMsgListener, resp, msg);
			Debug.LogError(">>>>>>>>>>>>>DispatchMsgListenerOnMainThread Error" + msg.ToString());
        }
    }

    /// <summary>
    /// Calls every non-null listener for the command in registration order. An unknown command does
    /// nothing.
    /// </summary>
    private void DispatchMsgListener(string resp, System.Object msg)
    {
		List<NetEUnit> list = null;
		if (mMsgListeners.TryGetValue(resp, out list))
		{
			for (int i= 0; i< list.Count ; ++i)
			{
				if (list[i].listener != null)
				{
					list[i].listener(msg);
				}
			}
		}
	}
		
    /// <summary>
    /// Clears the pending request whose seq matches before notifying listeners, so
    /// HaveRequestWithApi already reports it as finished inside a listener. Example: a response
    /// with seq 7 removes the request sent with seq 7, whatever its cmd.
    /// </summary>
    public void OnRecvMsgRes(cmd_res res, System.Object msg)
    {

        mReqQueue.RemoveRequest(res.seq);
        DispatchMsgListener(res.cmd, msg);
    }
	
	
	/// <summary>
	/// Listeners run first, then every listener for the command is removed. Walking from the end
	/// keeps the remaining indices valid while RemoveMsgListener shrinks the list. Removing the
	/// last entry returns the list to the pool and drops the key, and the loop then ends at index
	/// -1.
	/// </summary>
	public void DispatchAndRemoveMsgListener(string resp, System.Object msg)
	{
		DispatchMsgListener(resp, msg);
		
		List<NetEUnit> list = null;
		if (mMsgListeners.TryGetValue(resp, out list))
		{
			for (int i= list.Count - 1; i>= 0 ; --i)
			{
				RemoveMsgListener(resp, list[i].listener);
			}
		}
	}


    /// <summary>
    /// Removes the first entry with this delegate, which is the only one because AddMsgListener
    /// rejects duplicates. An unknown command is logged as an error, and a known command without
    /// this delegate is left unchanged.
    /// </summary>
    public void RemoveMsgListener(string resp, NetMsgListener listener)
    {
		List<NetEUnit> list = null;
		if (mMsgListeners.TryGetValue(resp, out list))
		{
			for (int i= 0; i< list.Count ; ++i)
			{
				if (list[i].listener == listener)
				{
					// remove it
					ReturnNetEUnit(list[i]);
					
					list.RemoveAt(i);
					break;
				}
			}
			
			if (list.Count <= 0)
			{
				ReturnList(list);
				
				mMsgListeners.Remove(resp);
			}
		}
		else
		{
			Utility.LogError("RemoveMsgListener No such msg: " + resp);
		}
    }
	
	/// <summary>
	/// Removes entries by owner hash code. With no command it scans every command; with a command
	/// it removes only the first matching entry for it. A null owner does nothing.
	/// </summary>
	public void RemoveMsgListener(System.Object owner, string resp = null)
	{
		if (owner != null)
		{
			int hash = owner.GetHashCode();		
			
			List<NetEUnit> list = null;
			if (string.IsNullOrEmpty(resp))
			{
				bool isOver = false;
				// Removing a key from mMsgListeners while enumerating it would break the foreach.
				// So after each emptied list is removed, the scan breaks and restarts from the
				// beginning. isOver stays true only after a full pass that empties no list.
				while (!isOver)
				{
					isOver = true;
					
					foreach (KeyValuePair<string, List<NetEUnit>> pair in mMsgListeners)
					{
						list = pair.Value;
						if (list != null)
						{
							for (int i= 0; i< list.Count ; ++i)
							{
								if (list[i].hashcode == hash)
								{
									// remove it
									ReturnNetEUnit(list[i]);
									
									list.RemoveAt(i);
									// Steps back so the entry shifted into index i is still
									// checked. Every matching entry in the list is removed, not
									// just the first.
									i--;
								}
							}
						
							if (list.Count <= 0)
							{
								ReturnList(list);
							
								mMsgListeners.Remove(pair.Key);
							
								isOver = false;
							
								break;
							}
						}
					}
				}
			}
			else
			{
				if (mMsgListeners.TryGetValue(resp, out list))
				{
					for (int i= 0; i< list.Count ; ++i)
					{
						if (list[i].hashcode == hash)
						{
							// remove it
							ReturnNetEUnit(list[i]);
							
							list.RemoveAt(i);
							// Only the first entry for this owner is removed here, unlike the
							// all-commands branch.
							break;
						}
					}
					
					if (list.Count <= 0)
					{
						ReturnList(list);
						
						mMsgListeners.Remove(resp);
					}
				}
			}
		}
	}


	
	/// <summary>
	/// Pulls incoming data from each connection whose state is Ok. Connections in any other state,
	/// or not yet created, are skipped.
	/// </summary>
	private void Tick()
	{
		if (mConnect != null && mConnect.GetConnectState() == enumConnectState.Ok)
		{
			mConnect.RecvMsg();
		}

		if (mLoginConnect != null && mLoginConnect.GetConnectState() == enumConnectState.Ok)
		{
			mLoginConnect.RecvMsg();
		}

		if (mDirConnect != null && mDirConnect.GetConnectState() == enumConnectState.Ok)
		{
			mDirConnect.RecvMsg();
		}
	}

    /// <summary>
    /// True as soon as a logic connection object exists, whatever its connection state.
    /// </summary>
    public bool CanSendMsg() 
    {
        return !(null == mConnect);
    }

    public DateTime LastSendTime
    {
        get { return mLastSendTime; }
        set { mLastSendTime = value;}
    }

    public bool CurMsgIsHeart
    {
        get { return mCurMsgIsHeart; }
        set { mCurMsgIsHeart = value; }
    }

    public void SendMsg(System.Object msg)
    {
        SendMsg(msg, false);
    }

    /// <summary>
    /// Each call increments MainUi.sendtimes, even when there is no connection. The request is
    /// queued before sending and stays pending until OnRecvMsgRes sees its seq. A non-heartbeat
    /// message on a connection that is not Ok makes LoginManager call ConnectLogicSrv instead of
    /// being sent, and stays queued where ResendQueueByRule can replay it. Heartbeats go to the
    /// connection whatever its state.
    /// </summary>
    public void SendMsg(System.Object msg, bool isHeartMsg)
    {
        MainUi.sendtimes++;
		if (mConnect != null)
		{
            mReqQueue.AddRequest(msg as cmd_req);
            mLastSendTime = DateTime.Now;
            mCurMsgIsHeart = isHeartMsg;
            if (!mCurMsgIsHeart && mConnect.GetConnectState() != enumConnectState.Ok)
            {
                LoginManager.msInst.ConnectLogicSrv();
            }
            else
            {
                mConnect.SendMsg(msg);
            }
		}
		else
		{
			Utility.LogError("No Connect ...");
		}
	}
	
	public void SendLoginMsg(System.Object msg)
	{
		if (mLoginConnect != null)
		{
			mLoginConnect.SendMsg(msg);
		}
		else
		{
			Utility.LogError("No login Connect ...");
		}
	}

	public void SendDirMsg(System.Object msg)
	{
		if (mDirConnect != null)
		{
			mDirConnect.SendMsg (msg);
		}
		else
		{
			Utility.LogError("No Dir Connect ...");
		}
	}
	
	/// <summary>
	/// The queue is copied because ClearAll empties the same list and SendMsg adds resent requests
	/// back to it. Example: pending a (resend api), b (bag api) and c (neither) leaves only a,
	/// queued again and re-sent, calls RequestGet once for b, and drops c. Each bag-api request
	/// causes its own RequestGet.
	/// </summary>
	public void ResendQueueByRule()
	{
		//列表备份一份
		List<cmd_req> copyRequestingMsgs=new List<cmd_req>(ReqQueue.RequestingMsgs);
		//清空原有的
		mReqQueue.ClearAll();

		foreach (cmd_req request in copyRequestingMsgs)
		{
			if (mReqQueue.IsResendApi(request.cmd))
			{
				SendMsg(request);
			}
			else if (mReqQueue.IsIngoreAndGetBagApi(request.cmd))
			{
				//设定的item要手动刷新背包
                BagManager.msInst.RequestGet();
			}
		}
	}
	
	public void ClearReqQueue()
	{
		mReqQueue.ClearAll();
	}
	
	//--------------Connect------------------------
	public void ConnectLoginSrv(NetPrepareCallback cb, ulong userid = 0)
	{
		// Any existing login connection is shut down before it is replaced. The new one gets this
		// component, the user id (0 by default) and the callback.
		if (mLoginConnect != null)
		{
			mLoginConnect.Shutdown();
		}
		
		mLoginConnect = new LoginConnect(this,userid, cb);
	}
	
	/// <summary>
	/// Shutdown leaves mLoginConnect pointing at the shut-down object, so isLoginConnectOK then
	/// reports whatever state that object returns.
	/// </summary>
	public void DisConnectLoginSrv()
	{
		if (mLoginConnect != null)
		{
			Utility.Log("DisConnectLogin");
			mLoginConnect.Shutdown ();
		}
		else
		{
			Utility.Log("DisConnectLogin mLoginConnect is null");
		}
	}

	public bool isLoginConnectOK
	{
		get 
		{
			if(mLoginConnect != null && mLoginConnect.GetConnectState() == enumConnectState.Ok) 
			{
				return true;
			}
			return false;
		}
	}
	
	public void ConnectDirSrv(string host, int port, ulong uid, int timstamp, string token, int token_index, NetPrepareCallback cb)
    {
		if (mDirConnect != null)
		{
			mDirConnect.Shutdown();
		}
		
		mDirConnect = new DirConnect(this, host, port, uid, timstamp, token, cb);
	}
	
	public void DisConnectDirSrv()
	{
		if ( mDirConnect != null )
		{
			Utility.Log("DisConnectDir");
			mDirConnect.Shutdown ();
		}
		else
		{
			Utility.Log("DisConnectLogin mDirConnect is null");
		}
	}
	
	public bool isDirConnectOK
	{
		get 
		{
			if(mDirConnect != null && mDirConnect.GetConnectState() == enumConnectState.Ok) 
			{
				return true;
			}
			return false;
		}
	}
	
	public void DisConnectLogicSrv()
	{
		if ( mConnect != null )
		{
			Utility.Log("DisConnectLogicSrv");
			mConnect.Shutdown ();
		}
		else
		{
			Utility.Log("DisConnectLogicSrv mLogicConnect is null");
		}
	}
	
	public bool isLogicConnectOK
	{
		get 
		{
			if(mConnect != null && mConnect.GetConnectState() == enumConnectState.Ok) 
			{
				return true;
			}
			return false;
		}
	}
	
    /// <summary>
    /// Opens a logic connection from just a user id and a callback, shutting the previous one down
    /// first.
    /// </summary>
    public void ConnectLogicSrv(ulong uid , NetPrepareCallback cb)
    {
        if (mConnect != null)
        {
            mConnect.Shutdown();
        }
 
        mConnect = new LogicConnect(this, uid, cb);
    }

    /// <summary>
    /// The previous connection is shut down first, but a new LogicConnect is created only while
    /// isConnect is false. Otherwise mConnect keeps referring to the shut-down instance.
    /// </summary>
    public void ConnectLogicSrv(string host, int port, ulong uid, int timstamp, string token, int token_index, NetPrepareCallback cb)
    {
		if (mConnect != null)
		{
			mConnect.Shutdown();
		}

        if (!isConnect)
        {
            mConnect = new LogicConnect(this, host, port, uid, timstamp, token, cb);
        }
	}
}
