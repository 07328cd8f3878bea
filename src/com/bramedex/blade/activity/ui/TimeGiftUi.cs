/*
 * Switches the game to the mall state when the enter button is clicked.
 */
using UnityEngine;

public class TimeGiftUi : MonoBehaviour {
	
	public ItemContainer itemContainer;
	public tk2dUIItem enterBtn;
	
	// Use this for initialization
	void Start () {
		enterBtn.OnClick += enterBtnClick;
	}
	
	private void enterBtnClick()
	{
	   State.msInst.SetGameState( enumGameState.GS_MALL );
	}
}
