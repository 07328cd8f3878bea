/// <summary>
/// Plain data record: id, float price, type, num, award ids with their descriptions, sort and icon.
/// </summary>
public class PayPayConfig
{
	public int id;
	public string desc;
	public float price;
	public int type;
	public int num;
	public int firstaward;
	public string firstaward_desc;
	public int award;
	public string award_desc;
	public int sort;
	public int icon;
}
