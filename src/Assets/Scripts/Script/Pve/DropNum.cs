// 副本中的累计: 拾取的宝石数, 对首领的总伤害
public class DropNum
{
    public int gems;
    public int thurt;
}
