/*
 * One result card in the lottery reveal. SetUIData shows a BagItem's icon, name, count and stars
 * and remembers its position, FinishAni reports that position back to capsuleUi, and
 * ChangeToFragment replaces a hero card with its fragment item. Tapping shows item tips for
 * whichever item the card currently holds.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CapsuleItemUi : MonoBehaviour
{
    public tk2dSprite sprHead;
    public tk2dUILabel lblName;
    public tk2dUILabel lblNum;
    public SpawnStar starObj;
    public tk2dUIItem backObj;
    public CapsuleUi capsuleUi;
    private BagItem mItem;
    private int mIndex = 0;

    void Start()
    {
        backObj.OnDown += (backObjClick);
    }
    private void backObjClick()
    {
        Vector3 size = Vector3.zero;
        // The tip anchor is a 56-unit square scaled by the icon transform; a scale of 1.5 gives 84
        // by 84.
        size = new Vector3(56 * sprHead.transform.localScale.x,56 * sprHead.transform.localScale.y);
        if (mItem != null)
        {
            UiTransmit.msInst.ShowItemTips(sprHead.transform.position, size, ETipsShowAlign.Auto, mItem,true,true);
        }
    }

    void FinishAni()
    {
        capsuleUi.FinishAni(mIndex);
    }

    /// <summary>
    /// 设置UI显示数据
    /// </summary>
    /// <param name="item"></param>
    public void SetUIData(BagItem item,int index)
    {
        mItem = item;
        mIndex = index;
        UIUtility.SetHeadSpriteName(sprHead, item.id,true);
        lblName.text = item.Name;
        // A count of 1 or less shows a single space, leaving the label visually blank.
        lblNum.text = item.num > 1 ? item.num.ToString() : " ";

        if (item.PrimaryType == EItemPrimaryType.Card)
        {
            starObj.SetStar((int)ConfigMgr.Instance.HeroHero.configs[(int)item.id].star);
        }
        else
        {
            starObj.SetStar(0);
        }
        
    }

    public void ChangeToFragment()
    {

        // The fragment id comes from the hero config's fra_id and its count from the star config
        // of the hero's star; mItem is replaced so later taps show the fragment.
        HeroHeroConfig heroHeroConfig = ConfigMgr.Instance.HeroHero.configs[(int)mItem.id];
        BagItem fra_item = new BagItem((uint)heroHeroConfig.fra_id, 0, 1, ConfigMgr.Instance.HeroStar.configs[(int)heroHeroConfig.star].fra_trans);
        mItem = fra_item;
        UIUtility.SetHeadSpriteName(sprHead, fra_item.id, true);
        lblName.text = fra_item.Name;
        lblNum.text = fra_item.num > 1 ? fra_item.num.ToString() : " ";

        if (fra_item.PrimaryType == EItemPrimaryType.Card)
        {
            starObj.SetStar((int)ConfigMgr.Instance.HeroHero.configs[(int)fra_item.id].star);
        }
        else
        {
            starObj.SetStar(0);
        }
    }
}
