/*
 * Shows only the exp gained from the battle.
 */
using UnityEngine;

public class BattlePveResultUi : MonoBehaviour {
	public LevelScrollUi levelScrollUi;
	public void SetData(BattleResultData data) {
		levelScrollUi.Init(data.battleResposeData.exp);
	}
}
