/// <summary>
/// 图鉴中具体一个细节属性
/// </summary>
public class IllustrateItem
{

    public int id;
    public string name;
    public string desc;
    public int category;    // 所属分类(怪物type)
    public MonsterIllustrateConfig mIllustrateConfig;

    #region construct function

    public IllustrateItem()
    {
    }

    #endregion

    #region public property

    /// <summary>
    /// min to represent which item
    /// </summary>
    public int Id
    {
        get { return id; }
    }
    /// <summary>
    /// Name of the item
    /// </summary>
    public string Name
    {
        get { return name; }
    }
    /// <summary>
    /// Description of the item
    /// </summary>
    public string Desc
    {
        get { return desc; }
    }

    public string ActScope
    {
        get { return mIllustrateConfig.actscope; }
    }

    public string ActType
    {
        get { return mIllustrateConfig.acttype; }
    }

    public string Defense
    {
        get { return mIllustrateConfig.defense; }
    }

    public string Speed
    {
        get { return mIllustrateConfig.speed; }
    }

    #endregion
}
