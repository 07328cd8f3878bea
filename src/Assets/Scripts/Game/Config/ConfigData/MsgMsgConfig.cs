/// <summary>
/// Plain data record: an integer id with title and content strings.
/// </summary>
public class MsgMsgConfig
{
	public int id;
	public string title;
	public string content;
}
