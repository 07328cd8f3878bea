/*
 * Lists level gifts from ActivityManager and redraws them when the level-gift event arrives. Its
 * handlers pause or resume the "LeveGift_Recv" tutorial depending on scroll position, game state
 * and certain overlay UI types. They act only when a tutorial has been triggered and contains that
 * step, and the tutorial is resumed when the panel is disabled.
 */
using UnityEngine;

public class LevelGiftUi : MonoBehaviour 
{
	public ItemContainer itemContainer;
    public static int selIndex = 0;	
	void Start()
	{
		(itemContainer as GridViewItemContainer).gridView.OnScroll += OnScrollClick;
	}

	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_Activity_LevelGift, LevelGiftRes, this);
		ShowData();
	}

	void MaskRes(object obj)
	{
		if(TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LeveGift_Recv") )
		{
			ETutorialUIType type = (ETutorialUIType)obj;
			if(type == ETutorialUIType.LevelUp 
				|| type==ETutorialUIType.VipUp
				|| type==ETutorialUIType.MainExpand)
			{
				if(!TutorialManager.msInst.IsPause)
				{
					TutorialManager.msInst.PauseTutorial();
				}
			}
		}
	}

	void DisMaskRes(object obj)
	{
		if(TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LeveGift_Recv") )
		{
			ETutorialUIType type = (ETutorialUIType)obj;
			if(type == ETutorialUIType.LevelUp 
				|| type==ETutorialUIType.VipUp
				|| type==ETutorialUIType.MainExpand)
			{
				// The tutorial is resumed only while still in the activity state, so closing an
				// overlay on top of another screen leaves it paused.
				if(State.msInst.GetGameState()==enumGameState.GS_Activity && TutorialManager.msInst.IsPause)
				{
					TutorialManager.msInst.ContinueTutorial();
				}
			}
		}
	}

	void StChgRes(object obj)
	{
		if(TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LeveGift_Recv") )
		{
			if(State.msInst.GetGameState()==enumGameState.GS_Activity)
			{
				if(TutorialManager.msInst.IsPause)
				{
					TutorialManager.msInst.ContinueTutorial();
				}
			}
			else
			{
				if(!TutorialManager.msInst.IsPause)
				{
					TutorialManager.msInst.PauseTutorial();
				}
			}
		}
	}

	void OnScrollClick(tk2dUIScrollableArea scrollView)
	{
		if(TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LeveGift_Recv") )
		{		
			// The tutorial can proceed only with the list scrolled back to its starting position
			// (value 0), where the first gift it points at is expected to be; any other value
			// pauses it.
			if(scrollView.Value == 0f)
			{
				if(TutorialManager.msInst.IsPause)
				{
					TutorialManager.msInst.ContinueTutorial();
				}
			}
			else
			{
				if(!TutorialManager.msInst.IsPause)
				{
					TutorialManager.msInst.PauseTutorial();
				}
			}
		}
	}

	void OnDisable()
	{
		if(TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("LeveGift_Recv") )
		{
			if(TutorialManager.msInst.IsPause)
			{
				TutorialManager.msInst.ContinueTutorial();
			}
			// When the panel closes, the tutorial is resumed and the "mainexpand" MiniLevel
			// condition is marked as not met.
			TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.MiniLevel,"mainexpand",false);
		}
		this.UpdateTutorialData();
		this.ClearTutorialData();
		Events.msInst.RemoveEventListener(this);
	}

	void LevelGiftRes(object param)
	{
		ShowData();
	}
	
	void ShowData()
	{
		itemContainer.SetData(ActivityManager.msInst.LevelGift_ItemLibray.mLevelGiftList.ToArray());	
	}
}
