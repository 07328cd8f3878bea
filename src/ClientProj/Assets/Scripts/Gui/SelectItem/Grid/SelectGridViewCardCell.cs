/*
 * Fills a card cell of the selection grid from a bag item, or hides the cell when the item is
 * null. The backgrounds and the bottom gradient of all four labels follow the card's evaluation
 * type, and the weapon sprite follows its profession. It also sets the head sprite, level, name
 * and capacity, and shows a "+stage" badge only when Evo is positive.
 */
using UnityEngine;

public class SelectGridViewCardCell : SelectGridViewCell 
{
    public tk2dBaseSprite sprBackBg;
    public tk2dSprite sprNameBg;
    public tk2dSprite sprWeapon;
    public tk2dSprite sprHead;

    public tk2dUILabel lblLevel;
    public tk2dUILabel lblName;
    public tk2dUILabel lblStage;
    public tk2dUILabel lblCapacity;

    public override void SetUIData(BagItem item)
    {
        if (item != null)
        {
            this.gameObject.SetActive(true);

            // Expects a BagCardItem; the card fields below are read through this cast.
            BagCardItem card = item as BagCardItem;

            sprBackBg.SetSprite(UIUtility.GetBackBgSpriteName(card.EvaluationType));
            sprNameBg.SetSprite(UIUtility.GetNameBgSpriteName(card.EvaluationType));

            string profSpriteName = UIUtility.GetWeaponSpriteName(card.ProfType);
            sprWeapon.SetSprite(profSpriteName);

            UIUtility.SetHeadSpriteName(sprHead, card.id, true);

            lblLevel.gradientBottom = UIUtility.GetEvaluationColor(card.EvaluationType); 
            lblCapacity.gradientBottom = UIUtility.GetEvaluationColor(card.EvaluationType);
            lblName.gradientBottom = UIUtility.GetEvaluationColor(card.EvaluationType); 
            lblStage.gradientBottom = UIUtility.GetEvaluationColor(card.EvaluationType);  

            // A described label, a colon, then the value BagManager computes for this card.
            lblCapacity.text = Utility.getDescFromDef(200172) + ":" + BagManager.msInst.QueryActorInfo(card).ToString();
            lblLevel.text = card.level.ToString();
            lblName.text = card.Name;
            // Evo 3 shows "+3"; 0 or less hides the label, so a reused cell never keeps the
            // previous card's badge.
            if (card.Evo > 0)
            {
                lblStage.gameObject.SetActive(true);
                lblStage.text = "+" + card.Evo.ToString();
            }
            else
            {
                lblStage.gameObject.SetActive(false);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
