/*
 * Shows up to four pass-condition descriptions for a PVE condition id. It either shows them at
 * once with the confirm button visible, or, when started through ShowConditionEff, slides the rows
 * in one after another on timers before the button appears. The isBegin flag carries the animated
 * mode from ShowConditionEff into SetCond, where it is reset. Once the animated sequence is done,
 * a delayed call advances the tutorial UI by one step.
 */
using UnityEngine;

public class PassConditionUI : MonoBehaviour {

    public tk2dUILabel descLabel_1;
    public tk2dUILabel descLabel_2;
	public tk2dUILabel descLabel_3;
	public tk2dUILabel descLabel_4;
	
	public GameObject[] objs;
    public tk2dUIItem confirmBtn;
	
	public GameObject[] indexObjs;
	public GameObject[] scrollObjs;
	
	private bool isBegin;
	private float fTime = 2.5f;
	private int conditionCount;
	
	private int mcond;

    void OnDisable()
    {
        this.ClearTutorialData();
    }
	
	public void ShowConditionEff () {
		if(!isBegin) {			
			isBegin = true;
			SetCond(mcond);
			// The tutorial advances after two intervals (5 seconds with fTime at 2.5), however
			// many conditions are shown.
			Invoke("ShowConditionEffEnd", fTime*2);
		}
	}
	
	void ShowConditionEffEnd () {
        this.ShowConditionFinish();
	}
	
	public void SetCond (int _cond) {
		mcond = _cond;
        if (!ConfigMgr.Instance.ChapterPvecond.configs.ContainsKey(_cond)) return;

		foreach (GameObject obj in objs) {
			obj.SetActive(false);
		}
		
		int guideId = 0;
        // guideId becomes the first chapter-1 instance found in the config's value order.
        foreach (ChapterInstanceConfig config in ConfigMgr.Instance.ChapterInstance.configs.Values) {
            if (config.chapter == 1) {
                guideId = config.id;
                break;
            }
        }
		
		InstanceItem instanceData = ChapterManager.msInst.QueryInstanceHistory(guideId);
		// Outside the animated mode, if that instance has no record or was not won, the method
		// returns with every row hidden. In the animated mode the conditions are shown either way.
		if(null == instanceData || !instanceData.iswin) 
		{
			if(false == isBegin) 
			{
				return;
			}
		}
		
		ChapterPvecondConfig cond = ConfigMgr.Instance.ChapterPvecond.configs[_cond];
		conditionCount = 0;
        if (string.IsNullOrEmpty(cond.desc1)) {
			objs[0].SetActive(false);
        }
        else {
			objs[0].SetActive(true);
			descLabel_1.text = cond.desc1;
			conditionCount++;
		}
		
        if (string.IsNullOrEmpty(cond.desc2)) {
            objs[1].SetActive(false);
        }
        else {
			objs[1].SetActive(true);
			descLabel_2.text = cond.desc2;
			conditionCount++;
		}
		
        if (string.IsNullOrEmpty(cond.desc3)) {
            objs[2].SetActive(false);
        }
        else {
			objs[2].SetActive(true);
			descLabel_3.text = cond.desc3;
			conditionCount++;
		}
		
        if (string.IsNullOrEmpty(cond.desc4))
        {
            objs[3].SetActive(false);
        }
        else {
			objs[3].SetActive(true);
			descLabel_4.text = cond.desc4;
			conditionCount++;
		}
		
		// In the animated mode control passes to ShowScroll, which keeps the button hidden until
		// the rows have arrived.
		if(isBegin) {
			isBegin = false;
			ShowScroll();
		}
		else {
			confirmBtn.gameObject.SetActive(true);
		}
	}
	
	void Show1 () {
		ShowData(0);
	}	
	void Show2 () {
		ShowData(1);
	}
	void Show3 () {
		ShowData(2);
	}
	void Show4 () {
		ShowData(3);
	}
	
	void ShowData (int index) {
		indexObjs[index].SetActive(true);
		// Each row slides 560 units left over fTime - 1 seconds, which is 1.5 seconds by default.
		Vector3 tempPos = scrollObjs[index].transform.position - new Vector3(560, 0, 0);

        iTween.MoveTo ( scrollObjs [index], iTween.Hash (
			"position", tempPos,
			"easeType", iTween.EaseType.linear,
			"time", fTime - 1 
		));
	}
	
	void ShowScroll () {
		// Every row is shifted 560 units right and its index marker hidden, so the rows start off
		// to the side.
		for(int i = 0; i < scrollObjs.Length; ++i) {
			scrollObjs[i].transform.localPosition = scrollObjs[i].transform.localPosition + new Vector3(560, 0, 0);
			indexObjs[i].SetActive(false);
		}
		confirmBtn.gameObject.SetActive(false);

		Show1();
		// All four rows are scheduled at fTime intervals whatever the filled count. The button
		// appears at fTime times the number of filled conditions minus 0.1 s; for example, three
		// conditions give 7.4 s.
		Invoke("Show2", fTime);
		Invoke("Show3", fTime*2);
		Invoke("Show4", fTime*3);
		Invoke("ShowBtn", fTime * conditionCount - 0.1f);
	}
	
	void ShowBtn () {
		confirmBtn.gameObject.SetActive(true);
	}
}

public static class PassConditionUITutorialEx
{
    public static void ClearTutorialData(this PassConditionUI ui)
    {
    }

    public static void ShowConditionFinish(this PassConditionUI ui)
    {
        var tutorialui = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
        tutorialui.ShowNext();
    }
}
