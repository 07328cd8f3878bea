/*
 * Screen controller for the mining caves. On enable it subscribes to the ore events and asks
 * OreManager for the cave list. Each reply redraws the item container and chooses between ore and
 * main music. Starting production takes two steps: SetOreProduce opens team selection for a cave,
 * and the resulting GE_TEAM_SET triggers the start request for that cave.
 */
using UnityEngine;

public class OreUI : MonoBehaviour {
    public OreTipBoxUI oreTipBox;
    public ItemContainer itemContainer;
    public GameObject helpObj;

    TeamType teamType;
    bool isPlayOreMusic;

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Ore_Get, OnOreGet, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSet, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Ore_Gather, OnOreGather, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Ore_StartProduce, OnStartProduce, this);

        OreManager.msInst.RequestOreGet();
    }

    /// <summary>
    /// Removes every listener registered with this object. Main music is restored only if the ore
    /// theme was the last one chosen.
    /// </summary>
    void OnDisable()
    {
        oreTipBox.gameObject.SetActive(false);
        Audio.msInst.StopAudioLoopEffect();
        Events.msInst.RemoveEventListener(this);

        if (isPlayOreMusic)
        {
            Audio.msInst.PlayAudioMusic(UIUtility.GetMusicName(EMusicType.Main));
        }
    }

    /// <summary>
    /// _index is 0-based and the team type is 4 + index, so cave 0 becomes TeamType 4, matching
    /// OreManager.OreProduceState.
    /// </summary>
    public void SetOreProduce(int _index)
    {
        teamType = (TeamType)(4 + _index);
        UiTransmit.msInst.ShowHeroTeam(teamType, -1);
    }

    /// <summary>
    /// Converts the 0-based UI index to the 1-based cave number that RequestGather expects.
    /// </summary>
    public void SetOreGather(int _index)
    {
        OreManager.msInst.RequestGather(_index + 1);
    }

    #region GE_Ore_Get
    void OnOreGet(object msg)
    {
        OreLibrary responseData = (OreLibrary)msg;

        if (responseData == null)
        {
            Debug.LogError("responseData value null");
            return;
        }

        UpdateProduceOre();

        itemContainer.SetData(responseData.CavesArray);
    }
    #endregion

    /// <summary>
    /// Turns the stored team type back into a 1-based cave number: TeamType 5 gives 5 − 4 + 1 = 2.
    /// </summary>
    void OnTeamSet(object msg)
    {
        OreManager.msInst.RequestStartProduce((int)teamType - 4 + 1);
    }

    #region GE_Ore_StartProduce
    void OnStartProduce(object msg)
    {
        OreLibrary responseData = (OreLibrary)msg;

        if (responseData == null)
        {
            Debug.LogError("responseData value null");
            return;
        }

        UpdateProduceOre();

        itemContainer.SetData(responseData.CavesArray);
    }
    #endregion

    #region GE_Ore_Gather
    void OnOreGather(object msg)
    {
        // This event carries the gather response data, not the library, so the cave list is read
        // from OreManager instead.
        Ore.Gather.ResponseData responseData = (Ore.Gather.ResponseData)msg;

        oreTipBox.SetTipInfo(OreManager.msInst.OreLib.CavesIndex, responseData.money, responseData.crit);

        UpdateProduceOre();

        itemContainer.SetData(OreManager.msInst.OreLib.CavesArray);
    }
    #endregion

    /// <summary>
    /// Ore music plays while the library reports a cave that is not producing; otherwise main music
    /// plays. The flag also decides whether OnDisable restores main music.
    /// </summary>
    void UpdateProduceOre()
    {
        isPlayOreMusic = OreManager.msInst.OreLib.ExistNotProduceOre();

        if (isPlayOreMusic)
        {
            Audio.msInst.PlayAudioMusic(UIUtility.GetMusicName(EMusicType.Ore));
        }
        else
        {
            Audio.msInst.PlayAudioMusic(UIUtility.GetMusicName(EMusicType.Main));
        }
    }

    void OpenHelp()
    {
        SetHelpActive(true);
    }

    void CloseHelp()
    {
        SetHelpActive(false);
    }

    void SetHelpActive(bool _isActive)
    {
        if (!helpObj)
        {
            Debug.LogError("helpObj value null");
            return;
        }
        helpObj.SetActive(_isActive);
    }
}
