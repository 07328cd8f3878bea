public partial class ArenaRandomUi
{
    public void SetData(ArenaRandomLibrary lib)
    {
        rankObj.text = lib.selfRank.ToString();
        itemContainer.selIndex = lib.selfIndex;
        itemContainer.SetData(lib.mArenaRandomList.ToArray());
    }
}
