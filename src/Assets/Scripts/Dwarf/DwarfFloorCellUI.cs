/*
 * Renders one floor button in the floor list and handles a tap on it. SetData receives a
 * DwarfFloorInfo and toggles the jump and final-battle markers from its floorType. It then writes
 * the floor number into both labels and shows the one visual that matches floorState. The stored
 * info is what OnItemClick reads later: a tap compares that floor with DwarfManager.msInst.Floor
 * and either warns or passes the floor to dwarfCardUI.
 */
using UnityEngine;

public class DwarfFloorCellUI : BaseItem
{
    public GameObject openFloorObj;
    public GameObject closeFloorObj;
    public GameObject useFloorObj;
    public GameObject jumpUnlockObj;
    public GameObject battleUnlockObj;
    public GameObject backgroundObj;

    public tk2dUILabel useFloorLabel;
    public tk2dUILabel openFloorLabel;

    public DwarfCardUI dwarfCardUI;

    /// <summary>
    /// Set only when SetData gets non-null data; until then OnItemClick logs an error and does
    /// nothing.
    /// </summary>
    private DwarfFloorInfo dwarfFloorInfo = null;

    public string clickSound = "sound_tongyong_1";
    public string warningSound = "sound_tongyong_6";

    public override void SetData(System.Object data)
    {
        DwarfFloorInfo _floorInfo = (DwarfFloorInfo)data;
        // Null data hides the whole cell and keeps whatever info was stored before.
        if (_floorInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        jumpUnlockObj.SetActive(_floorInfo.floorType == EDwarfNewFloorType.Jump);
        battleUnlockObj.SetActive(_floorInfo.floorType == EDwarfNewFloorType.Finbattle);
        backgroundObj.SetActive(true);

        dwarfFloorInfo = _floorInfo;
        SetFloorInfo(dwarfFloorInfo.floor);
        SetShowFloor(dwarfFloorInfo.floorState);
    }

    void OnItemClick()
    {
        if (null == dwarfFloorInfo)
        {
            Debug.LogError("dwarfFloorConfig value null");
            return;
        }

        if (!dwarfCardUI)
        {
            Debug.LogError("dwarfCardUI value null");
            return;
        }

        // The gate uses the manager's current floor, not floorState. With Floor 5, a tap on floor
        // 6 plays warningSound and shows the alert, even when floor 6 is drawn as an open special
        // floor.
        if(dwarfFloorInfo.floor > DwarfManager.msInst.Floor)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100129);
            return;
        }

        Audio.msInst.PlayAudioEffect(clickSound);
        dwarfCardUI.SelectFloorIndex(dwarfFloorInfo.floor);
    }

    private void SetFloorInfo(int _floor)
    {
        if (!useFloorLabel)
        {
            Debug.LogError("useFloorLabel value null");
            return;
        }

        if (!openFloorLabel)
        {
            Debug.LogError("openFloorLabel value null");
            return;
        }

        // Both labels get the same text; if either label is unassigned, neither one is written.
        string txt = Utility.GetFormatString(300120, _floor);
 
        useFloorLabel.text = txt;
        openFloorLabel.text = txt;
    }

    public void SetShowFloor(EDwarfFloorNumState _state)
    {
        // Exactly one of the three state objects ends up active. Any state other than Close and
        // Use, such as Open, falls through to the last branch. A missing object is logged and
        // skipped, and the other two are still set.
        if (EDwarfFloorNumState.Close == _state)
        {
            SetOpenFloorObjActive(false);
            SetCloseFloorObjActive(true);
            SetUseFloorObjActive(false);
        }
        else if (EDwarfFloorNumState.Use == _state)
        {
            SetOpenFloorObjActive(false);
            SetCloseFloorObjActive(false);
            SetUseFloorObjActive(true);
        }
        else
        {
            SetOpenFloorObjActive(true);
            SetCloseFloorObjActive(false);
            SetUseFloorObjActive(false);
        }
    }

    void SetOpenFloorObjActive(bool _isActive)
    {
        if (!openFloorObj)
        {
            Debug.LogError("openFloorObj value null");
            return;
        }

        openFloorObj.SetActive(_isActive);
    }

    void SetCloseFloorObjActive(bool _isActive)
    {
        if (!closeFloorObj)
        {
            Debug.LogError("closeFloorObj value null");
            return;
        }
        
        closeFloorObj.SetActive(_isActive);
    }

    void SetUseFloorObjActive(bool _isActive)
    {
        if (!useFloorObj)
        {
            Debug.LogError("useFloorObj value null");
            return;
        }

        useFloorObj.SetActive(_isActive);
    }
}
