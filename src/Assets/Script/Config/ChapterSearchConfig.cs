// 探索的行: 名字, 体力消耗, 次数, dropItem 掉落物品
public class ChapterSearchConfig
{
    public string name;
    public int vitality;
    public int times;
    public int[] dropItem;
}
