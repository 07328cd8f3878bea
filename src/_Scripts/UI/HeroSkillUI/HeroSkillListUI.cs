/*
 * Fills the skill grid for a card: HeroSkillManager rebuilds its list, the scroll resets, and
 * NewLineIndex becomes the personal count, the index where evolution rows begin.
 */
using UnityEngine;

public class HeroSkillListUI : MonoBehaviour {

    public GridViewItemContainer gridViewItemContainer;

    public void SetBagCardItem(BagCardItem _bagCardItem) {
        HeroSkillManager.msInst.SetBagCardItem(_bagCardItem);
        gridViewItemContainer.ResetContentContainerOffset();
        gridViewItemContainer.NewLineIndex = HeroSkillManager.msInst.GetPersonalCount();
        gridViewItemContainer.SetData(HeroSkillManager.msInst.GetHeroSkillInfoList().ToArray());
    }
}
