/*
 * Extension methods that tie CardEquipItemUi to tutorial steps. Each one checks TutorialManager
 * for a named step before advancing the tutorial.
 */
using UnityEngine;

public static partial class CardEquipItemUiTutorialEx {
    /// <summary>
    /// Listener key that OnUIItemClick removes once an equip-button step is present.
    /// </summary>
    private static string tmp = "cardequipitemclick";
    
    public static void ClearTutorialData(this CardEquipItemUi ui) {
    }

    public static void Enter(this CardEquipItemUi ui) {
        if (TutorialManager.msInst.isCurTutorialStep("Equip3_Battle_Msg")) {
            TutorialManager.msInst.ContinueTutorial();
        }
    }

    public static void SetCurEquip(this CardEquipItemUi ui, SlotEquipItem slotEquipItem) {
    }

    /// <summary>
    /// Only while Hero_EquipMana is the current step, forwards the clicked item with index 0 to
    /// OnUIItemClickOne.
    /// </summary>
    private static void OnUIItemClick1(this CardEquipItemUi ui, object obj) {  //强化按钮点击
        tk2dUIItem item = obj as tk2dUIItem;
        if (TutorialManager.msInst.isCurTutorialStep("Hero_EquipMana")) {
            OnUIItemClickOne(ui, item, 0, "Hero_EquipMana");
        }
    }

    private static void OnUIItemClick(this CardEquipItemUi ui, object obj) {
        // If ContainTutorialStep passes for any of the five equip-button steps, this removes the
        // tmp listener and shows the next TutorialUi step.
        if (TutorialManager.msInst.ContainTutorialStep("Hero_CardEquipBtn") || 
            TutorialManager.msInst.ContainTutorialStep("Hero_CardEquipBtn2") ||
            TutorialManager.msInst.ContainTutorialStep("Hero_CardEquipBtn3") ||
            TutorialManager.msInst.ContainTutorialStep("Hero_CardEquipBtn4") ||
            TutorialManager.msInst.ContainTutorialStep("Hero_CardEquipBtn5")) {
            Events.msInst.RemoveEventListener(tmp);
            TutorialUi ui1 = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            ui1.ShowNext();
        }
    }
}
