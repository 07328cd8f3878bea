/// <summary>
/// Subclass of BagItem that adds no members, only a parameterless constructor.
/// </summary>
public class BagSkillbookItem : BagItem
{
    public BagSkillbookItem() :
        base()
    { }
}
