/*
 * Top bar of the bag screen. It shows either the type toggle group or the card toggle, hides the
 * back button and the type group during sell editing, and shows or hides the filter and sell
 * buttons together.
 */
using UnityEngine;

public class BagTopUi : MonoBehaviour
{
    public tk2dUIToggleButton tglCard;
    public tk2dUIToggleButtonGroup tglGrpType;
    public tk2dUIItem btnFilter;
    public tk2dUIIconButton btnSell;
    public tk2dUIItem btnBack;
    public tk2dUIItem btnAll;//一键使用
    public tk2dUILabel lblThreshold;
    
    bool mShowTglGrp = false;

    public bool ShowTglGrp
    {
        get
        {
            return mShowTglGrp;
        }
        set
        {
            mShowTglGrp = value;
            // The setter keeps exactly one of tglGrpType and tglCard active.
            tglGrpType.gameObject.SetActive(mShowTglGrp);
            tglCard.gameObject.SetActive(!mShowTglGrp);
        }
    }

    public void SetEdting4Sell(bool edting)
    {
        // The group is shown again only when ShowTglGrp is true, so leaving sell editing in card
        // mode does not reveal it.
        if (mShowTglGrp)
        {
            tglGrpType.gameObject.SetActive(!edting);
        }
        btnBack.gameObject.SetActive(!edting);
    }

    public void ShowFilterAndSell(bool showed)
    {
        btnFilter.gameObject.SetActive(showed);
        btnSell.gameObject.SetActive(showed);
    }

}
