/*
 * Extension methods on CardDetailUi that mark tutorial conditions as not met under the key
 * "carddetail", so the panels can reset tutorial state. OnUIItemClick passes a click on to the
 * button targeted by the current tutorial step.
 */
using UnityEngine;

public static partial class CardDetailUiTutorialEx
{
	private static string tmp = "carddetailitemclick";
	public static void ClearTutorialData (this CardDetailUi ui)
	{
		TutorialManager.msInst.SetNotMeetCondition (TutorialCondition.EquipedAll,
			"carddetail");
		TutorialManager.msInst.SetNotMeetCondition (TutorialCondition.CanLevelUpAndLevelEnough,
			"carddetail");

	}

	public static void ClearEquipData (this CardDetailUi ui)
	{
		TutorialManager.msInst.SetNotMeetCondition (TutorialCondition.CanEquip,
			"carddetail");
		TutorialManager.msInst.SetNotMeetCondition (TutorialCondition.EquipGreen,
			"carddetail");
	}
	public static void ClearEquipGreenData (this CardDetailUi ui)
	{
		TutorialManager.msInst.SetNotMeetCondition (TutorialCondition.EquipGreen,
			"carddetail");
	}

	private static void OnUIItemClick (this CardDetailUi ui, object obj)
	{
		tk2dUIItem btn = obj as tk2dUIItem;
		CardDetailMainUi mainUi = ui.mainUi;
		if (TutorialManager.msInst.isCurTutorialStep ("Hero_CardSlotEquipMana")) {

		
			// Finds the first equip slot whose item frame is 2; if there is none, idx ends equal
			// to the slot count.
			int idx = 0;
			foreach (SlotEquipItem item in ui.CardItem.SlotEquipLib.mSlotEquipList) {
				if (item.equipItem != null && item.equipItem.ItemConfig.frame == 2)
					break;
				idx++;
			}
			tk2dUIItem btn1 = (mainUi.slotEquipUi.slotItemContainer.getBaseItem (idx) as SlotEquipCellUi).backObj;
			ui.OnUIItemClickOne (btn, btn1, "Hero_CardSlotEquipMana");
		}

		

		if (TutorialManager.msInst.isCurTutorialStep ("Equip3_Evo")) {
			ui.OnUIItemClickOne (btn,mainUi.evoBtn, "Equip3_Evo");
		}

	}
}
