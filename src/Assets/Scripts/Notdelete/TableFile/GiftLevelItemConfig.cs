/// <summary>
/// Plain data record of two int fields, used as an array element by GiftLevelConfig.
/// </summary>
public class GiftLevelItemConfig
{
    // Fields
    public int num;
    public int id;

    #region constructor and destructor

    #endregion
}
