public partial class ArenaRandomUi
{
    public void SetData(ArenaRandomLibrary lib)
    {
        rankObj.text = lib.selfRank.ToString();
        // ToArray hands the container a copy, so later changes to the list don't reach it.
        itemContainer.SetData(lib.mArenaRandomList.ToArray());
    }
}
