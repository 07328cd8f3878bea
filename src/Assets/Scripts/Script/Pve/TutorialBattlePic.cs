/*
 * Tutorial picture panel. Show chooses the scale and mask for framed or unframed display. It then
 * either loads an image path or, for a path containing UI_bg, shows a plain background object
 * instead. It also stores a callback. Clicking the background button hides the panel and invokes
 * that callback once.
 */
using UnityEngine;
using System;

public class TutorialBattlePic:MonoBehaviour{
	public PicLoadUi picLoadUi;
	public tk2dUIItem bgBtn;
	public GameObject[] continueObjs;
	public GameObject frameObj;
	public GameObject maskObj;
	public GameObject tutorialBgObj;
	public GameObject bgObj;	// 800*600这个大背景而已，嗯就是这样，为了不用黑边
	public delegate void BtnClick();
	public BtnClick retnBtnRes;

	void Start(){
		bgBtn.OnClick+=bgBtnClick;
	}

	
	private void bgBtnClick(){
		gameObject.SetActive(false);
		if (retnBtnRes != null){
			retnBtnRes();
			// Cleared, so a later click without a new Show call does not run the callback again.
			retnBtnRes = null;
		}
	}

	
	public void Show(string pic,BtnClick btnClick,int continueIndex=0,bool isHasFrame=true, bool isScale=false){
		if (isHasFrame){
			picLoadUi.xScale = 1.477f;
			picLoadUi.yScale = 0.83f;
			maskObj.SetActive(false);
		}else{
			maskObj.SetActive(true);
			picLoadUi.xScale = 2.221f;
			picLoadUi.yScale = 1.251f;
		}
		
		if (pic.Contains("UI_bg"))
		{
			// 设置成背景色，这个后面不是图片了
			picLoadUi.gameObject.SetActive(false);
			bgObj.SetActive(true);
		}
		else
		{
			if (!picLoadUi.gameObject.activeSelf)
				picLoadUi.gameObject.SetActive(true);
			picLoadUi.loadPath = pic;
			bgObj.SetActive(false);
		}


		retnBtnRes = btnClick;
		for (int i=0;i<continueObjs.Length;i++){
			// Only the object at continueIndex is shown, and none at all when isScale is true; an
			// index outside the array hides every one of them.
			continueObjs[i].SetActive(i==continueIndex && !isScale);
		}
		frameObj.SetActive(isHasFrame);
		if (isScale)
		{
			tutorialBgObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			tutorialBgObj.transform.localPosition = new Vector3(0, 80, 0);
		}
		else
		{
			tutorialBgObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			tutorialBgObj.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
}
