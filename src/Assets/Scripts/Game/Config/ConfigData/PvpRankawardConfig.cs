/// <summary>
/// Plain data records: idx, start, stop, desc and an array of num/id items.
/// </summary>
public class PvpRankawardItemConfig
{
	public int num;
	public int id;
}

public class PvpRankawardConfig
{
	public int idx;
	public int start;
	public int stop;
	public string desc;
	public PvpRankawardItemConfig[] item;
}
