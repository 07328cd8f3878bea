// 探索的行: dropItem 掉落物品
public class ChapterSearchConfig
{
    public int[] dropItem;
}
