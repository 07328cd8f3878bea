using UnityEngine;

/// 竞技场Ui拓展
public static class ArenaRandomUiTutorialEx
{
    /// <summary>
    /// 清除教程数据
    /// </summary>
    public static void ClearTutorialData(this ArenaRandomUi ui)
    {
    }
}
