public static partial class CardEquipItemUiTutorialEx
{
    //强化按钮点开的附魔界面里第 index 个材料
    static void OnUIItemClickOne(CardEquipItemUi ui, tk2dUIItem clicked, int index, string keyStep)
    {
        // If cell (0, index) is not a StrengthItemExpInfoUI, the target is null, so the click ends
        // the step.
        StrengthItemExpInfoUI cell = ui.manaUi.itemContainer.gridView.GridCellAtPosition(0, index) as StrengthItemExpInfoUI;
        TutorialHook.ClickOne(clicked, cell != null ? cell.uiItem : null, keyStep);
    }
}
