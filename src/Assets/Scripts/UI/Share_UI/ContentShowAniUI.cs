/*
 * When OnAnimHideComplete is called, it deactivates willHideObj, or this object's parent if
 * willHideObj is unset.
 */
using UnityEngine;

public class ContentShowAniUI : MonoBehaviour {

	public GameObject willHideObj;

    void OnAnimHideComplete(){
		if(willHideObj != null){
			willHideObj.SetActive(false);
		}else{
			gameObject.transform.parent.gameObject.SetActive(false);
		}
	}
    
    void OnAnimShowComplete(){
        
	} 
}
