/// <summary>
/// Plain data record mixing ints, strings and two nested arrays of GiftGiftItemConfig and
/// GiftGiftCondConfig; start_time and stop_time stay unparsed strings.
/// </summary>
public class GiftGiftConfig
{
    // Fields
    public int price_num;
    public int id;
    public string stop_time;
    public string head;
    public string desc;
    public GiftGiftItemConfig[] item;
    public string gain;
    public int buytimes;
    public GiftGiftCondConfig[] cond;
    public int price_id;
    public string name;
    public string start_time;

    #region constructor and destructor

    #endregion
}
