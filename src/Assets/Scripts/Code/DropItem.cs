// 掉落/奖励物品: 宝箱奖励、购买提示等显示用
public class DropItem
{
    public int id;
    /// <summary>
    /// Quantity shown with the item; unsigned, unlike id.
    /// </summary>
    public uint num;
    public string icon;
    public string name;
    public string desc;
    public string gain;
    public EItemPrimaryType detailType;
}
