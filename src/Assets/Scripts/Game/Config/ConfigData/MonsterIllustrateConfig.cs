/// <summary>
/// Plain data record: an integer id plus four descriptive text fields.
/// </summary>
public class MonsterIllustrateConfig
{
	public int id;
	public string actscope;
	public string acttype;
	public string defense;
	public string speed;
}
