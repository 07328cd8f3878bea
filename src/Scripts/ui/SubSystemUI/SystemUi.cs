/*
 * Drives the settings screen: sound toggles that write through SystemManager, a two-tab switch
 * between the voice and tel panels, and buttons that open the bestiary, a web page and the SDK
 * user center. OnEnable always returns to the voice panel.
 */
using UnityEngine;

/// <summary>
/// 系统中心Ui，音乐，声音开关等等
/// </summary>
public class SystemUi : MonoBehaviour
{
    #region Inspector Data

    public tk2dUIToggleButtonGroup tglGrpMusic;
    public tk2dUIToggleButtonGroup tglGrpEffect;
    public IllustrateUi illustrateUi;

    public GameObject voiceObj;
    public GameObject telObj;
    public tk2dUIItem bbsBtn;
    public tk2dUIItem voiceBtn;
    public tk2dUIItem telBtn;
    public tk2dUIItem userCenterBtn;
    public tk2dUIToggleButtonGroup btnGroup;

    #endregion

    #region member field

    public const string MUSIC_SETTING_KEY = "music_on";
    public const string EFFECT_SETTING_KEY = "effect_on";


    #endregion

    #region member function

    /// <summary>
    /// Awake阶段进行UI的逻辑关联控制等，Inspector中配置的都会被覆盖
    /// </summary>
    void Awake()
    {
        // Index 0 means on and 1 means off, matching OnMusicToggleChange below.
        tglGrpMusic.SelectedIndex = SystemManager.msInst.IsMusicOn() ? 0 : 1;
        
        bbsBtn.OnClick += this.OnBBSClick;
        telBtn.OnClick += this.telBtnClick;
        voiceBtn.OnClick += this.voiceBtnClick;
        userCenterBtn.OnClick += userCenterBtnClick;

        btnGroup.OnChange += btnGroupSel;
        // On the UC platform the second tab is hidden, leaving only the voice panel.
        if (LoginManager.msInst.mPlatform == PlatformType.UC)
            btnGroup.ToggleBtns[1].gameObject.SetActive(false);
    }

    private void btnGroupSel( tk2dUIToggleButtonGroup group )
    {
        // Tab 0 shows the voice panel and any other tab shows the tel panel.
        if (group.SelectedIndex == 0)
            voiceBtnClick();
        else
            telBtnClick();
    }

    private void OnEnable()
    {
        voiceObj.SetActive(true);
        telObj.SetActive(false);
        return;
    }

    private void userCenterBtnClick()
    {
        SDKService.Instance.ShowCenter();   //用户中心
    }

    /// <summary>
    /// 关闭按钮的行为
    /// </summary>
    void OnBackClick()
    {
        State.msInst.PopState();
    }

    /// <summary>
    /// 图鉴条目的响应
    /// </summary>
    void OnIllustrateClick()
    {
        illustrateUi.gameObject.SetActive(true);
    }

    /// <summary>
    /// BBS按钮的回调函数
    /// </summary>
    void OnBBSClick()
    {
        Application.OpenURL("http://www.sohu.com");
        return;
    }

    private void telBtnClick()
    {
        voiceObj.SetActive(false);
        telObj.SetActive(true);
        return;
    }

    private void voiceBtnClick()
    {
        voiceObj.SetActive(true);
        telObj.SetActive(false);
        return;
    }

    void OnMusicToggleChange()
    {
        // Turning music on or off also sets sound effects to the same value, so both end equal
        // even if effects were set on their own earlier.
        bool on = (0 == tglGrpMusic.SelectedIndex);
        SystemManager.msInst.SetMusicOn(on);
        //音乐跟音效一起关闭
        SystemManager.msInst.SetEffectOn(on);
    }

    /// <summary>
    /// The effect toggle changes only effects and leaves music as it is.
    /// </summary>
    void OnEffectToggleChange()
    {
        bool on = (0 == tglGrpEffect.SelectedIndex);
        SystemManager.msInst.SetEffectOn(on);
    }

    #endregion
}
