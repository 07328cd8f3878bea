/*
 * Fills the battle result panel for arena and Dobk fights. It first starts the exp scroll, then
 * sets the description and title from PvpResultManager, ArenaManager or DobkManager depending on
 * the result type. Other result types get only the exp scroll.
 */
using UnityEngine;

public class BattleArenaResultUi : MonoBehaviour {
	public LevelScrollUi levelScrollUi;
	public tk2dUILabel titleObj;
	public tk2dUILabel descObj;
	public GameObject rankMaxObj;
	public void SetData(BattleResultData data) {
        levelScrollUi.Init(data.battleResposeData.exp);		
		
		if (data.resultType == EBattleResultType.Arena) {
			// The rank-max marker is switched on when ArenaManager's rankmax is greater than the
			// new rank. Nothing here switches it off.
			if (ArenaManager.msInst.rankmax > PvpResultManager.Instance.nowRank) {
				rankMaxObj.SetActive(true) ;
			}
			
			if (data.battleResposeData.iswin == 1) {
				// userList must hold at least two entries. When entry 0's rank number is higher
				// than entry 1's, the text shows entry 1's rank in green (0, 192/255, 0).
				// Otherwise it shows a fixed message.
				if (PvpResultManager.Instance.userList[0].rank > PvpResultManager.Instance.userList[1].rank) {
					descObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText]) 
						+ Utility.GetFormatString(300004, ColorEx.ToTk2dStringStyling(new Color(0.0f, 192.0f/255, 0.0f)) + PvpResultManager.Instance.userList[1].rank
						+ ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText]) ) ;
				}
				else {
					descObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText]) 
						+ Utility.getDescFromDef(200068) ;
				}
			}
			else {
				descObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.PageRed]) 
					+ Utility.getDescFromDef(200049) ;
			}
			
			titleObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText]) 
				+ Utility.GetFormatString(300047, "[-]" + PvpResultManager.Instance.userList[1].name 
				+ ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText])) + "[-]";
		}
		else if (data.resultType == EBattleResultType.Dobk) {
			PvpResultNP.Dobk.ResponseData dobkdata = data.battleResposeData as PvpResultNP.Dobk.ResponseData;
			if (dobkdata.success == 1) {
				// The chained assignment also stores the success text in mResult[0].
				descObj.text = PvpResultManager.Instance.mResult[0] = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText])
					+ Utility.GetFormatString(300006, DobkManager.msInst.GrabName);
			}
			else {
				descObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.PageRed]) 
					+ Utility.GetFormatString(300007, DobkManager.msInst.GrabName);
			}
			titleObj.text = ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText]) 
				+ Utility.GetFormatString(300047, "[-]" + data.preyname 
				+ ColorEx.ToTk2dStringStyling(Utility.textColor[(int)SpecialTextColorTable.SystemText])) + "[-]";
		}
	}
}
