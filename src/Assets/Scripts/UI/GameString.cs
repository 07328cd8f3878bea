// 提示文字 id (消息表, 同 StringsDefine)
public enum GameString
{
	STATUS_SHURU_QUEDING = 100107,
}
