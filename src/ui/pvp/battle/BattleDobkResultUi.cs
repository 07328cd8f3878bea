/*
 * Only starts the exp scroll; title and description are left untouched.
 */
using UnityEngine;

public class BattleDobkResultUi : MonoBehaviour {
	public LevelScrollUi levelScrollUi;
	public tk2dUILabel titleObj;
	public tk2dUILabel descObj;
	public void SetData(BattleResultData data) {
		levelScrollUi.Init(data.battleResposeData.exp);	
	}
}
