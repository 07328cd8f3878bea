/*
 * Runs for the whole session on one object that is kept across scene loads and carries every
 * manager as a component. Awake adds them in a fixed order and spawns the UiTransmit prefab. Start
 * waits for GE_CfgPrepared from the version check, then builds ConfigMgr, sets up tutorial data,
 * flags the game as started, broadcasts GE_Start and switches to the login state. Each frame it
 * sends GE_Update with the frame's delta time to listeners.
 */
using UnityEngine;

// 启动组件: 建立游戏的各部分, 加载配置, 进入登录状态
public class Game : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; null until this component wakes.
    /// </summary>
    public static Game msInst = null;

    /// <summary>
    /// False until configuration is ready; IsStart reports it.
    /// </summary>
    private bool mbStart = false;

    void Awake()
    {
        msInst = this;
        // The object is kept across scene loads so the attached managers and their state survive.
        DontDestroyOnLoad(gameObject);
        // AddComponent runs each Awake at once, so Events.msInst is set before later components
        // such as Audio use it in their Start.
        gameObject.AddComponent<Events>();
        gameObject.AddComponent<State>();
        gameObject.AddComponent<Timer>();
        gameObject.AddComponent<OperationManager>();
        gameObject.AddComponent<FileLog>();
        gameObject.AddComponent<Utility>();
        gameObject.AddComponent<ResPool>();
        gameObject.AddComponent<Network>();
        gameObject.AddComponent<TimerUtility>();
        gameObject.AddComponent<SystemManager>();
        gameObject.AddComponent<IosNotificationManager>();
        gameObject.AddComponent<NotificationsManager>();
        gameObject.AddComponent<NotifyManager>();
        gameObject.AddComponent<Audio>();
        gameObject.AddComponent<IconSpriteManager>();
        gameObject.AddComponent<LoginManager>();
        gameObject.AddComponent<RoleManager>();
        gameObject.AddComponent<BagManager>();
        gameObject.AddComponent<CardManager>();
        gameObject.AddComponent<EquipManager>();
        gameObject.AddComponent<RuneManager>();
        gameObject.AddComponent<TeamManager>();
        gameObject.AddComponent<ChapterManager>();
        gameObject.AddComponent<PveManager>();
        gameObject.AddComponent<PvpManager>();
        gameObject.AddComponent<PvpResultManager>();
        gameObject.AddComponent<ArenaManager>();
        gameObject.AddComponent<CreditsManager>();
        gameObject.AddComponent<DobkManager>();
        gameObject.AddComponent<FragmentManager>();
        gameObject.AddComponent<TreasureManager>();
        gameObject.AddComponent<ThiefManager>();
        gameObject.AddComponent<OreManager>();
        gameObject.AddComponent<IsletManager>();
        gameObject.AddComponent<DwarfManager>();
        gameObject.AddComponent<BuffAddAttriManager>();
        gameObject.AddComponent<ShopManager>();
        gameObject.AddComponent<CapsuleManager>();
        gameObject.AddComponent<ChargeManager>();
        gameObject.AddComponent<MailManager>();
        gameObject.AddComponent<FriendManager>();
        gameObject.AddComponent<ChatManager>();
        gameObject.AddComponent<AnnounceManager>();
        gameObject.AddComponent<ExchangeManager>();
        gameObject.AddComponent<MissionManager>();
        gameObject.AddComponent<ActivityManager>();
        gameObject.AddComponent<HeroFraudManager>();
        gameObject.AddComponent<HeroSkillManager>();
        gameObject.AddComponent<TipsManager>();
        gameObject.AddComponent<TutorialManager>();
        Instantiate(Resources.Load("UI/Prefab/UiTransmit"));
    }

    // 检查版本并更新, 配置就绪后加载配置表, 进入登录
    void Start()
    {
        // The listener is subscribed before the version check starts, so the readiness event has a
        // listener.
        Events.msInst.AddEventListener(enumGameEvent.GE_CfgPrepared, CfgPreparedRes, this);
        DDynamicUpt.msInst.CheckVersion(true);
    }

    void CfgPreparedRes(object param)
    {
        // The new ConfigMgr is not stored; later code reaches the tables through
        // ConfigMgr.Instance.
        new ConfigMgr();
        TutorialManager.msInst.InitTutorialData();
        mbStart = true;
        // GE_Start is broadcast with mbStart already true and before the login state is entered.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Start, null);
        State.msInst.SetGameState(enumGameState.GS_Login);
    }

    void Update()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Update, Time.deltaTime);
    }

    public bool IsStart()
    {
        return mbStart;
    }

    // 回到登录或进入主界面前收起残留界面
    public void Clear()
    {
        UiTransmit.msInst.Clear();
        UiTransmit.msInst.GetAlertUi().Clear();
    }
}
