/// <summary>
/// 节点引导的一些数据和方法
/// </summary>

public static class DwarfUITutorialEx
{
    public static void ClearTutorialData(this DwarfUI ui)
    {
    }
}
