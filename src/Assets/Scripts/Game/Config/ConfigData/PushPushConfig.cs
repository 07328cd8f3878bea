/// <summary>
/// Plain data record with an idx, a type, and time, name and desc strings.
/// </summary>
public class PushPushConfig
{
	public int idx;
	public int type;
	public string time;
	public string name;
	public string desc;
}
