/*
 * Holds one chat entry; InitWithNetData copies each field of a received Get.ChatData into it, so
 * the library and UI work on a local object.
 */
using ChatNP;
using Get = ChatNP.Get;

public class ChatMessage
{
	public uint msgId = 0;
	public string senderName = string.Empty;

	public int postTime = 0;
	public int msgType = 0;

	public ulong sender = 0;
	public string msg = string.Empty;

	public void InitWithNetData(Get.ChatData data)
	{
		msgId = data.MsgId;

		postTime = data.PostTime;
		msgType = data.MsgType;
		sender = data.Sender;
		senderName = data.SenderName;
		msg = data.Msg;
	}
}
