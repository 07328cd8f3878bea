/*
 * Shows one revivable hero. SetData looks up the hero's card by id and draws its stars, level and
 * framed head. A click asks for confirmation, then requests buy-buff 999 with that hero's id.
 */
using UnityEngine;
using IsletNP.Log;

public class DeadHeroCellUI : BaseItem
{
    public tk2dUILabel heroLevelLabel;
    public tk2dSprite heroHeadLabel;
    public SpawnStar star; //星级控件

    private Heros heros;

    public override void SetData(object data)
    {
        heros = (Heros)data;
		
		// Star, level, head and evolution frame all come from this bag card, not from the Heros
		// entry.
		BagCardItem heroData = (BagCardItem)BagManager.msInst.CardLibrary.GetItemById((uint)heros.id);

        star.SetStar(heroData.star);
        heroLevelLabel.text = heroData.level.ToString();
        UIUtility.SetHeadSpriteName(heroHeadLabel, heroData.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(heroData.evo));
    }

    private void OnItemClick()
    {
        if (heros == null)
        {
            return;
        }

        UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL, Utility.getMsgContentFromId(100154), 
        (AlertReturnType retn) =>
        {
            if(retn == AlertReturnType.OK)
            {
                // Runs only on OK; cancel sends nothing.
                IsletManager.msInst.RequestIsletBuyBuff(999, heros.id);
            }
            return;
        });
    }
}
