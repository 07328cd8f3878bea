/// <summary>
/// Three plain data records; HeroStageConfig nests arrays of the other two, each pairing stage with
/// id, alongside ints, an int array and a string.
/// </summary>
public class HeroStagePskillConfig
{
    // Fields
    public int stage;
    public int id;

    #region constructor and destructor

    #endregion
}

public class HeroStageCpskillConfig
{
    // Fields
    public int stage;
    public int id;

    #region constructor and destructor

    #endregion
}

public class HeroStageConfig
{
    // Fields
    public int stage;
    public int id;
    public HeroStagePskillConfig[] pskill;
    public int idx;
    public HeroStageCpskillConfig[] cpskill;
    public int[] equip;
    public string evolution;
    public int askill;
    public int cskill;

    #region constructor and destructor

    #endregion
}
