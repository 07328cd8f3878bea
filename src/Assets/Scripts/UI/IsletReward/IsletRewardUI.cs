/*
 * Reward panel for an islet instance. ShowReward builds reward entries from the instance's config
 * and shows them in a slider list sized to fit. A box-open event turns the server response into
 * bag items and shows them in an alert. The slider list is hidden each time the panel is enabled
 * and is shown again only by ShowReward. The listener is added in OnEnable and removed in
 * OnDisable, so box results appear only while the panel is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class IsletRewardUI : MonoBehaviour
{
    public tk2dSlicedSprite  slicedSprite;
    public SliderItemContainer sliderItemContainer;

    #region Unity frame calls
    private List<BagItem> bagItemList = new List<BagItem>();
    List<IsletRewardInfo> isletRewardInfoList = new List<IsletRewardInfo>();

    void OnEnable()
    {
        OnCloseObject();

        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_OpenBox, OnOpenBox, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }
    #endregion

    #region Show Reward
    public void ShowReward(int _id)
    {
        // An unknown id logs an error and returns, leaving the previous list and its visibility
        // untouched.
        if (!ConfigMgr.Instance.IsletInstance.configs.ContainsKey(_id))
        {
            Debug.LogError(_id + " ID not IsletInstance");
            return;
        }
        isletRewardInfoList.Clear();
        IsletInstanceConfig config = ConfigMgr.Instance.IsletInstance.configs[_id];
        // A null first entry is always added, so the list never has fewer than one item and the
        // height counts it.
        isletRewardInfoList.Add(null);

        if (config.money > 0)
        {
            isletRewardInfoList.Add(new IsletRewardInfo(6000001, config.money));
        }
        if (config.buffpoint > 0)
        {
            isletRewardInfoList.Add(new IsletRewardInfo(6000008, config.buffpoint));
        }
        if (config.demoncoin > 0)
        {
            isletRewardInfoList.Add(new IsletRewardInfo(6000006, config.demoncoin));
        }

        // The height is 20 plus 60 per entry; a null entry plus money and buffpoint gives 20 +
        // 60*3 = 200.
        slicedSprite.dimensions = new Vector2(340, 20 + (60 * isletRewardInfoList.Count));
        sliderItemContainer.SetData(isletRewardInfoList.ToArray());
        SetCloseObj(true);
    }
    #endregion

    #region Reward
    private void OnOpenBox(object msg)
    {
        IsletNP.Openbox.ResponseData responseData = (IsletNP.Openbox.ResponseData)msg;

        bagItemList.Clear();
        int indexId = IsletManager.msInst.InsID - 1;

        // The money entry is added even when the response money is zero, unlike the point and coin
        // entries below it.
        bagItemList.Add(new BagItem(6000001, 0, 1, responseData.money));
        
        if (responseData.point > 0)
        {
            bagItemList.Add(new BagItem(6000008, 0, 1, responseData.point));
        }

        if (responseData.coin > 0)
        {
            bagItemList.Add(new BagItem(6000006, 0, 1, responseData.coin));
        }
        // An item entry is added only if its id is positive and the id exists in the item config.
        if (responseData.item_id > 0 && ConfigMgr.Instance.ItemItem.configs.ContainsKey(responseData.item_id))
        {
            bagItemList.Add(new BagItem((uint)responseData.item_id, 0, 1, responseData.item_num));
        }

        // display items
        if (null != bagItemList && bagItemList.Count > 0)
            UiTransmit.msInst.GetAlertUi().ShowItemsUi(bagItemList.ToArray(), Utility.getDescFromDef(200137));
    }
    #endregion

    #region Object active
    private void OnCloseObject()
    {
        SetCloseObj(false);
    }

    private void SetCloseObj(bool _active)
    {
        if (!sliderItemContainer)
        {
            Debug.LogError("sliderItemContainer value null");
            return;
        }
        sliderItemContainer.gameObject.SetActive(_active);
    }
    #endregion
}
