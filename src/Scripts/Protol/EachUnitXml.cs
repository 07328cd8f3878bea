public class EachUnit
{
    public string name; /// 主角名字前缀
    public int prev; /// 通关普通-精英任意【劫狱】副本
    public int common;/// 通关普通档次【劫狱】副本
    public int hard;/// 通关精英档次【劫狱】副本
    public int crazy;/// 通关至尊档次【劫狱】副本
}

public class EachInstance
{
    public int instance; ///副本ID
    public int times;  ///完成次数
    public int iswin; ///是否胜利 0 失败 1胜利
    public int star; ///星级
    public int reset;  ///是否已重置
    public uint ts;
}
