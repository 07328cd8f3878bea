/// <summary>
/// Plain data record: an integer id and its content text.
/// </summary>
public class MsgFormatConfig
{
	public int id;
	public string content;
}
