/// <summary>
/// Plain data record of ints, strings and one float value, with no behaviour or validation.
/// </summary>
public class IsletBuffConfig
{
    // Fields
    public int price;
    public string itemname;
    public int id;
    public string head;
    public string desc;
    public string name;
    public int holdnum;
    public int type;
    public int fix;
    public int single;
    public float value;

    #region constructor and destructor

    #endregion
}
