/*
 * Panel that hides its own game object when the confirm button, wired up in Start, is clicked.
 */
using UnityEngine;

public class TutorialBattleCondition: MonoBehaviour {
	//条件
	public GameObject[] conditionObjs;
	public tk2dUIItem confirmBtn;

	void Start(){
		confirmBtn.OnClick+=confirmBtnClick;
	}


	private void confirmBtnClick(){
		gameObject.SetActive(false);	
	}
}
