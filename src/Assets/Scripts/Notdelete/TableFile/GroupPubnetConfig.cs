/// <summary>
/// Plain data record of two strings with no behaviour or validation.
/// </summary>
public class GroupPubnetConfig
{
    // Fields
    public string name;
    public string group;

    #region constructor and destructor

    #endregion
}
