/// <summary>
/// Plain data records: an id, text fields and an array of id/num/param conditions.
/// </summary>
public class MissionAchievementConditionConfig
{
	public int id;
	public int num;
	public int param;
}

public class MissionAchievementConfig
{
	public int id;
	public string name;
	public string desc;
	public string awarddesc;
	public MissionAchievementConditionConfig[] condition;
}
