/// <summary>
/// Per-difficulty row for IsletUI: its config plus the role-level and difficulty unlock flags.
/// </summary>
public class IsletInfo
{
    public IsletIsletConfig isletConfig;
    public bool isOpenLevel; //开启等级
    public bool isActiveLevel; //开始难度
}
