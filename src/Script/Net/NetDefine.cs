/// <summary>
/// Connection states, plus callback types for received messages, completed preparation and
/// connection-state changes.
/// </summary>
public enum enumConnectState
{
	NoState,
	Ok,
	Fail,
	DNSParsing,
	Ing,
	Error,
	Disconnect,
}

public delegate void NetMsgListener(object msg);
public delegate void NetPrepareCallback();
public delegate void NetStateCallback(enumConnectState st);
