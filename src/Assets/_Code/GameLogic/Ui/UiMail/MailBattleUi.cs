/*
 * Hosts the battle mail list and switches it between browse mode and delete mode. Rows read the
 * static isDelPanel flag when they draw, so each mode change ends with SetData to rebuild them.
 * Show always enters browse mode through cancelBtnClick. That path also clears pending delete
 * marks through ResetDel. The GE_Mail_Battle_Get event reloads the list.
 */
using UnityEngine;

public class MailBattleUi : MonoBehaviour {

    public ItemContainer itemContainer;
    public tk2dUIItem delTopBtn; //删除的入口按钮
    public tk2dUIItem delBtn; //进行删除的按钮
    public tk2dUIItem cancelBtn; //取消的按钮
    /// <summary>
    /// This flag is static, so every row and every instance shares it. It must be set before
    /// SetData, or rows draw in the old mode.
    /// </summary>
    public static bool isDelPanel = false; //是否是删除面板

    void Awake()
    {
        delTopBtn.OnClick += delTopBtnClick;
        delBtn.OnClick += delBtnClick;
        cancelBtn.OnClick += cancelBtnClick;
        Events.msInst.AddEventListener(enumGameEvent.GE_Mail_Battle_Get, getData);
    }
    private void getData(object param)
    {
        SetData();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        cancelBtnClick();
    }

    void SetData()
    {
        itemContainer.SetData(MailManager.msInst.MailBattle_ItemLibray.mMailBattleList.ToArray());
    }
    void delBtnClick()
    {
        MailManager.msInst.RequestMail_Del_From_Lib();
    }

    void cancelBtnClick()
    {
        isDelPanel = false; //不是删除界面
        delTopBtn.gameObject.SetActive(true);//顶部的删除按钮显示
        cancelBtn.gameObject.SetActive(false);//取消按钮隐藏
        delBtn.gameObject.SetActive(false);//删除按钮隐藏
        // This clears delete marks left from an earlier delete session before the rows are
        // redrawn.
        MailManager.msInst.ResetDel();
        SetData();
    }

    void delTopBtnClick()
    {
        delTopBtn.gameObject.SetActive(false);//顶部的删除按钮隐藏
        cancelBtn.gameObject.SetActive(true);//取消按钮显示
        delBtn.gameObject.SetActive(true);//删除按钮显示
        isDelPanel = true; //是删除界面
        SetData();
    }
}
