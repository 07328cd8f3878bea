public partial class ThiefUi
{
    void OnEnable()
    {
        // Both listeners are registered before the request, so the reply to RequestThief_Get is
        // caught by getData.
        Events.msInst.AddEventListener(enumGameEvent.GE_Thief_Get, getData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, StChgRes, this);
        ThiefManager.msInst.RequestThief_Get();
    }

    //显示盗贼列表, 没有盗贼时显示提示
    void SetData()
    {
        ThiefLibrary lib = ThiefManager.msInst.Thief_ItemLibray;
        // isReset is passed on once and then cleared, so only the next fill after it is set resets
        // the container.
        itemContainer.isReset = isReset;
        isReset = false;
        itemContainer.SetData(lib.mThiefList.ToArray());
        noThiefObj.SetActive(lib.GetItemCount() == 0);
        this.UpdateTutorialData();
    }
}
