/// <summary>
/// Plain data records: an id, texts, a prevmission number and an array of type/num conditions.
/// </summary>
public class MissionDailyConditionConfig
{
	public int type;
	public int num;
}

public class MissionDailyConfig
{
	public int id;
	public string name;
	public string desc;
	public int prevmission;
	public string awarddesc;
	public MissionDailyConditionConfig[] condition;
}
