/// <summary>
/// Plain data record mapping an integer errcode to en and ch strings.
/// </summary>
public class MsgErrcodeConfig
{
	public int errcode;
	public string en;
	public string ch;
}
