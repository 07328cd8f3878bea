/*
 * Main arena panel. It refreshes the rival view each time it is enabled and switches between the
 * arena content and the shop; the close button first backs out of the shop, then hides the panel
 * and returns to the selection screen.
 */
using UnityEngine;

public class ArenaUi : MonoBehaviour {

    public tk2dUIItem shopBtn;
    public tk2dUIItem arenaBtn;
    public tk2dUIItem helpBtn;
    public tk2dUIItem closeBtn;
    public ArenaShopUi shopUi;
    public ArenaRandomUi randomUi;
    public ArenaHelpUi helpUi;
    public PvpSelUi selUi;
    public GameObject arenaObj;
    private GameObject lastObj;

	// Use this for initialization
	void Start () {

        shopBtn.OnClick += shopBtnClick;
        closeBtn.OnClick += closeBtnClick;
        helpBtn.OnClick += helpBtnClick;
	}
    void OnEnable()
    {
        randomUi.ShowData();
    }
    void helpBtnClick()
    {
        helpUi.SetData(string.Empty);
    }
    void shopBtnClick()
    {
        arenaObj.GetComponent<OccusionUi>().Show(false);
        shopUi.Show();
    }
    /// <summary>
    /// Acts as a back button. An open shop is closed and the arena content restored; otherwise the
    /// arena panel hides and selUi shows its content.
    /// </summary>
    void closeBtnClick()
    {
        if (shopUi.gameObject.activeSelf)
        {
            shopUi.gameObject.SetActive(false);
            arenaObj.GetComponent<OccusionUi>().Show(true);
        }
        else
        {
            gameObject.SetActive(false);
            selUi.ShowContent();
        }
    }
}
