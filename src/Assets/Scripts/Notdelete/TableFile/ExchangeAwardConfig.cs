/// <summary>
/// Plain data record whose single int field also serves as ExchangeAwardConfigTable's dictionary
/// key.
/// </summary>
public class ExchangeAwardConfig
{
    #region constructor and destructor

    #endregion

    // Fields
    public int type;
}
