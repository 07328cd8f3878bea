/// <summary>
/// Plain data record of two int fields with no behaviour or validation.
/// </summary>
public class HeroStrengthenConfig
{
    // Fields
    public int level;
    public int soul_immo;

    #region constructor and destructor

    #endregion
}
