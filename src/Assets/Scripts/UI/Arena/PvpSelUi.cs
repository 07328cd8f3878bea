/*
 * The static isEnterFromMain flag decides which view OnEnable shows and is cleared at once, so
 * only the next enable after it is set shows the selection content.
 */
using UnityEngine;

//竞技场入口(prefab UI/Prefab/PvpSelUi): 从主界面进来先显示选择内容, 从 PVP 战斗回来直接回到竞技场
public class PvpSelUi : MonoBehaviour
{
    public static bool isEnterFromMain = false;
    public GameObject contentObj;
    public ArenaUi arenaUi;
    public tk2dUIItem arenaBtn;
    public tk2dUIItem closeBtn;

    void Awake()
    {
        arenaBtn.OnClick += arenaBtnClick;
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        if (isEnterFromMain)
        {
            isEnterFromMain = false;
            arenaUi.gameObject.SetActive(false);
            ShowContent();
        }
        else
        {
            arenaBtnClick();
        }
    }

    public void ShowContent()
    {
        contentObj.SetActive(true);
    }

    void arenaBtnClick()
    {
        contentObj.SetActive(false);
        arenaUi.gameObject.SetActive(true);
    }

    void closeBtnClick()
    {
        // Closing pops the game state instead of hiding this panel.
        State.msInst.PopState();
    }
}
