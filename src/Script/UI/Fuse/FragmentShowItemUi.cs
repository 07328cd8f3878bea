/*
 * A fragment list cell. SetData shows the name, the icon, and either a plain count for cards
 * already owned or a held/needed count coloured by whether enough fragments are held; null data
 * hides the cell. Pressing the icon opens item tips. The fuse button checks that the matching bag
 * has a free slot before sending a fuse request.
 */
using UnityEngine;

public class FragmentShowItemUi : BaseItem
{
	public tk2dUILabel nameObj;
	public tk2dBaseSprite iconObj;
	public tk2dUILabel needObj;
	public tk2dUIItem backBtn;
	public tk2dUIItem fuseBtn;

	public GameObject title1Obj;
	public GameObject title2Obj;

	FragmentShowItem mItem;

	void Start()
	{
		backBtn.OnDown += backBtnClick;
		fuseBtn.OnClick += fuseBtnClick;
	}
	private void backBtnClick()
	{
		Vector3 size = Vector3.zero;
		// The tip size is the icon's 56-unit base times its local scale, e.g. a scale of 1.5 gives
		// 84 by 84.
		size += new Vector3(iconObj.transform.localScale.x * 56, iconObj.transform.localScale.y * 56);

		UiTransmit.msInst.ShowItemTips(iconObj.transform.position, size, ETipsShowAlign.Auto, mItem, true, true, string.Empty, string.Empty, string.Empty, false);
	}
	void fuseBtnClick()
	{
		bool bCanFuse = true;
		// Fuse types other than 1 and 2 skip the free-space check.
		if (mItem.fuseType == 1)	//卡牌碎片检测背包空位	
		{
			if (BagManager.msInst.GetFreeSpaceCard() < 1)
			{
				bCanFuse = false;
			}
		}
		else if (mItem.fuseType == 2)
		{
			if (BagManager.msInst.GetFreeSpaceEquip() < 1)	//装备碎片
				bCanFuse = false;
		}

		if (!bCanFuse)
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100082); // 请清理相关背包
			return;
		}
		FragmentManager.msInst.RequestFragment_Fuse(mItem.id);//发送请求物品碎片合成消息
	}


	public override void SetData(object data)
	{
		mItem = data as FragmentShowItem;
		if (mItem != null)
		{
			gameObject.SetActive(true);
			nameObj.text = mItem.name;
			UIUtility.SetHeadSpriteName(iconObj, mItem.id);

			if (mItem.isHasCard)
			{
				title1Obj.SetActive(false);
				title2Obj.SetActive(true);
				//卡牌：图鉴中已有
				needObj.text = Utility.setTextColor(mItem.num.ToString(), TextType.Condition);
				fuseBtn.gameObject.SetActive(false);
			}
			else
			{
				title1Obj.SetActive(true);
				title2Obj.SetActive(false);
				// NoCondition colouring applies when fewer fragments are held than needed, e.g.
				// 3/5; 5/5 or 6/5 uses Condition.
				if (mItem.needCount > mItem.num)
				{
					needObj.text = Utility.setTextColor(mItem.num + "/" + mItem.needCount, TextType.NoCondition);
				}
				else
				{
					needObj.text = Utility.setTextColor(mItem.num + "/" + mItem.needCount, TextType.Condition);
				}
				fuseBtn.gameObject.SetActive(true);
				Utility.SetUIItemState(fuseBtn, !mItem.canFuse);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}


	}
}
