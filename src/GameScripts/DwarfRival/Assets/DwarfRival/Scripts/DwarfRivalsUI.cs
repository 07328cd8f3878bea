/*
 * Shows the rival team's name, force and members from DwarfManager.msInst.Rivals, read each time
 * the view is enabled, and starts a battle against that team. OnStarBattle opens the hero team
 * screen for Pvp_Dwarf. When GE_TEAM_SET arrives, OnTeamSet closes the detail panel and asks
 * DwarfManager to start the battle. GE_Dwarf_Get only closes the detail panel; the rival data is
 * not read again until the next OnEnable.
 */
using UnityEngine;

//-------------------------------------
// 矮人族_战队UI
//-------------------------------------
public class DwarfRivalsUI : MonoBehaviour {
    public tk2dUILabel name;                  // 名称
    public tk2dUILabel forceLabel;            // 战力
    public GameObject rivalHeroInfoObj;       // 战队详细信息对象
    public ItemContainer itemContainer;       // 物品容器


    //----------------事件监听-------------
    void OnEnable()
    {
        // Both listeners are registered with this as the owner, the same value that OnDisable
        // passes to RemoveEventListener.
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSet, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Dwarf_Get, OnDwarfUpdate_Callback, this);

        // Refreshing after registering means the labels reflect the rivals as they stand when the
        // view opens.
        UpdateRivalsInfo();
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }
    //-------------------------------------

    //---------------回调事件--------------
    /// <summary>
    /// UI刷新
    /// </summary>
    void OnDwarfUpdate_Callback(object msg)
    {
        OnCloseRivalHeroInfo();
    }
    //-------------------------------------

    //------------事件/监听点击事件---------
    /// <summary>
    /// 刷新战队信息
    /// </summary>
    void UpdateRivalsInfo()
    {
        DwarfNP.Get.Rivals _rivals = DwarfManager.msInst.Rivals;

        // Any missing piece logs an error and leaves the labels and the list as they were before.
        if (_rivals == null)
        {
            Debug.LogError("_rivals value null");
            return;
        }

        if (_rivals.team == null)
        {
            Debug.LogError("_rivals.team value null");
            return;
        }

        if(null == itemContainer)
        {
            Debug.LogError("itemContainer value null");
            return;
        }

        name.text = _rivals.name;
        forceLabel.text = _rivals.force.ToString();

        // 包括空的矮人族队列
        itemContainer.SetData(_rivals.team);
    }

    /// <summary>
    /// 玩家说明显示
    /// </summary>
    void OnOpenRivalHeroInfo()
    {
        SetRivalHeroInfoObjActive(true);
    }

    /// <summary>
    /// 玩家说明关闭
    /// </summary>
    void OnCloseRivalHeroInfo()
    {
        SetRivalHeroInfoObjActive(false);
    }

    /// <summary>
    /// 设置玩家说明对象是否激活
    /// </summary>
    /// <param name="_isActive"></param>
    void SetRivalHeroInfoObjActive(bool _isActive)
    {
        if(null == rivalHeroInfoObj)
        {
            Debug.LogError("rivalHeroInfoObj value null");
            return;
        }

        rivalHeroInfoObj.SetActive(_isActive);
    }

    void OnStarBattle()
    {
        // 显示队伍信息
        UiTransmit.msInst.ShowHeroTeam(TeamType.Pvp_Dwarf);

    }
    //-------------------------------------

    //--------------消息事件---------------
    /// <summary>
    /// 编队成功
    /// </summary>
    /// <param name="msg"></param>
    void OnTeamSet(object msg)
    {
        OnCloseRivalHeroInfo();
        // The panel is closed first, so it stays hidden while the battle request is sent.
        DwarfManager.msInst.RequestStarbattle();
    }
    //-------------------------------------
}
