/// <summary>
/// String keys naming the tutorial screens and steps, each constant holding its lowercase
/// identifier. The class holds only constants, so callers use TutorialUiName values rather than
/// creating instances. Changing a value changes the key that every user of that constant compares
/// against.
/// </summary>
public class TutorialUiName
{
    // AnyName匹配任意对话
    public const string Any = "any";

    // 扩张主城教程
    public const string Main = "main";

    // 世界地图
    public const string World = "world";

    // 卡牌编组
    public const string Team = "team";

    // 卡牌详情
    public const string CardDetail = "carddetail";

    // 卡牌出场概率
    public const string Hero = "hero";

    // 挑战失败
    public const string BattleFail = "battlefail";

    // 矿场挖矿
    public const string Ore = "ore";

    // 卡牌升级
    public const string LevelUp = "levelup";

    // 领取签到奖励
    public const string Dobk = "dobk";

    // 主城扩展
    public const string MainExpand = "mainexpand";

    // 背包编组界面
    public const string BagTeam = "bagteam";

    // 兑换系统
    public const string Exchange = "exchange";

    // 冒险教程
    public const string Chapter = "chapter";

    // 冒险挑战
    public const string Pve = "pve";

    // 活动引导
    public const string Activity = "activity";
}
