/*
 * Adds tutorial click handling to LevelGiftUi. During either gift-receive step, a UI click is
 * matched against the receive button of the grid cell at (0,0) and passed to OnUIItemClickOne
 * under the step name that is current.
 */
using UnityEngine;

public static partial class LevelGiftUiTutorialEx
{
	private static string tmp = "levelgifttutorailex";
    public static void ClearTutorialData(this LevelGiftUi ui)
    {
    }

	static void OnUIItemClick(this LevelGiftUi ui, object obj)
	{	
		tk2dUIItem uiItem = obj as tk2dUIItem;
		if( TutorialManager.msInst.isCurTutorialStep( "LeveGift2_Recv" ) 
			|| TutorialManager.msInst.isCurTutorialStep( "LeveGift_Recv" ) )
		{
			// The tutorial always targets the first gift cell; if that cell is missing, or is not
			// a LevelGiftItemUi, an error is logged and the click is ignored.
			LevelGiftItemUi levelGiftItemUi = (ui.itemContainer as GridViewItemContainer).gridView.GridCellAtPosition(0,0) as LevelGiftItemUi;
			if( levelGiftItemUi==null )
			{	
				Utility.LogError("LevelGiftUi has no item");
				return;
			}
			tk2dUIItem recvBtn = levelGiftItemUi.recvBtn;
			if( TutorialManager.msInst.isCurTutorialStep( "LeveGift2_Recv" ) ){
				OnUIItemClickOne( ui,uiItem,recvBtn, "LeveGift2_Recv");
			}
			else if( TutorialManager.msInst.isCurTutorialStep( "LeveGift_Recv" ) )
			{	
				OnUIItemClickOne( ui,uiItem,recvBtn, "LeveGift_Recv");
			}
		}
	}

	
}
