
/// <summary>
/// Plain data record: an int attr with a float val and a float ratio.
/// </summary>
public class BagEquipAddtion
{
    public int attr;
    public float val;
    public float ratio;
}
