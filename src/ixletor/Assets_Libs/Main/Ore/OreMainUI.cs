/*
 * Main ore screen that switches between the mining and plunder panels and keeps the ore tutorial
 * in step with the game state. It enters the tutorial when the state is GS_Ore. It exits when a
 * level-up, VIP-up, team-set or main-expand screen masks it, or when a triggered tutorial contains
 * the Ore_Grab step. stChgObj is visible only in GS_Ore, and OnDisable makes it visible again.
 */
using UnityEngine;

public class OreMainUI : MonoBehaviour {
    public GameObject stChgObj;
    public GameObject oreObject, snatchObject;
    public tk2dUIItem firstOreBtn, grabBtn;

    /// <summary>
    /// obj is cast through int to the tutorial UI type. The four listed types exit the ore
    /// tutorial; other types are ignored.
    /// </summary>
    void MaskRes(object obj)
    {
        var type = (ETutorialUIType)(int)obj;
        if(type == ETutorialUIType.LevelUp || type == ETutorialUIType.VipUp || type == ETutorialUIType.TeamSet || type == ETutorialUIType.MainExpand)
        {
            this.ExitOre();
        }
    }

    /// <summary>
    /// Re-enters the tutorial only if the game is still in GS_Ore when the masking screen closes.
    /// </summary>
    void DisMaskRes(object obj)
    {
        var type = (ETutorialUIType)(int)obj;
        if (type == ETutorialUIType.LevelUp || type == ETutorialUIType.VipUp || type == ETutorialUIType.TeamSet || type == ETutorialUIType.MainExpand)
        {
            if (State.msInst.GetGameState() == enumGameState.GS_Ore)
            {
                this.EnterOre();
            }
        }
    }

    void StChgRes(object obj)
    {
        if(State.msInst.GetGameState() == enumGameState.GS_Ore)
        {
            this.EnterOre();
        }
        else if(TutorialManager.msInst.HaveTriggeredTutorial()
            && TutorialManager.msInst.ContainTutorialStep("Ore_Grab"))
        {
            this.ExitOre();
        }
        
        SetStChgObjActive(State.msInst.GetGameState() == enumGameState.GS_Ore);
    }

    void SetStChgObjActive(bool _isActive)
    {
        if (null == stChgObj)
        {
            Debug.LogError("stChgObj value null");
            return;
        }
        stChgObj.SetActive(_isActive);
    }

    /// <summary>
    /// Leaves the tutorial, clears its data, makes stChgObj visible again and removes every
    /// listener owned by this object.
    /// </summary>
    void OnDisable()
    {
        this.ExitOre();
        this.ClearTutorialData();
        this.SetStChgObjActive(true);
        Events.msInst.RemoveEventListener(this);
    }

    public void OpenOre()
    {
        SetMiningActive(true);
        SetSnatchActive(false);
    }

    void OpenSnatch()
    {
        SetMiningActive(false);
        SetSnatchActive(true);
    }

    void SetSnatchActive(bool _isActive)
    {
        if (!snatchObject)
        {
            Debug.LogError("snatchObject value null");
            return;
        }
        snatchObject.SetActive(_isActive);
    }

    void SetMiningActive(bool _isActive)
    {
        if (!oreObject)
        {
            Debug.LogError("miningObject value null");
            return;
        }
        oreObject.SetActive(_isActive);
    }

    /// <summary>
    /// Pops the current game state before destroying the screen.
    /// </summary>
    void OnClose()
    {
        State.msInst.PopState();
        Destroy(gameObject);
    }
}
