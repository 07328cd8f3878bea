/// <summary>
/// Plain data record of two int fields, used as an array element by GiftGiftConfig.
/// </summary>
public class GiftGiftItemConfig
{
    // Fields
    public int num;
    public int id;

    #region constructor and destructor

    #endregion
}
