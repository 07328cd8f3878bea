/// <summary>
/// Plain data record of two int fields with no behaviour or validation.
/// </summary>
public class HeroBorderConfig
{
    // Fields
    public int stage;
    public int border;

    #region constructor and destructor

    #endregion
}
