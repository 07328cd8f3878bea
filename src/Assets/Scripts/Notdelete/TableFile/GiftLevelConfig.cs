/// <summary>
/// Plain data record holding ints, a name and an array of GiftLevelItemConfig entries.
/// </summary>
public class GiftLevelConfig
{
    // Fields
    public int level;
    public GiftLevelItemConfig[] item;
    public string name;
    public int id;

    #region constructor and destructor

    #endregion
}
