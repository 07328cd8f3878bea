/*
 * Shows one fragment slot and its count. Pressing down on an owned slot (num not 0) shows item
 * tips and plays a sound. Clicking an empty slot (num 0) passes three gates in turn: the time of
 * day, the activity attack flag and a confirmation for locked fragments. Only then does it ask
 * DobkManager to open the grab view for that id. SetData must run before either handler, since
 * both read mItem.
 */
using System;
using UnityEngine;

public class FragmentOneItemUi : BaseItem
{
    public tk2dUIItem backBtn;
    public tk2dSprite iconObj;
    public tk2dUILabel numObj;
    public GameObject ownSignObj;
    public GameObject maskObj;
    public GameObject effObj;

    private FragmentOneItem mItem;
    public DobkUi dobkUi;
    void Awake()
    {
        backBtn.OnClick += new System.Action(backBtnClick);
        backBtn.OnDownUIItem += OnDownUIItemClick;
        effObj.SetActive(false);
    }

    /// <summary>
    /// Compares seconds since midnight with 36000 (10:00:00): 09:59:59 gives 35999 and 10:00:00
    /// gives 36000, so both return false, while 10:00:01 returns true.
    /// </summary>
    private bool canTimeDobk()
    {
        System.DateTime dt = RoleManager.msInst.NowRealDateTime;
        int nSecond = dt.Hour * 60 * 60 + dt.Minute * 60 + dt.Second;
        if(nSecond <= 10*60*60)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void OnDownUIItemClick(tk2dUIItem uiItem)
    {
        if(mItem.num == 0)
        {
            return;
        }
        Vector3 outsize = Vector3.zero;

        // The tip size is 56 units times the icon's local scale, so a scale of 1.5 gives 84 by 84,
        // with z left at 0.
        outsize = new Vector3(56f * iconObj.transform.localScale.x, 56f * iconObj.transform.localScale.y);
        if(mItem!=null)
		    UiTransmit.msInst.ShowItemTips(iconObj.transform.position,outsize,ETipsShowAlign.Auto,BagManager.msInst.GetItemById((uint)mItem.id));
		
        Audio.msInst.PlayAudioEffect("sound_ckwp");
    }

    void backBtnClick()
    {
        if(dobkUi != null)
        {
            // The tutorial hook runs before the count check, so clicks on owned slots still reach
            // it.
            DobkUiTutorialEx.OnDobkSelClick(this.dobkUi);
        }   
        if(mItem.num!=0)
		{
            return; 
		}
		else
		{ 
			Audio.msInst.PlayAudioEffect("sound_tongyong_1");
            
            if (!canTimeDobk())
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100089);
                return;
            }
            if ((this.mItem.isActivityItem) && !DobkManager.msInst.Fragment_ActivityItemLibray.canAttack)
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100092);
                return;
            }     
            if(mItem.fragmentItem.isLock)
            {
                // A locked fragment opens the grab view only if the dialog returns OK; any other
                // answer does nothing.
                UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK,100097, delegate(AlertReturnType retn) 
				{
					if (retn == AlertReturnType.OK)
                    {
                        DobkManager.msInst.ShowDobk_Grab(mItem.id);
                    }                        
				});
            } 
            else
            {
                DobkManager.msInst.ShowDobk_Grab(mItem.id);
            }
			
		}
    }

    public override void SetData(object data)
    {
        mItem = data as FragmentOneItem;
        if (mItem != null)
        {
            // The tween is on only for empty slots, the only ones whose click leads anywhere.
            this.gameObject.GetComponent<tk2dUITweenItem>().enabled = mItem.num == 0;
            if (mItem.num != 0)
            {
                numObj.gameObject.SetActive(true);
                UIUtility.SetHeadSpriteName(iconObj, mItem.id);
                numObj.text = "x" + mItem.num.ToString();
                ownSignObj.SetActive(false);
                maskObj.SetActive(false);
            }
            else
            {
                UIUtility.SetHeadSpriteName(iconObj, mItem.id);
                numObj.gameObject.SetActive(false);
                maskObj.SetActive(true);
                ownSignObj.SetActive(false);
            }

        }
    }
}
