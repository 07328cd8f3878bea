/*
 * Thief list screen. Start wires the close and help buttons and calls SetData; the close button
 * pops the current state. StChgRes hides the content when the game state is not GS_Thief, and
 * shows and refreshes it when it is. OnDisable removes this object's event listeners and clears
 * its ThiefUiTutorialEx tutorial data.
 */
using UnityEngine;

public partial class ThiefUi : MonoBehaviour {

    public ItemContainer itemContainer;
    public tk2dUIItem closeBtn;
    public tk2dUIItem helpBtn;
    public GameObject helpObj;
    public tk2dUIItem helpCloseBtn;
    public GameObject noThiefObj;
    public GameObject contentObj;

    public static bool isReset = false;

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
        helpBtn.OnClick += helpBtnClick;
        helpCloseBtn.OnClick += helpCloseBtnClick;

        SetData();
    }

    private void helpBtnClick()
    {
        helpObj.SetActive(true);
    }

    private void helpCloseBtnClick()
    {
        helpObj.SetActive(false);
    }

    private void closeBtnClick()
    {
        State.msInst.PopState();
    }

    private void StChgRes(object obj)
    {
        // The activeSelf checks keep SetActive from being called when nothing would change.
        if (State.msInst.GetGameState() != enumGameState.GS_Thief)
        {
            if (contentObj.activeSelf)
            {
                contentObj.SetActive(false);
            }
        }
        else
        {
            if (!contentObj.activeSelf)
            {
                contentObj.SetActive(true);
            }
            // The list is refreshed every time the thief state becomes current, not just when the
            // content is first shown.
            SetData();
        }
    }

    void OnDisable()
    {
        // Listeners are removed in both OnDisable and OnDestroy.
        Events.msInst.RemoveEventListener(this);
        
        ThiefUiTutorialEx.ClearTutorialData(this);
    }

    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(this);
    }

    private void getData(object param)
    {
        SetData();
    }
}
