
/// <summary>
/// Grid cell that draws one card. SetUIData casts the item to BagCardItem, picks the background,
/// name plate and label colours from its evaluation type and the weapon sprite from its profession,
/// and fills the level, capacity and name. A null item hides the cell.
/// </summary>
public class BagGridViewCardCell : BagGridViewCell
{	
	public tk2dBaseSprite sprBackBg;		//背景
	public tk2dSprite sprNameBg;			//名称背景
	public tk2dSprite sprWeapon;			//武器
	public tk2dSprite sprUsing;				//使用中
	public tk2dSprite sprHead;				//头像
	public tk2dUILabel lblStage;			//阶数
	public tk2dUILabel lblLevel;			//等级
	public tk2dUILabel lblName;				//名字
	public tk2dUILabel lblCapacity;			//战力
	public tk2dUIToggleControl tglSelected;	//选中控制
	
    public override void SetUIData(BagItem item) 
	{
        if (item != null)
        {
            this.gameObject.SetActive(true);
            // This direct cast throws if an item that is not a card reaches this cell.
            BagCardItem cardItem = (BagCardItem)item;

			//背景
			sprBackBg.SetSprite(UIUtility.GetBackBgSpriteName(cardItem.EvaluationType));
			//名称背景
			sprNameBg.SetSprite(UIUtility.GetNameBgSpriteName(cardItem.EvaluationType));
            //武器
            string weaponName = UIUtility.GetWeaponSpriteName(cardItem.ProfType);
            sprWeapon.SetSprite(weaponName);
            //卡牌头像
            UIUtility.SetHeadSpriteName(sprHead, cardItem.id, true);
			//等级文字
            lblLevel.gradientBottom = UIUtility.GetEvaluationColor(cardItem.EvaluationType);
			//战力文字
            lblCapacity.gradientBottom = UIUtility.GetEvaluationColor(cardItem.EvaluationType);
			//名字文字
            lblName.gradientBottom = UIUtility.GetEvaluationColor(cardItem.EvaluationType);
			//阶数文字
            lblStage.gradientBottom = UIUtility.GetEvaluationColor(cardItem.EvaluationType);
			
			lblLevel.text = item.level.ToString();
            // The capacity line joins the text from getDescFromDef(200172), a colon and the actor
            // value that BagManager computes for this card.
            lblCapacity.text = Utility.getDescFromDef(200172) + ":" + BagManager.msInst.QueryActorInfo(cardItem).ToString();
            lblName.text = item.Name;
			
            // Example: evo 3 shows "+3", while evo 0 hides the stage label.
            if (cardItem.evo > 0)
            {
                this.lblStage.gameObject.SetActive(true);
                lblStage.text = "+" + cardItem.evo.ToString();
            }
			else
			{
				this.lblStage.gameObject.SetActive(false);
			}
			
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
	
    /// <summary>
    /// Editing mode shows or hides the selection toggle, and SetSelected only switches whether it
    /// is on.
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
