/// <summary>
/// Plain data record of an int id and two int arrays, skillid and stage.
/// </summary>
public class HeroSkillConfig
{
    // Fields
    public int[] skillid;
    public int[] stage;
    public int id;

    #region constructor and destructor

    #endregion
}
