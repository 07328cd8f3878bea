/// <summary>
/// Plain data record of three integers: rank, itemid and itemnum.
/// </summary>
public class PvpLuckConfig
{
	public int rank;
	public int itemid;
	public int itemnum;
}
