/// <summary>
/// Plain data record pairing an int id with an array of EquipSuitAdditionConfig entries.
/// </summary>
public class EquipSuitConfig
{
    // Fields
    public EquipSuitAdditionConfig[] addition;
    public int id;

    #region constructor and destructor

    #endregion
}
