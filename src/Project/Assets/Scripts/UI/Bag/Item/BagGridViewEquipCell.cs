
/// <summary>
/// Grid cell for equipment: fills icon, level, quality, name and state text from the item, and
/// hides itself for null.
/// </summary>
public class BagGridViewEquipCell : BagGridViewCell
{
    public tk2dSprite sprHead;
    public tk2dUILabel lblQuality;
    public tk2dUILabel lblLevel;
    public tk2dSprite sprLevel;
    public tk2dUILabel lblName;
    public tk2dUIToggleControl tglSelected;
    public tk2dSprite sprLocked;
    public tk2dUILabel lblState;

    public override void SetUIData(BagItem item)
    {
        if (item != null)
        {
            this.gameObject.SetActive(true);
            //卡牌头像
            UIUtility.SetHeadSpriteName(sprHead, item.id, true);
            lblLevel.text = item.level.ToString();
            // The direct cast throws for an item that is not equipment; the quality appears after
            // the text from getDescFromDef(200063) and a colon.
            lblQuality.text = Utility.getDescFromDef(200063) + ":" + ((BagEquipItem)item).Quality;
            lblName.text = item.Name;

            lblState.text = UIUtility.GetEquipStateDesc(item as BagEquipItem);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Editing mode shows the selection toggle, and SetSelected sets whether it is on.
    /// </summary>
    public override void SetEditing(bool editing)
    {
        tglSelected.gameObject.SetActive(editing);
    }

    public override void SetSelected(bool selected)
    {
        tglSelected.IsOn = selected;
    }
}
