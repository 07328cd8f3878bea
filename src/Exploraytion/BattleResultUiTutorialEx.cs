public static class BattleResultUiTutorialEx
{
    public static void ClearTutorialData(this BattleResultUi pveBlanceUi)
    {
    }


}
