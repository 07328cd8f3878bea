/*
 * A button dialog. Show sets the text and clones one template button under grid for each requested
 * name that matches a template object's name. A click hides the dialog and reports the button's
 * position to callBackFun. Templates 0 and 1 are remembered as confirm and cancel, and template 2
 * hides the close control.
 */
using UnityEngine;

public class AlertItemUi : MonoBehaviour {
		
	public tk2dUILabel contentObj;
	public GameObject[] templateBtns;
	public GameObject grid;
	public tk2dSlicedSprite[] backSprites;
	public GameObject closeBtn;
	
	public delegate void CallBackFun( int index );

	private tk2dUIItem cancelItem;
	private tk2dUIItem confirmItem;
	// Use this for initialization
	void Start () {
		foreach(GameObject obj in templateBtns)
		{
			obj.SetActive(false);
		}
	
	}
	
	/// <summary>
	/// Closing acts as pressing cancel, or confirm when there is no cancel button. It does nothing
	/// while the close control is hidden.
	/// </summary>
	private void closeBtnClick(){
		if(closeBtn.activeSelf)
		{
			if(cancelItem != null)
			{
				btnClick(cancelItem);
			}
			else if(confirmItem != null)
			{
				btnClick(confirmItem);
			}
		}
	}
	
	void OnDisable()
	{
		cancelItem = null;
		confirmItem = null;
	}
	
	
	public void Show( string content, string[] btnContents ){
		gameObject.SetActive(true);
		contentObj.text = content;
		
		cancelItem = null;
		confirmItem = null;
		
		bool isShowBack = true;
		if(btnContents != null && btnContents.Length > 0)
		{
			Utility.DeleteAndHideChild(grid);
			for(int i = 0; i < btnContents.Length; i ++)
			{
				for(int j = 0; j < templateBtns.Length; j ++)
				{
					// Clones are named by their position in btnContents, so btnClick maps item0
					// and item1 back to 0 and 1. Any other name reports 0.
					if(templateBtns[j].name == btnContents[i])
					{
						if(j == 2){
							isShowBack = false;
						}
						GameObject newObj = Instantiate(templateBtns[j]) as GameObject;
						newObj.SetActive(true);
						if(j == 1){
							cancelItem = newObj.GetComponent<tk2dUIItem>();
						}else if(j == 0){
							confirmItem = newObj.GetComponent<tk2dUIItem>();
						}
						newObj.transform.parent = grid.transform;
						newObj.name = "item" + i;
						newObj.GetComponent<tk2dUIItem>().OnClickUIItem += btnClick;
						break;
					}
				}
			}

			closeBtn.SetActive(isShowBack);


			grid.GetComponent<UIGridCenter>().Reposition();
		}
	}
	
	public CallBackFun callBackFun;
	private void btnClick( tk2dUIItem obj ){
		gameObject.SetActive(false);
		
		int index = 0;
		if(obj.gameObject.name == "item0"){
			index = 0;
		}else if(obj.gameObject.name == "item1"){
			index = 1;
		}
		if(callBackFun != null){
			callBackFun(index);
		}
	}
}
