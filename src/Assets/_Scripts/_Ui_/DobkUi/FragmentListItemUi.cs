/*
 * Shows one entry in a fragment list. SetData draws its icon, passing the open flag to the sprite
 * helper, and its selection marker. Clicking an open entry stores its index in the shared
 * selectIndex and asks fragmentUi to show that item. It then makes every sibling under the same
 * parent redraw its marker.
 */
using UnityEngine;

public class FragmentListItemUi : BaseItem
{
	public tk2dUIItem backBtn;
	public FragmentUi fragmentUi;
	
	public tk2dBaseSprite iconObj;
	public GameObject selObj;
	public GameObject lockObj;
	public tk2dUILabel levelObj;
    /// <summary>
    /// This is static, so one click moves the highlight across the whole list; it starts at 0, so
    /// entry 0 is marked before any click.
    /// </summary>
    public static int selectIndex = 0;
    private FragmentItem mItem;

	// Use this for initialization
	void Awake () {
        backBtn.OnClick += new System.Action(backBtnClick);
	}

    void backBtnClick()
    {
        if (mItem.isOpen)
        {
            selectIndex = mIndex;
            fragmentUi.ShowSelectItem(mItem, mIndex);
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                Transform btn = transform.parent.GetChild(i);
                btn.GetComponent<FragmentListItemUi>().UpdateSel();
            }
        }
    }

	
	public void UpdateSel()
	{
        selObj.SetActive(mIndex == selectIndex);
	}
	
	public override void SetData(object data, int index)
	{
        mIndex = index;
		mItem = data as FragmentItem;
		if(mItem!=null)
		{
            UIUtility.SetHeadSpriteName(iconObj, (uint)mItem.itemId, mItem.isOpen);
            selObj.SetActive(index== selectIndex);
		}
	}
}
