/*
 * Shows a credits battle result: the rival's name, the credits from BattleResultData for the
 * player, their team and the other team, and both team names.
 */
using UnityEngine;

public class BattleCreditsResultUi : MonoBehaviour {
	public LevelScrollUi levelScrollUi;
	public tk2dUILabel rightNameObj;
	public tk2dUILabel selfCreditsObj ;
	public tk2dUILabel teamCreditsObj ;
	public tk2dUILabel otherTeamCreditsObj ;	
	public tk2dUILabel teamCreditsNameObj ;
	public tk2dUILabel otherTeamCreditsNameObj ;
	public void SetData(BattleResultData data) {
		 levelScrollUi.Init(data.battleResposeData.exp);		
		
		if (data.resultType == EBattleResultType.Credits) {
			rightNameObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText]) 
				+ Utility.GetFormatString(300047, "[-]" + PvpResultManager.Instance.mRivalName 
				+ ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText])) + "[-]";
			
			selfCreditsObj.text = data.selfCredits.ToString();
			teamCreditsObj.text = data.teamCredits.ToString();
			// A positive other-team value is shown with a leading minus, so a win's 3 reads "-3".
			// Zero is shown as it is.
			if(data.otherTeamCredits > 0)
			{
			otherTeamCreditsObj.text = "-" +data.otherTeamCredits.ToString();
			}
			else 
			{
			otherTeamCreditsObj.text =data.otherTeamCredits.ToString();
			}
			teamCreditsNameObj.text = Utility.changeEnterString(PvpResultManager.Instance.CreditsResultData.leftTeamName);
			otherTeamCreditsNameObj.text = Utility.changeEnterString(PvpResultManager.Instance.CreditsResultData.rightTeamName);
		}
	}
}
