
/// <summary>
/// Grid cell for props that shows an icon, a count line, the name and one of two title sprites
/// chosen by CanUse; a null item hides the cell.
/// </summary>
public class BagGridViewPropCell : BagGridViewCell
{
    public tk2dSprite sprHead;
    public tk2dUILabel lblNum;
    public tk2dUILabel lblName;
    public tk2dUIToggleControl tglSelected;
    public tk2dSprite sprUseTitle;

    public override void SetUIData(BagItem item)
    {
        if (item != null)
        {
            this.gameObject.SetActive(true);
            //卡牌头像
            UIUtility.SetHeadSpriteName(sprHead, item.id, true);
            // The count line joins the text from getDescFromDef(200056), a colon and num, so a
            // stack of 5 ends in ":5".
            lblNum.text = Utility.getDescFromDef(200056) + ":" + item.num;
            lblName.text = item.Name;
            sprUseTitle.SetSprite(item.CanUse() ? "word_sy" : "word_ck");
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Clearing the labels on disable keeps a reused cell from showing the previous item's text
    /// before SetUIData runs again.
    /// </summary>
    void OnDisable()
    {
        lblName.text = string.Empty;
        lblNum.text = string.Empty;
    }
    public override void SetEditing(bool editing)
    {
        tglSelected.gameObject.SetActive(editing);
    }

    public override void SetSelected(bool selected)
    {
        tglSelected.IsOn = selected;
    }

    /// <summary>
    /// Passes this cell to actionDelegate when one is set, and does nothing otherwise.
    /// </summary>
    private void OnUseClick()
    {
        if (actionDelegate != null)
        {
            actionDelegate(this);
        }
    }
}
