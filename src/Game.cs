using UnityEngine;

// 启动组件: 建立游戏的各部分, 加载配置, 进入登录状态
public class Game : MonoBehaviour
{
    public static Game msInst = null;

    private bool mbStart = false;

    void Awake()
    {
        msInst = this;
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<Events>();
        gameObject.AddComponent<State>();
        gameObject.AddComponent<Timer>();
        gameObject.AddComponent<OperationManager>();
        gameObject.AddComponent<FileLog>();
        gameObject.AddComponent<SystemManager>();
        gameObject.AddComponent<IosNotificationManager>();
        gameObject.AddComponent<Audio>();
    }

    void Start()
    {
        mbStart = true;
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

    // 回到登录或进入主界面前收起残留界面 (UiTransmit 进入构建后: UiTransmit.msInst.Clear(); UiTransmit.msInst.GetAlertUi().Clear();)
    public void Clear()
    {
    }
}
