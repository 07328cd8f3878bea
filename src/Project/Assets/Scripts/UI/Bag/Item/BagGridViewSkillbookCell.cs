
/// <summary>
/// Grid cell that shows only an icon and name; a null item hides it, editing mode shows the
/// selection toggle, and SetSelected sets that toggle's state.
/// </summary>
public class BagGridViewSkillbookCell : BagGridViewCell
{
    public tk2dSprite sprHead;
    public tk2dUILabel lblName;
    public tk2dUIToggleControl tglSelected;

    public override void SetUIData(BagItem item)
    {
        if (item != null)
        {
            this.gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(sprHead, item.id, true);
            lblName.text = item.Name;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public override void SetEditing(bool editing)
    {
        tglSelected.gameObject.SetActive(editing);
    }

    public override void SetSelected(bool selected)
    {
        tglSelected.IsOn = selected;
    }
}
