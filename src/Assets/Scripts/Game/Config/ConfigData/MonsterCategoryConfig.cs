/// <summary>
/// Plain data record pairing an integer id with a name string.
/// </summary>
public class MonsterCategoryConfig
{
	public int id;
	public string name;
}
