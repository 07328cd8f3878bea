// 活动副本的行, 由 Activity_up_add.cs 里的 ActivityInstanceConfigTable 读出
public class ActivityInstanceWinConfig
{
    public int param;
    public int condition;
}

public class ActivityInstanceConfig
{
    public int id;
    public string name;
    public string desc;
    public int difficult;
    public int chapter;
    public int prev;
    public int vitality;
    public int times;
    public int drop;
    public int monster_level;
    public int[] monster;
    public int[] dropItem;
    /// <summary>
    /// Each entry pairs a condition with its param, so one instance row can carry several win
    /// conditions.
    /// </summary>
    public ActivityInstanceWinConfig[] win;
    public ActivityInstanceWaveConfig[] wave;
}
