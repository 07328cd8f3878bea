/// <summary>
/// Plain data record pairing an integer id with a content string.
/// </summary>
public class MsgDescConfig
{
	public int id;
	public string content;
}
