/// <summary>
/// Plain data record holding only an int id, used as IsletInstanceConfig's array element.
/// </summary>
public class IsletInstanceWaveConfig
{
    // Fields
    public int id;

    #region constructor and destructor

    #endregion
}
