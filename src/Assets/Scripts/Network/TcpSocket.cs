/*
 * Runs an asynchronous TCP client with a send ring buffer and a receive ring buffer. Connect
 * begins an async connect. OnConnect sets the state to Ok and starts a receive chain, where each
 * OnRecv marks received bytes written and posts the next receive. SendTick starts one send chain
 * when idle, and OnSend consumes sent bytes and keeps sending until the buffer is empty. Socket
 * access is guarded by one static lock. Each state change is reported through the connect
 * callback, and network errors are dispatched as "net.dis.connect" or "net.connect.fail". Shutdown
 * closes the socket and clears both buffers and the callback.
 */
using System;
using System.Net;
using System.Threading;
using System.Net.Sockets;

//===================
//   TCP SOCKET
//===================
public class TcpSocket
{
    //主体
    public Socket           	mSocket;
    /// <summary>
    /// Written by Connect.SendMsg and drained by the SendTick/OnSend chain. It holds 40960 bytes.
    /// </summary>
    public RingBuffer       	mSendBuff;
    /// <summary>
    /// Filled by the OnRecv chain and read by Connect.RecvMsg on its own thread.
    /// </summary>
    public RingBuffer       	mRecvBuff;

    //状态 多线程情况下的带来的各种访问状态 
    private volatile enumConnectState _ConnectState;                          //连接状态
    /// <summary>
    /// True while a BeginSend chain is active, so SendTick does not start a second one.
    /// </summary>
    private volatile bool 		   	mbInSend;                                 //发送状态

    /// <summary>
    /// Static, so every TcpSocket instance shares this one lock.
    /// </summary>
    private static System.Object thisLock = new System.Object();              // 线程锁

    /// <summary>
    /// 1048576 bytes. Connect.RecvMsg uses it to reject frames whose 4+length would not fit.
    /// </summary>
    internal const int RecvBuffSize = 1048576;                                // 接收缓冲大小 1M
    //连接地址
    private String 				msIp;
    private int 				mnPort;

    //重连状态 进出重连
    public bool mbInReconnect;
    public bool mbReconnect;

    //连接回调
    NetStateCallback mNetStateCb;

    //构造
    public TcpSocket(string ip, int port)
    {
        mSocket = null;
        msIp = ip;
        mnPort = port;

        mSendBuff = new RingBuffer(40960); //32K + 8k                      
        mRecvBuff = new RingBuffer(RecvBuffSize); //1M
        mbInSend = false;

        mNetStateCb = null;

        // Assigned before any callback is set, so it does not notify.
        mConnectState = enumConnectState.NoState;
    }

    //状态改变
    public enumConnectState mConnectState
    {
        get { return _ConnectState; }
        set
        {
            //发生变化
            bool bChange = false;
            // Notifies only for a real change to a state other than NoState, and only while a
            // callback is set. The callback runs on whichever thread assigns the state.
            if (value != enumConnectState.NoState && value != _ConnectState && mNetStateCb != null)
            {
                bChange = true;
            }

            _ConnectState = value;

            //发生变化 回调状态发生
            if (bChange)
            {
                //now
                mNetStateCb(_ConnectState);
            }
        }
    }

    public string GetIp()
    {
        return msIp;
    }

    public int GetPort()
    {
        return mnPort;
    }

    /// <summary>
    /// 连接 -- 之前必要的清理
    /// </summary>
    /// <param name="nscb"></param>
    public void Connect(NetStateCallback nscb)
    {
        //赋值连接回调
        mNetStateCb = nscb;

        // Setting DNSParsing here notifies the new callback right away, before the connect starts.
        mbInReconnect = false;
        mbReconnect = false;
        //parse dns => set status(is parse...)
        mConnectState = enumConnectState.DNSParsing;

        //如果已经存在Socket
        if (mSocket != null)
        {
            Shutdown();
            // Shutdown nulls mNetStateCb, so it is set again to keep receiving state changes for
            // the new socket.
            mNetStateCb = nscb;
        }

        ConnectFromIp(msIp);
    }

    void ConnectFromIp(string ip)
    {
        //new socket
        mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //begin connect
        try
        {
            // The async connect is given the host string directly. Completion comes back in
            // OnConnect with this instance as state.
            mSocket.BeginConnect(ip, mnPort, OnConnect, this);
        }
        catch (Exception ex)
        {
            mConnectState = enumConnectState.Error;
            Shutdown();
            Utility.LogError(ex.ToString());
        }
    }

    void OnHostAddress(IAsyncResult ar)
    {
        mConnectState = enumConnectState.Ing;

        IPAddress[] hostAddresses = Dns.EndGetHostAddresses(ar);
        System.Random t_Random = new System.Random();
        int nIndex = t_Random.Next(0, hostAddresses.Length - 1);
        ConnectFromIp(hostAddresses[nIndex]);
    }

    void OnHostTimeOut()
    {
        if (mConnectState == enumConnectState.DNSParsing)
        {
            Network.msInst.DispatchMsgListenerOnMainThread("net.dns.error", new NetworkDefine.Error());

            Utility.LogError(" parse dns error!");
        }
    }

    void ConnectFromIp(IPAddress IP)
    {
        //new socket
        mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //begin connect
        try
        {
            mSocket.BeginConnect(new IPEndPoint(IP, mnPort), OnConnect, this);
        }
        catch (Exception ex)
        {
            mConnectState = enumConnectState.Error;
            Shutdown();
            Utility.LogError(ex.ToString());
        }
    }

    //connnect成功
    static void OnConnect(IAsyncResult asyn)
    {
        // Static callback. The TcpSocket comes from the async state.
        TcpSocket client = asyn.AsyncState as TcpSocket;
        try
        {
            lock (thisLock)
            {
                //could be null, when use shutdown
                if (client.mSocket == null)
                    return;

                // Checked under the lock because Shutdown nulls mSocket. A connect that finishes
                // after shutdown is ignored.
                client.mSocket.EndConnect(asyn);
            }
        }
        catch (Exception ex)
        {
            // Any EndConnect failure sets Fail and dispatches "net.connect.fail" instead of the
            // disconnect event.
            client.mConnectState = enumConnectState.Fail;
            Network.msInst.DispatchMsgListenerOnMainThread("net.connect.fail", new NetworkDefine.Error());
            Utility.LogError(ex.ToString());
            return;
        }

        String str = "Connect " + client.GetIp() + " : " + client.GetPort() + "  Successful ... thread = " + Thread.CurrentThread.ManagedThreadId;

        Utility.Log(str);
        // Setting Ok notifies Connect.NetStateCB, which triggers the handshake, before the receive
        // chain starts.
        client.mConnectState = enumConnectState.Ok;

        //connect 成功 开始接收数据
        client.BeginRecv();

    }

    //断链
    bool IsDisconnect(Socket socket, SocketError err)
    {
        //是否链接
        if (!socket.Connected) return true;
        //是否错误  // 10035 被建议的操作在非阻碍的套接字上不能立即完成。 请稍后再试一次。

        if (err == SocketError.Success || err == SocketError.WouldBlock || err == SocketError.IOPending) return false;
        else return true;
    }

    /// <summary>
    /// 检查是否有数据要发送（外部定时调用）
    /// </summary>
    public void SendTick()
    {
        // Callers may invoke this at any time. It returns at once unless the state is Ok, no send
        // is active, and a socket exists.
        bool bConnected = false;
        lock (thisLock)
        {
            //是否在已发布状态 是否已经在发送 是否socket已经生成
            if (mConnectState != enumConnectState.Ok || mbInSend || mSocket == null)
                return;

            bConnected = mSocket.Connected;
        }

        // A dropped socket is marked Disconnect here. The state check inside the second lock then
        // stops the send.
        if (!bConnected)
        {
            mConnectState = enumConnectState.Disconnect;

            Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
        }

        byte[] buff = null;
        int nSize = 0;
        int nPos = 0;
        // Nothing is sent when the buffer is empty, and mbInSend stays false.
        if (mSendBuff.GetDatas(ref nSize, ref buff, ref nPos))
        {
            // Set before BeginSend so that a concurrent SendTick sees a send in progress.
            mbInSend = true;
            try
            {
                lock (thisLock)
                {
                    //状态不正确 停止发送
                    if (mConnectState != enumConnectState.Ok || mSocket == null)
                    {
                        mbInSend = false;
                        return;
                    }

                    // OnSend receives this instance as state and continues the chain.
                    mSocket.BeginSend(buff, nPos, nSize, SocketFlags.None, new AsyncCallback(OnSend), this);
                }

                String str = " TcpSocket SendTick Size : " + nSize + "  thread = " + Thread.CurrentThread.ManagedThreadId;
                Utility.Log(str);
            }
            catch (Exception e)
            {
                mbInSend = false;
                mConnectState = enumConnectState.Disconnect;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
                Utility.LogError(e.ToString());
            }
        }
    }

    //发送成功
    static void OnSend(IAsyncResult asyn)
    {

        TcpSocket client = asyn.AsyncState as TcpSocket;
        int nLength = 0;
        try
        {
            SocketError err;
            bool bDisconnect = false;
            lock (thisLock)
            {
                if (client.mConnectState != enumConnectState.Ok || client.mSocket == null)
                    return;

                // EndSend returns the bytes actually sent, which can be fewer than requested.
                nLength = client.mSocket.EndSend(asyn, out err);
                Utility.Log("OnSend thread = " + Thread.CurrentThread.ManagedThreadId);
                // Success, WouldBlock and IOPending count as still connected. Any other error, or
                // a socket that is no longer connected, is a disconnect.
                bDisconnect = client.IsDisconnect(client.mSocket, err);
            }

            //是否断链
            if (bDisconnect)
            {
                client.mConnectState = enumConnectState.Disconnect;
                client.mbInSend = false;

                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());

                return;
            }

        }
        catch (Exception e)
        {
            // The disconnect is dispatched only if the state was still Ok, so a shutdown in
            // progress does not report it again.
            if (client.mConnectState == enumConnectState.Ok)
            {
                client.mConnectState = enumConnectState.Disconnect;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
            }

            Utility.LogError(e.ToString());

            client.mbInSend = false;
            return;
        }

        //缓冲发送移动
        if (nLength > 0)
        {
            // Only the bytes actually sent are consumed. A partial send leaves the rest for the
            // next BeginSend below.
            client.mSendBuff.ReadMove(nLength);
        }
        else if (nLength <= 0)
        {
            // A zero or negative count is only logged. Nothing is consumed and the chain continues
            // with the same data.
            Utility.LogError("Send datas error: " + nLength);
        }

        //循环调用发送 直到clear
        byte[] buff = null;
        int nSize = 0;
        int nPos = 0;
        // Keeps sending until GetDatas reports an empty buffer, which includes bytes that SendMsg
        // appended during the send.
        if (client.mSendBuff.GetDatas(ref nSize, ref buff, ref nPos))
        {
            try
            {
                lock (thisLock)
                {
                    //如果关闭了发送线
                    if (client.mConnectState != enumConnectState.Ok || client.mSocket == null)
                        return;

                    client.mSocket.BeginSend(buff, nPos, nSize, SocketFlags.None, new AsyncCallback(OnSend), client);
                }
            }
            catch (Exception e)
            {
                client.mbInSend = false;
                client.mConnectState = enumConnectState.Disconnect;
                client.mbInSend = false;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());

                Utility.LogError(e.ToString());
            }
        }
        else
        {
            // The chain ends here, so the next SendTick may start a new one.
            client.mbInSend = false;
        }

    }

    /// <summary>
    /// 准备接收
    /// </summary>
    /// <returns></returns>
    public void BeginRecv()
    {
        try
        {
            int nLength = 0;
            int nPos = 0;

            //获得接收buff
            byte[] buff = mRecvBuff.WaitGetFreeMem(ref nLength, ref nPos);

            // The state and socket are checked under the lock, because Shutdown may have run while
            // free memory was being fetched.
            lock (thisLock)
            {
                //接收状态 并且socket不为空
                if (mConnectState != enumConnectState.Ok || mSocket == null)
                    return;

                //开始接收 回调OnRecv
                mSocket.BeginReceive(buff, nPos, nLength, SocketFlags.None, new AsyncCallback(OnRecv), new object[] { this, mSocket });
            }

            //断链
            if (!mSocket.Connected)
            {
                // Reports a disconnect if the socket is no longer connected after the receive was
                // posted.
                mConnectState = enumConnectState.Disconnect;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
            }
        }
        catch (Exception e)
        {
            Utility.LogError(e.ToString());
        }

    }

    /// <summary>
    /// 接收完成
    /// </summary>
    /// <param name="asyn"></param>
    static void OnRecv(IAsyncResult asyn)
    {
        // The state carries the socket that posted the receive, so callbacks for a replaced socket
        // can be recognised.
        object[] recvState = asyn.AsyncState as object[];
        TcpSocket client = recvState[0] as TcpSocket;
        Socket recvSocket = recvState[1] as Socket;

        if (client.mSocket == null)
            return;
        Utility.Log(">>>>>>>>>>>>>>>>>>>>>OnRecv");
        int nLength = 0;

        try
        {
            lock (thisLock)
            {
                // A callback from a closed or replaced socket is dropped without changing the
                // state.
                if (client.mSocket == null || client.mSocket != recvSocket)
                {
                    return;
                }

                SocketError err;
                // EndReceive returns the bytes written into the ring buffer's free region.
                nLength = client.mSocket.EndReceive(asyn, out err);

                //断链
                if (client.IsDisconnect(client.mSocket, err))
                {
                    client.mConnectState = enumConnectState.Disconnect;
                    client.mbInSend = false;

                    Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());

                    return;
                }
            }
        }
        catch (Exception e)
        {
            client.mConnectState = enumConnectState.Disconnect;
            client.mbInSend = false;

            Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
            Utility.LogError(e.ToString());

            return;
        }

        //缓冲待写移动
        if (nLength > 0)
        {
            //移动
            client.mRecvBuff.WriteMove(nLength);

            //再次接收
            int nRealLength = 0;
            int nPos = 0;

            // Gets the next free region for the following receive. Each completed receive posts
            // exactly one new BeginReceive.
            byte[] buff = client.mRecvBuff.WaitGetFreeMem(ref nRealLength, ref nPos);

            try
            {
                lock (thisLock)
                {
                    //正常但是socket为空
                    if (client.mConnectState != enumConnectState.Ok || client.mSocket == null)
                        return;

                    Utility.Log("receive from index : " + nPos + " size : " + nRealLength + "  thread = " + Thread.CurrentThread.ManagedThreadId);
                    client.mSocket.BeginReceive(buff, nPos, nRealLength, SocketFlags.None, new AsyncCallback(OnRecv), new object[] { client, client.mSocket });
                }
            }
            catch (Exception e)
            {
                client.mConnectState = enumConnectState.Disconnect;
                client.mbInSend = false;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
                Utility.LogError(e.ToString());
            }
        }
        else if (nLength <= 0)
        {
            // A zero-length receive means the peer closed the connection. It is reported only if
            // the state was still Ok.
            if (client.mConnectState == enumConnectState.Ok)
            {
                // Two events are sent: "net.dis.connect.recv", then "net.dis.connect" with the
                // text "srv disconnect".
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect.recv", string.Empty);
                client.mConnectState = enumConnectState.Disconnect;
                client.mbInSend = false;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", "srv disconnect");
            }
            return;
        }
    }

    //关闭socket
    public void Shutdown()
    {
        // Calling this again after the socket is gone does nothing.
        if (mSocket == null)
        {
            return;
        }
        //关闭时候 在不发送不接收了（shutdown）之后关闭
        if (mConnectState == enumConnectState.Ok)
        {
            Utility.Log("ShutDown thread = " + Thread.CurrentThread.ManagedThreadId);
            //shutdown
            try
            {
                // Shutting down both directions happens only while connected. If it throws, the
                // socket is dropped without Close and without clearing the buffers.
                mSocket.Shutdown(SocketShutdown.Both);
            }
            catch (System.Exception ex)
            {
                Utility.LogError(ex.ToString());
                mSocket = null;
                return;
            }
        }

        // Close runs under the lock, so in-flight callbacks see either the live socket or null.
        lock (thisLock)
        {
            try
            {
                mSocket.Close();
            }
            catch (System.Exception ex)
            {
                Utility.LogError(ex.ToString());
                mSocket = null;
                return;
            }

            //初始化
            mSendBuff.ClearDatas();
            // Both buffers are emptied, so a later Connect starts with no stale bytes.
            mRecvBuff.ClearDatas();

            mSocket = null;
            mbInSend = false;
            // With the callback cleared, later state changes on this instance notify no one until
            // Connect sets a new one.
            mNetStateCb = null;
        }
    }
}
