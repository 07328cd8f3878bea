/// <summary>
/// Plain data record pairing an integer id with a firstname string.
/// </summary>
public class NameFirstnameConfig
{
	public int id;
	public string firstname;
}
