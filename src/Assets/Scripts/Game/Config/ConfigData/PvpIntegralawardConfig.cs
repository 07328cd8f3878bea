/// <summary>
/// Plain data records: an idx, start and stop integers, desc text and an array of num/id items.
/// </summary>
public class PvpIntegralawardItemConfig
{
	public int num;
	public int id;
}

public class PvpIntegralawardConfig
{
	public int idx;
	public int start;
	public int stop;
	public string desc;
	public PvpIntegralawardItemConfig[] item;
}
