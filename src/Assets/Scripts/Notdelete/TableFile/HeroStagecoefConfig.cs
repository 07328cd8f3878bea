/// <summary>
/// Plain data record pairing an int stage with a float coef.
/// </summary>
public class HeroStagecoefConfig
{
    // Fields
    public int stage;
    public float coef;

    #region constructor and destructor

    #endregion
}
