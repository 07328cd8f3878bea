public static partial class CardDetailUiTutorialEx
{
	public static void UpdateTutorialData(this CardDetailUi ui)
	{
		// Shows whatever tutorial is current; no card state is read here.
		TutorialHook.ShowNow();
	}

	static void OnUIItemClickOne(this CardDetailUi ui, tk2dUIItem clicked, tk2dUIItem target, string keyStep)
	{
		TutorialHook.ClickOne(clicked, target, keyStep);
	}

	//当前卡牌的全部装备/可升级条件
	public static void SetNowCardDetailStarEvoLevelUpItem(this CardDetailUi ui, BagCardItem card)
	{
		if (card == null)
			return;
		// EquipedAll needs an equipped array in which every slot is non-null. An empty array
		// passes, because TrueForAll returns true when there are no elements.
		if (card.equipedItems != null && System.Array.TrueForAll(card.equipedItems, e => e != null))
			TutorialManager.msInst.SetMeetCondition(TutorialCondition.EquipedAll, "carddetail");
		// Conditions here are only set, never cleared, and all use the carddetail key.
		if (card.canLevelUp)
			TutorialManager.msInst.SetMeetCondition(TutorialCondition.CanLevelUpAndLevelEnough, "carddetail");
	}

	//当前卡牌的可装备/绿装条件
	public static void SetNowCardDetailEquipItem(this CardDetailUi ui, BagCardItem card)
	{
		if (card == null)
			return;
		if (card.canEquip)
			TutorialManager.msInst.SetMeetCondition(TutorialCondition.CanEquip, "carddetail");
		foreach (SlotEquipItem item in card.SlotEquipLib.mSlotEquipList)
		{
			// The first slot whose equipment has frame 2 sets EquipGreen, and the loop stops there
			// because one match is enough.
			if (item.equipItem != null && item.equipItem.ItemConfig.frame == 2)
			{
				TutorialManager.msInst.SetMeetCondition(TutorialCondition.EquipGreen, "carddetail");
				break;
			}
		}
	}
}
