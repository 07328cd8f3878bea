/*
 * Data holder for a logic server connection: user id, host, port, timestamp and token.
 */
using UnityEngine;

public class LogicServerData
{
    public ulong uid;
    public string host;
    public int port;
    public int timestamp;
    public string token;
    public int token_index;
}
