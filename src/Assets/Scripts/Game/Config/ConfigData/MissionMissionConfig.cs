/// <summary>
/// Plain data records: the main one holds an id, texts and numeric fields such as level, mtype and
/// prev, plus arrays of num/id award entries and id/num/param conditions.
/// </summary>
public class MissionMissionAwardConfig
{
	public int num;
	public int id;
}

public class MissionMissionConditionConfig
{
	public int id;
	public int num;
	public int param;
}

public class MissionMissionConfig
{
	public int id;
	public string name;
	public string desc;
	public int level;
	public string icon;
	public int mtype;
	public int missiontype;
	public int progress;
	public int prev;
	public int awardid;
	public int awardcoe;
	public MissionMissionAwardConfig[] award;
	public MissionMissionConditionConfig[] condition;
}
