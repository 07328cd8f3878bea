/// <summary>
/// 图鉴的分类，如大妖，小妖，我方角色等等
/// </summary>
public class IllustrateCategory
{
    public int id;
    public string name;
    public IllustrateCategory()
    {
    }
    /// <summary>
    /// 对象的Id
    /// </summary>
    public int Id
    {
        get{ return id; }
    }
    /// <summary>
    /// 对应的种族
    /// </summary>
    public EMonsterRace Race
    {
        get{ return (EMonsterRace)id; }
    }
    /// <summary>
    /// 对象的名字
    /// </summary>
    public string Name
    {
        get{ return name; }
    }
}
