/// <summary>
/// Plain data record pairing an integer id with a lastname string.
/// </summary>
public class NameLastnameConfig
{
	public int id;
	public string lastname;
}
