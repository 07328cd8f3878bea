/*
 * Toggles the main-city feature bar between expanded and collapsed. Each toggle slides the bar 640
 * units vertically and rotates the switch button, either at once or with iTween over 0.4 seconds.
 * The switch button and an overlay mask both call into SetExpand, and a game-state change away
 * from the main state collapses the bar without animation. Each real change sends a tutorial mask
 * or unmask event and updates the mask and the new-feature tip. isAnimating blocks switch clicks
 * until the delayed MoveAnimateComplete call clears it.
 */
using UnityEngine;

public class MainMenuUi : MonoBehaviour
{
    private const float ANIMATED_TIME = 0.4f;

    public const float OPEN_SYSTEM_ANIMATED_TIME = 1.3f;

    /// <summary>
    /// 功能栏
    /// </summary>
    public GameObject objFeature;

    public GameObject btnSwitch;
    public tk2dUIItem switchUiItem;

    public MainMenuButton btnFriend;

    /// <summary>
    /// Starts true, so the bar's scene position is taken as the expanded one; collapsing adds 640
    /// to its y and expanding subtracts it again.
    /// </summary>
    private bool isExpand = true;

    private bool isAnimating = false;

	public GameObject newSwitchTipsObj=null;
	//注册状态改变事件
	private void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_StChg, StateChangeRes, this);
	}

	//反注册状态改变事件
	private void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}

    //状态改变事件 更新状态显示
    private void StateChangeRes(object obj)
    {
        if(State.msInst.GetGameState() != enumGameState.GS_Main)
        {
            SetExpand(false);
        }
    }

    public GameObject switchMaskObj = null;

    private void OnSwitchMaskClick()
    {
        SetExpand(false, true);
    }

    private void OnSwitchClick()
    {
        if (isAnimating)
        {
            return;
        }

        SetExpand(!isExpand, true);


        Audio.msInst.PlayAudioEffect(isExpand ? "sound_list_1" : "sound_list_2");
    }

    public bool IsExpand()
    {
        return isExpand;
    }


    public void SetExpand(bool expanded, bool animated = false)
    {
        // Returns early when the state is unchanged, so the relative 640-unit moves never stack:
        // calling SetExpand(false) twice moves the bar only once.
        if (isExpand == expanded)
        {
            return;
        }


        isExpand = expanded;

        if (isExpand)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.MainExpand);
        }
        else
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.MainExpand);
        }
        

        if (isExpand)
        {
            if (animated)
            {
                isAnimating = true;
                iTween.RotateTo(btnSwitch, new Vector3(0, 0, 0), ANIMATED_TIME);
                iTween.MoveAdd(objFeature, new Vector3(0, -640, 0), ANIMATED_TIME);

                // Clears isAnimating after the same 0.4 seconds the tweens run, which is what lets
                // OnSwitchClick act again.
                Invoke("MoveAnimateComplete", ANIMATED_TIME);
            }
            else
            {
                btnSwitch.transform.localRotation = Quaternion.Euler(0, 0, 0);
                Vector3 tempDestination = objFeature.transform.localPosition;
                tempDestination.y -= 640f;
                objFeature.transform.localPosition = tempDestination;
            }
        }
        else
        {
            if (animated)
            {
                isAnimating = true;
                iTween.RotateTo(btnSwitch, new Vector3(0, 0, -180), ANIMATED_TIME);
                iTween.MoveAdd(objFeature, new Vector3(0, 640, 0), ANIMATED_TIME);

                Invoke("MoveAnimateComplete", ANIMATED_TIME);
            }
            else
            {
                btnSwitch.transform.localRotation = Quaternion.Euler(0, 0, -180);
                Vector3 tempDestination = objFeature.transform.localPosition;
                tempDestination.y += 640f;
                objFeature.transform.localPosition = tempDestination;
            }
        }

        // In the main state the mask is always hidden; in any other state it shows only while
        // expanded, and clicking it collapses the bar.
        if (State.msInst.GetGameState() == enumGameState.GS_Main)
        {
            switchMaskObj.gameObject.SetActive(false);
        }
        else
        {
            switchMaskObj.gameObject.SetActive(isExpand);
        }

        // The new-feature tip shows only while the bar is collapsed.
        newSwitchTipsObj.SetActive(!isExpand);
    }

    /// <summary>
    /// 移动动画播放结束.
    /// </summary>
    private void MoveAnimateComplete()
    {
        CancelInvoke("MoveAnimateComplete");
        isAnimating = false;
    }


    public void DisableSystemButton(EGameSystem sys)
    {
        if (sys == EGameSystem.Friend)
        {
            // Re-applies the icon's current sprite name with the final flag true;
            // EnableSystemButton does the same with false, and both act only for the Friend
            // system.
            Utility.SetSpriteName(btnFriend.sprIcon, btnFriend.sprIcon.getCurSpriteName(), string.Empty, true);
        }

    }

    public void EnableSystemButton(EGameSystem sys)
    {
        if (sys == EGameSystem.Friend)
        {
            Utility.SetSpriteName(btnFriend.sprIcon, btnFriend.sprIcon.getCurSpriteName(), string.Empty, false);
        }

    }
}
