/// <summary>
/// Plain data record of four int fields and a float coef, no behaviour.
/// </summary>
public class HeroStarConfig
{
    // Fields
    public int star;
    public int fra_growup;
    public int fra_trans;
    public int fra_fuse;
    public float coef;

    #region constructor and destructor

    #endregion
}
