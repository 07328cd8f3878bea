/*
 * While the attached tk2dUIItem is held down, backObj is shown as a highlight, and it is hidden
 * again on release; Start needs a tk2dUIItem on the same object.
 */
using UnityEngine;

public class HoverShow : MonoBehaviour
{
	public GameObject backObj;
	void Start(){
		backObj.SetActive(false);
		gameObject.GetComponent<tk2dUIItem>().OnDown += OnDownItem;
		gameObject.GetComponent<tk2dUIItem>().OnUp += OnUpItem;
	}
	
	void OnDownItem(){
		//此处采用高亮显示
		backObj.SetActive(true);
	}
	
	void OnUpItem(){
		backObj.SetActive(false);
	}
}
