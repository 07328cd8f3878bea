/// <summary>
/// Plain data record holding two integers, an id and a limit.
/// </summary>
public class OreNpcConfig
{
	public int id;
	public int limit;
}
