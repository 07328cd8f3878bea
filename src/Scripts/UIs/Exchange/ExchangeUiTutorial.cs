/*
 * Adds tutorial helpers to ExchangeUi. Enter checks whether the player holds the first Prop item
 * of the first daily exchange, marks the "exchange" tutorial condition as met or not met from
 * that, and starts the first guide when an "exchange" guide exists.
 */
using UnityEngine;

public static partial class ExchangeUiTutorialEx
{
    public static void ClearTutorialData(this ExchangeUi ui)
    {
    }

	public static void Enter(this ExchangeUi ui)
	{	
		if( ExchangeManager.msInst.DailyItems.Count >= 0 )
		{	
			if( ExchangeManager.msInst.DailyItems.Count > 0  )
			{	
				BagItem[] items = ExchangeManager.msInst.DailyItems[0].items;
				// Only the first item whose detail type is Prop is checked, because of the break
				// further down; if no Prop item is found, no condition is set.
				for (int i = 0; items != null && i < items.Length; i++){
					if (items[i].DetailType == EItemPrimaryType.Prop){
						BagItem item = BagManager.msInst.GetItemById(items[i].id);
						// A missing bag entry and a count of zero are both treated as not holding
						// the item, and that marks the condition as met.
						if (item == null || item.num == 0)
						{	
							TutorialManager.msInst.SetMeetCondition(TutorialCondition.Exchange,"exchange",true);
						}
						else
						{
							TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.Exchange,"exchange",true);
							UpdateTutorialData(ui);
						}
						break;
					}
				}
				
			}
			if( TutorialManager.msInst.HaveTutorialGuild("exchange") ){
				TutorialManager.msInst.StartFirstTutorialGuide(true);
				UpdateTutorialData(ui);
			}	
		}
	}
}
