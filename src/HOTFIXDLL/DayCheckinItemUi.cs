/*
 * Displays one day of the check-in calendar: SetData stores a DayCheckinItem and shows its first
 * reward with received, claimable or locked markers and an optional VIP multiplier badge. Clicking
 * a claimable, unreceived day requests the claim once bag space checks pass; pressing any other
 * day shows the reward's tooltip.
 */
using UnityEngine;

public class DayCheckinItemUi : BaseItem
{
	public BaseItemUi baseItemUi;

	public GameObject checkedObj;
	public tk2dUIItem backBtn;
	private DayCheckinItem mItem;
	public GameObject noConditonObj;
	public GameObject norecvObj;
    
    public GameObject vipPanel;
    public tk2dTextMesh vipLevelObj;
	public tk2dUILabel vipRewardObj;
	
	void Start()
	{
		backBtn.OnClick += backBtnClick;
		backBtn.OnDown += backBtnDown;
	}
	
	void backBtnClick()
	{
		if(mItem.canRecv && !mItem.isRecv)
		{
			// A non-empty OverSpaceName blocks the claim and is inserted into message 100070; a
			// rune reward also needs at least one free rune slot.
			string s = BagManager.msInst.OverSpaceName();
			if (s != string.Empty)
			{
				UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100070 ,null, new object[]{s});
				return;
			}
			if (mItem.itemList[0].DetailType == EItemPrimaryType.Rune && BagManager.msInst.GetFreeSpaceRune() <= 0)
			{
				UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, Utility.getMsgContentFromId(100155));
				return;
			}
			ActivityManager.msInst.RequestActivity_DayCheckinRecv(mItem.id);
		}
	}
	
	void backBtnDown()
	{
		if(mItem.canRecv && !mItem.isRecv)
			return;
		
		Vector3 extentVec = Vector3.zero;
		// Tooltip extent is 56 units scaled by the icon's scale, e.g. scale 0.5 gives 28 by 28.
		extentVec = new Vector3(56f*baseItemUi.iconObj.transform.localScale.x, 56f*baseItemUi.iconObj.transform.localScale.y);

		if(mItem != null)
		{
			UiTransmit.msInst.ShowItemTips( baseItemUi.iconObj.transform.position, extentVec, ETipsShowAlign.Auto, mItem.itemList[0]);
		}
	}
	
	public override void SetData( object data )
	{
		mItem = data as DayCheckinItem;

		if(mItem != null )
		{
			baseItemUi.SetData(mItem.itemList[0]);
			checkedObj.SetActive(mItem.isRecv);
			norecvObj.SetActive(!mItem.isRecv && mItem.canRecv);
			noConditonObj.SetActive(!mItem.canRecv);
            
            // The badge appears only for ratios above 1; its text id is 200160 minus the ratio, so
            // ratio 2 reads id 200158.
            if(mItem.vipRewardRatio > 1)
            {
				vipPanel.SetActive(true);
				vipLevelObj.text = "v" + mItem.VipLevel;
                vipRewardObj.text = Utility.getDescFromDef(200160-mItem.vipRewardRatio);                
			}

			else
            {
			    vipPanel.SetActive(false);            
            }

		}
	}
}
