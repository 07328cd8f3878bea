/// <summary>
/// Plain data record of two int fields, used as an array element by GiftGiftConfig.
/// </summary>
public class GiftGiftCondConfig
{
    // Fields
    public int type;
    public int param;

    #region constructor and destructor

    #endregion
}
