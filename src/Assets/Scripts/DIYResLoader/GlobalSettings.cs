public class GlobalSettings
{
    public static bool isOpenLog = false;
}
