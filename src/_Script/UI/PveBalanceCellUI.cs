/*
 * Shows one hero's state after a battle: a health bar for the share of initial hp not lost, a mana
 * bar for mp over initial mp, a dead marker, and the hero's head icon looked up by id in the bag
 * card library.
 */
using UnityEngine;

public class PveBalanceCellUI : BaseItem
{
    public GameObject deadObj;
    public tk2dSprite heroIcon;
    public tk2dUIProgressBar hpProgressBar;
    public tk2dUIProgressBar mpProgressBar;

    public override void SetData(object data)
    {
        PveCardData pveCardData = (PveCardData)data;

        // e.g. hurt 30 of inithp 120 gives 0.75.
        hpProgressBar.Value = 1 - (float)pveCardData.hurt / (float)pveCardData.inithp;
        mpProgressBar.Value = (float)pveCardData.mp / (float)pveCardData.initmp;

        // The dead marker also shows when hurt equals initial hp, even if the dead flag is not 1.
        deadObj.SetActive(pveCardData.dead == 1 || pveCardData.hurt == pveCardData.inithp);

        BagCardItem item = (BagCardItem)(BagManager.msInst.CardLibrary.GetItemById((uint)pveCardData.id));
        UIUtility.SetHeadSpriteName(heroIcon, item.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item.evo));

    }
}
