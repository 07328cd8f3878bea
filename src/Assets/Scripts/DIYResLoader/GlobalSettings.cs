// 全局开关: isOpenLog 时 FileLog 把日志写进文件
public class GlobalSettings
{
    public static bool isOpenLog;
}
