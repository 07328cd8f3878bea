/// <summary>
/// Plain data record of three public fields, two ints and a float, with no behaviour.
/// </summary>
public class EquipSuitAdditionConfig
{
    // Fields
    public int type;
    public int num;
    public float value;

    #region constructor and destructor

    #endregion
}
