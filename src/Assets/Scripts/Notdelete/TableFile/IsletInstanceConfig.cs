/// <summary>
/// Plain data record of ints, strings, an int array bosswave and an array of
/// IsletInstanceWaveConfig entries.
/// </summary>
public class IsletInstanceConfig
{
    // Fields
    public int id;
    public int prev;
    public int money;
    public int[] bosswave;
    public IsletInstanceWaveConfig[] wave;
    public string desc;
    public int pvecond;
    public int demoncoin;
    public int box;
    public int buffpoint;
    public int hp;
    public string name;
    public int rank;

    #region constructor and destructor

    #endregion
}
