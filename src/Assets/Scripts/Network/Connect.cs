/*
 * Frames game messages over a TcpSocket, runs a connection handshake, and decodes incoming frames
 * for Network. A subclass constructor passes an address to the base constructor, which creates the
 * socket and starts connecting. When the socket reports Ok, the subclass runs FirstMsgReq on the
 * main thread to send the handshake. RecvMsg must then be called repeatedly. It first waits for
 * the 6-byte handshake reply in FirstMsgRes. Once prepared, it reads length-prefixed frames from
 * the receive ring buffer, unpacks them and hands them to Network.msInst.OnRecvMsgRes. SendMsg
 * packs an object, adds a 16-byte header and starts sending.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Sockets;

public abstract class Connect
{
    protected Network mNetwork;     //net 链接 注册
    protected UInt64 mUserId;       //user id

    
    String msIp;                    //地址
    int mnPort;                     //端口

    /// <summary>
    /// Sent in the handshake packet. Only DirConnect and LogicConnect set it, so other connections
    /// send zero.
    /// </summary>
    public Int32 mTimestamp;        //服务器时间戳
    /// <summary>
    /// Its UTF-8 bytes go into the handshake after a 2-byte length. When it is left empty, the
    /// handshake carries a zero-length token.
    /// </summary>
    public string mToken = string.Empty;    //登录后收到的token(dir -> logic -> recon)

    TcpSocket mTcpSocket;           //socket

    /// <summary>
    /// While true, each RecvMsg call first tries to consume the 6-byte handshake reply.
    /// </summary>
    bool mbFirstMsg = true;
    /// <summary>
    /// Set only when the handshake reply reports success. Until then RecvMsg reads no frames and
    /// leaves the data in the buffer.
    /// </summary>
    bool mbPrepared;                //状态表示
    

    protected NetPrepareCallback mNetPrepareCB;     //准备回调

    //这里的ip和端口不同 不会使用上次的
    public Connect(string ip, int port)
    {
        // Connecting starts inside this constructor. TcpSocket.Connect sets the state to
        // DNSParsing, which calls the overridden NetStateCB synchronously before any subclass
        // constructor body has assigned mNetwork, mToken or the prepare callback.
        if (mTcpSocket != null)
        {
            mTcpSocket.Shutdown();
        }

        //new socket
        mTcpSocket = new TcpSocket(ip, port);

        //socket 
        mTcpSocket.Connect(NetStateCB);
    }

    //带用户id的连接
    public Connect(string ip, int port, UInt64 uid)
    {
        // Assigned before the socket is created, so it is already set when a state callback asks
        // for FirstMsgReq(mUserId).
        mUserId = uid;
        if (mTcpSocket != null)
        {
            mTcpSocket.Shutdown();
        }

        //new socket
        mTcpSocket = new TcpSocket(ip, port);

        //socket 
        mTcpSocket.Connect(NetStateCB);
    }

    //固定的服务器地址: 设置(环境变量, 值为 主机:端口)可改指别处
    public static string SrvHost(string setting, string ip)
    {
        // If the environment variable holds "host:port", the part before the first ':' is used. If
        // it is unset or empty, the given default is returned.
        string s = Environment.GetEnvironmentVariable(setting);
        return string.IsNullOrEmpty(s) ? ip : s.Split(':')[0];
    }

    public static int SrvPort(string setting, int port)
    {
        string s = Environment.GetEnvironmentVariable(setting);
        // When the variable is set, it must contain a ':' followed by an integer. Otherwise the
        // Split index or int.Parse throws, and the subclass constructor fails.
        return string.IsNullOrEmpty(s) ? port : int.Parse(s.Split(':')[1]);
    }

    //发送函数： Object 直接传入包括各类信息的对象
    public void SendMsg(object msg)
    {
		// Only cmd_req instances are sent. Anything else is logged and dropped without touching
		// the send buffer.
		cmd_req cmd = msg as cmd_req;
		if (cmd == null)
		{
			Utility.LogError("msg must inherit from cmd_base");
			return;
		}

        // The frame is written as: 4-byte total length (body + 12), original unprocessed length,
        // command type 0, timestamp 0, then the body from SecurityUtility.GetSendBuffer. For
        // example, a 100-byte processed body gives a length field of 112 and 116 bytes in all.
        byte[] srcBytes = null;
		try
		{
            //转换成byte流
			srcBytes = mNetwork.mPacker.Pack(msg);
		}
		catch(System.Exception ex)
		{
			Utility.LogError("Pack msg exception: " + ex.ToString());
			return;
		}

        //流太短 错误
        if (srcBytes == null || srcBytes.Length == 0)
        {
            Utility.LogError("Pack msg failed: " + cmd.cmd);
            return;
        }

        //hashcode 加密
        byte[] dealBuff = SecurityUtility.GetSendBuffer(srcBytes);

        //压缩长度 并序列化
        byte[] totalLengthBytes = MsgHeadSerializer.Serialize(dealBuff.Length + 12);

        //原始长度 并序列化
        byte[] orgLengthBytes = MsgHeadSerializer.Serialize(srcBytes.Length);

        //command type (此协议为cmd = 0：request；cmd = 1： response)
        byte[] commandType = MsgHeadSerializer.Serialize(0);

        //timestamp: 时间戳
        byte[] timestamp = MsgHeadSerializer.Serialize(0);

        //buffer对于总长度的长度为12 消息体长度要减去12
        mTcpSocket.mSendBuff.WriteDatas(totalLengthBytes);

        //+4
        mTcpSocket.mSendBuff.WriteDatas(orgLengthBytes);
        //buffer=0 +4
        mTcpSocket.mSendBuff.WriteDatas(commandType);
        //buffer=0 +4
        mTcpSocket.mSendBuff.WriteDatas(timestamp);
        //临时数据 +buff size
        mTcpSocket.mSendBuff.WriteDatas(dealBuff);

        // Starts a send only if none is in flight. Otherwise the running OnSend chain picks up the
        // newly written bytes.
        mTcpSocket.SendTick();
    }

    //发送： buff直接传入
    public void SendMsg(Byte[] buffer, int offset, int size)
    {
        // Appends the raw bytes with no frame header. FirstMsgReq uses it because the handshake
        // has its own layout.
        mTcpSocket.mSendBuff.WriteDatas(buffer);
        mTcpSocket.SendTick();
    }

    /// <summary>
    /// 接收外部调用接口 回调处理接收
    /// </summary>
    public void RecvMsg()
    {
        // The handshake reply must be consumed before any frame. Otherwise its 6 bytes would be
        // misread as a length prefix.
        if (mbFirstMsg)
        {
            FirstMsgRes();
        }

        // Until the reply reports success, received data stays unread in the ring buffer.
        if (!mbPrepared)
        {
            return;
        }

        byte[] retBuff = null;
        int retTempLen = 0;
        byte[] msgBuff = null;
        int msgPos = 0;
        int packLen = 0;

        //当前已经就绪在接收端口的buff 是否有4字节长度数据
        while (mTcpSocket.mRecvBuff.GetSizeDatas(4, ref retBuff, ref retTempLen))
        {
            //反序列化包长度
            MsgHeadSerializer.UnSerialize(retBuff, retTempLen, ref packLen);
            // The 4-byte prefix is only peeked here. The full frame is fetched again from the same
            // start, and msgPos skips these 4 bytes.
            Utility.Log(" Connect RecvMsg tMsgBytes : " + packLen);

            //包长度至少包含12字节头部 且4+len不超过接收缓冲
            if (packLen < 12 || packLen > TcpSocket.RecvBuffSize - 4)
            {
                // A bad length means frame boundaries are lost and cannot be recovered. The
                // connection is marked Disconnect, "net.dis.connect" is dispatched, and the socket
                // is shut down. The limit is 1048576 - 4, so a whole 4+len frame fits in the
                // receive buffer.
                Utility.LogError("Invalid msg length: " + packLen);
                mTcpSocket.mConnectState = enumConnectState.Disconnect;
                Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());
                mTcpSocket.Shutdown();
                return;
            }

            //取出4+len的数据
            if (mTcpSocket.mRecvBuff.HasDatas(4 + packLen))
            {
                // A partial frame makes the loop break, and the rest is read on a later call.
                mTcpSocket.mRecvBuff.GetSizeDatas(4 + packLen, ref msgBuff, ref msgPos);
                //拆解出该消息头部
                msgPos += 4;
                // After the three header fields, packLen drops by 12 to the body size. For
                // example, 100 becomes 88, and later ReadMove(4 + 88 + 12) consumes 104 bytes,
                // which is the whole frame.
                int umcompress_len = 0, time = 0, msgType = 0;

                MsgHeadSerializer.UnSerialize(msgBuff, msgPos, ref umcompress_len);
                msgPos += 4;
                packLen -= 4;

                MsgHeadSerializer.UnSerialize(msgBuff, msgPos, ref time);
                msgPos += 4;
                packLen -= 4;

                MsgHeadSerializer.UnSerialize(msgBuff, msgPos, ref msgType);
                msgPos += 4;
                packLen -= 4;

                //解析头部里是否包含消息结构，目前只发玩家自己登录返回的时间戳服务器用到
                cmd_res cmdResult = null;

                MemoryStream stream = null;
                byte[] dealedBytes = null;
                try
                {
                    // The stream covers only the body bytes after the 16 header bytes.
                    stream = new MemoryStream(msgBuff, msgPos, packLen);
                    // On port 9201 only, the body is logged as hex before and after
                    // SecurityUtility processing.
                    if (mTcpSocket.GetPort() == 9201)
                    {
                        Utility.Log("msgStream === " + stream.ToArray().ToString());
                        StringBuilder result = new StringBuilder();
                        for (int i = 0; i < stream.Length; i++)
                        {
                            result.Append(stream.ToArray()[i].ToString("X2"));
                        }
                        Utility.Log("msgStream HEX === " + result.ToString());
                    }
                    // Reverses the send-side processing, using the uncompressed length from the
                    // header.
                    dealedBytes = SecurityUtility.GetReceiveBuffer(stream.ToArray(), umcompress_len);
                    if (mTcpSocket.GetPort() == 9201)
                    {
                        Utility.Log("msgBuff === " + dealedBytes.ToString());
                        StringBuilder result = new StringBuilder();
                        for (int i = 0; i < dealedBytes.Length; i++)
                        {
                            result.Append(dealedBytes[i].ToString("X2"));
                        }
                        Utility.Log("msgBuff HEX === " + result.ToString());
                    }
                    // The body is unpacked once as cmd_res, only to read its cmd field. This picks
                    // the concrete type from mMsgFactory.
                    cmdResult = mNetwork.mPacker.Unpack(typeof(cmd_res), dealedBytes, 0, dealedBytes.Length) as cmd_res;
                }
                catch (System.Exception ex)
                {
                    //解析有误：1.msgBuff长度不可能小于表述该消息结构的最短长度，具体为实际消息结构长度 + 1；
                    //2.服务器有问题发送了一个非正常的cmd字段导致unpack失败
                    mTcpSocket.mRecvBuff.ReadMove(4 + packLen + 12);
                    // Reaching here, the frame has already been skipped. The loop goes on with the
                    // next frame, so one bad message does not stall the stream.
                    Utility.LogError("Unpack msg exception: " + ex.ToString());
                    continue;
                }

                // A null result still consumes the frame, but nothing is dispatched and recvtimes
                // is not incremented.
                if (cmdResult == null)
                {
                    mTcpSocket.mRecvBuff.ReadMove(4 + packLen + 12);
                    Utility.LogError("Unpack failed, Cmd is null");
                }
                else
                {
                    Utility.LogWarning(">>>>>>>>>>>>>Cmd1 ===" + cmdResult.cmd);
                    object objType = null;
                    try
                    {
                        // An unknown cmd makes the factory lookup throw. The frame is skipped and
                        // logged as unhandled.
                        objType = mNetwork.mMsgFactory[cmdResult.cmd];
                    }
                    catch (Exception ex)
                    {
                        mTcpSocket.mRecvBuff.ReadMove(4 + packLen + 12);
                        Utility.LogError("Ignore Unhandle Msg: " + cmdResult.cmd + " Exception : " + ex);
                        continue;
                    }

                    // A null type from the factory means the frame is consumed without being
                    // dispatched.
                    if (objType != null)
                    {
                        Utility.Log("Connect RecvMsg SecurityUtility.GetReceiveBuffer2 : " + dealedBytes.Length + ",umcompress_len = " + umcompress_len);
                        object objMsg = null;
                        try
                        {
                            // The same decoded bytes are unpacked a second time, now as the
                            // concrete message type.
                            objMsg = mNetwork.mPacker.Unpack(objType as System.Type, dealedBytes, 0, dealedBytes.Length);
                        }
                        catch (Exception ex)
                        {
                            mTcpSocket.mRecvBuff.ReadMove(4 + packLen + 12);
                            Utility.LogError("Unpack msg body exception: " + cmdResult.cmd + " Exception : " + ex);
                            continue;
                        }
                        Utility.LogWarning(">>>>>>>>>>>>>Cmd2 ===" + cmdResult.cmd);
                        Network.msInst.OnRecvMsgRes(cmdResult, objMsg);
                        objMsg = null;
                    }

                    // 移动读指针
                    mTcpSocket.mRecvBuff.ReadMove(4 + packLen + 12);
                    // Counts frames whose cmd header was read successfully, whether or not they
                    // were dispatched.
                    MainUi.recvtimes++;
                }
                // GC
                cmdResult = null;
                stream = null;
                dealedBytes = null;
            }// end finished real recv
            else
                break;
        }
    }

   

    /// <summary>
    /// 重新连接
    /// </summary>
    public void ReConnect()
    {
        
    }

    /// <summary>
    /// 关闭连接
    /// </summary>
    public void Shutdown()
    {
        // After Shutdown the socket nulls its own state callback. Clearing mNetPrepareCB also
        // stops NetPrepared from reaching the caller.
        if (mTcpSocket != null)
        {
            mTcpSocket.Shutdown();
        }

        mNetPrepareCB = null;
    }

    /// <summary>
    /// socket状态回调
    /// </summary>
    /// <param name="st"></param>
    public virtual void NetStateCB(enumConnectState st)
    {
    }

    /// <summary>
    /// 网络连接准备好后回调
    /// </summary>
    public virtual void NetPrepared()
    {
        // Called from FirstMsgRes when the handshake succeeds, on whatever thread calls RecvMsg.
        if (mNetPrepareCB != null)
        {
            mNetPrepareCB();
        }
    }

    /// <summary>
    /// 整个socket的当前状态判断 注意多层状态
    /// </summary>
    /// <returns></returns>
    public enumConnectState GetConnectState()
    {
        // NoState is returned when no socket exists. Otherwise the socket's own state is returned.
        if (mTcpSocket != null)
        {
            return mTcpSocket.mConnectState;
        }

        return enumConnectState.NoState;
    }


    /// <summary>
    /// 第一次协议（按协议标准进行已发送 已连接）
    /// </summary>
    /// <returns></returns>
    protected void FirstMsgReq(UInt64 player_id)
    {
        // A zero id is only logged, and the handshake is still sent with it.
        if (player_id == 0)
        {
            Utility.LogError("player_id zero  ");
        }
        Utility.Log("FirstMsgReq player_id : " + player_id);
        // Resetting both flags makes RecvMsg wait for a new handshake reply before reading frames.
        mbFirstMsg = true;
        mbPrepared = false;

        // The marker is 22 characters plus a terminating zero, so it fills exactly the 23 bytes
        // copied below.
        byte[] first = System.Text.Encoding.UTF8.GetBytes("socket-connect-request" + '\0');

        byte[] tokenBytes = System.Text.Encoding.UTF8.GetBytes(mToken);

        // The length counts the 8-byte id, 4-byte timestamp, 2-byte token length and the token.
        // For example, an empty token gives 14, and a 32-byte token gives 46. The value is
        // converted to network byte order.
        byte[] firstLength = System.BitConverter.GetBytes(IPAddress.NetworkToHostOrder(tokenBytes.Length + 14));

        // The id is sent as the bit pattern of its double value, with the 8 bytes put in network
        // byte order.
        byte[] firstPlayerId = System.BitConverter.GetBytes((Double)player_id);
        long templong = System.BitConverter.ToInt64(firstPlayerId, 0);
        byte[] firstPlayerId2 = System.BitConverter.GetBytes(IPAddress.NetworkToHostOrder(templong));

        byte[] firstStamp = System.BitConverter.GetBytes(IPAddress.NetworkToHostOrder(mTimestamp));

        // The token length is cast to short to fill a 2-byte field.
        byte[] firstTokenLength = System.BitConverter.GetBytes(IPAddress.NetworkToHostOrder((short)tokenBytes.Length));

        // The layout is marker 0-22, length 23-26, id 27-34, timestamp 35-38, token length 39-40,
        // token from 41. An empty token gives a 41-byte packet.
        byte[] firstDatas = new byte[41 + tokenBytes.Length];

        System.Array.Copy(first, 0, firstDatas, 0, 23);
        System.Array.Copy(firstLength, 0, firstDatas, 23, 4);
        System.Array.Copy(firstPlayerId2, 0, firstDatas, 27, 8);
        System.Array.Copy(firstStamp, 0, firstDatas, 35, 4);
        System.Array.Copy(firstTokenLength, 0, firstDatas, 39, 2);
        System.Array.Copy(tokenBytes, 0, firstDatas, 41, tokenBytes.Length);

        SendMsg(firstDatas, 0, firstDatas.Length);
    }

    //第一次协议 返回
    protected void FirstMsgRes()
    {
        byte[] retBuff = null;
        int packPos = 0;

        // Acts only once at least 6 bytes have arrived. Otherwise mbFirstMsg stays true and the
        // next RecvMsg tries again.
        if (mTcpSocket.mRecvBuff.GetSizeDatas(6, ref retBuff, ref packPos))
        {
            // A zero status byte means the server accepted the handshake.
            if (retBuff[4] == 0)
            {
                mbPrepared = true;
                NetPrepared();
                Utility.Log("Connect Prepared ...");
            }
            else
            {
                // Any other status dispatches "net.token.outtime", and mbPrepared stays false, so
                // frames are never read on this connection.
                mbPrepared = false;
                Network.msInst.DispatchMsgListenerOnMainThread("net.token.outtime", string.Empty);
            }

            // The 6 reply bytes are consumed whatever the status, and the handshake phase ends.
            mTcpSocket.mRecvBuff.ReadMove(6);
            mbFirstMsg = false;
        }
    }
}// end Connect class

//========================
//login connect
//========================
public class LoginConnect : Connect
{
    /// <summary>
    /// Address and token are given explicitly. The token is set after base() has already started
    /// connecting, and it is used once the Ok state triggers FirstMsgReq.
    /// </summary>
    public LoginConnect(Network net, String ip, int port, UInt64 uid, String token, NetPrepareCallback cb) : base(ip, port, uid)
    {
        mNetwork = net; 
        mUserId = uid;
        mToken = token;
        mNetPrepareCB = cb;
    }

    /// <summary>
    /// Address comes from GAME_LOGIN_SERVER as "host:port" or the built-in defaults. mToken stays
    /// empty, so the handshake is the 41-byte form.
    /// </summary>
    public LoginConnect(Network net, UInt64 uid, NetPrepareCallback cb) : base(SrvHost("GAME_LOGIN_SERVER", "203.0.113.10"), SrvPort("GAME_LOGIN_SERVER", 9201), uid)
    {
        mNetwork = net;
        mUserId = uid;
        mNetPrepareCB = cb;
    }

    public override void NetStateCB(enumConnectState st)
    {
        base.NetStateCB(st);
        
        if (st == enumConnectState.Ok)
        {
            // On Ok, the handshake is handed to OperationManager to run on the main thread,
            // because state callbacks come from socket callback threads.
            OperationManager.DoVoidFuncOnMainThread<UInt64>(FirstMsgReq, mUserId);
        }
    }

    public override void NetPrepared()
    {
        base.NetPrepared();
    }

}// end LoginConnect


//===========================
//dir connect
//===========================
public class DirConnect : Connect
{
    /// <summary>
    /// Connects with the timestamp and token passed in, which are both sent in the handshake.
    /// </summary>
    public DirConnect(Network net, String ip, int port, UInt64 uid, Int32 timestamp, // 通过协议packet 传入的数据 String token
                      String token, NetPrepareCallback cb) : base(ip, port, uid)
    {
        mNetwork = net;
        this.mUserId = uid;
        this.mToken = token;
        this.mTimestamp = timestamp;

        this.mNetPrepareCB = cb;
    }

    /// <summary>
    /// 登陆连接第一次操作 
    /// </summary>
    /// <param name="st"></param>
    public override void NetStateCB(enumConnectState st)
    {
        base.NetStateCB(st);

        if (st == enumConnectState.Ok)
        {
            // The handshake is sent only when the state reaches Ok. DNSParsing and failure states
            // do nothing here.
            OperationManager.DoVoidFuncOnMainThread<UInt64>(FirstMsgReq, mUserId);
        }
    }

    public override void NetPrepared()
    {
        base.NetPrepared();
    }


}

//========================
//logic connect
//========================
public class LogicConnect : Connect
{
    /// <summary>
    /// Like DirConnect, the timestamp and token given here go into the handshake packet.
    /// </summary>
    public LogicConnect(Network net, string ip, int port, UInt64 uid, Int32 timestamp,  
                        String token, NetPrepareCallback cb) : base(ip, port, uid)
    {
        mNetwork = net;
        mUserId = uid;
        mToken = token;
		mTimestamp = timestamp;
        mNetPrepareCB = cb;

        Utility.Log("1 Logic Connect " + mUserId);
    }

    /// <summary>
    /// Address comes from GAME_LOGIC_SERVER or the built-in defaults. The token is left empty and
    /// the timestamp zero.
    /// </summary>
    public LogicConnect(Network net, UInt64 uid, NetPrepareCallback cb) : base(SrvHost("GAME_LOGIC_SERVER", "203.0.113.11"), SrvPort("GAME_LOGIC_SERVER", 9620), uid)
    {
        mNetwork = net;
        mUserId = uid;

        mNetPrepareCB = cb;

        Utility.Log("2 Logic Connect " + mUserId);
    }

    public override void NetStateCB(enumConnectState st)
    {
        base.NetStateCB(st);
        Utility.Log("LogicConnect NetStateCB : " + st  + " id == " + mUserId);
		if (st == enumConnectState.Ok)
		{
			// Same handshake trigger as the other connections, after logging the state and user
			// id.
			OperationManager.DoVoidFuncOnMainThread<UInt64>(FirstMsgReq, mUserId);
		}
    }

    public override void NetPrepared()
    {
        base.NetPrepared();
    }
}


//Connect store units
public class NetEUnit
{
    /// <summary>
    /// Holds a hash code paired with a listener. Reset clears both, and Dispose only calls Reset.
    /// </summary>
    public int hashcode;
    public NetMsgListener listener;

    public NetEUnit()
    {
        
    }

    public void Dispose()
    {
        Reset();
    }

    public void Set(int hc, NetMsgListener lis)
    {
        hashcode = hc;
        listener = lis;
    }

    public void Reset()
    {
        hashcode = 0;
        listener = null;
    }
}
