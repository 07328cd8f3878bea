using UnityEngine;

/// <summary>
/// 替换符文信息UI
/// </summary>
public class MountedRuneInfoUI : BaseItem
{
    /// <summary>
    /// 选择标记物体
    /// </summary>
    public GameObject selectObj;
    /// <summary>
    /// 图标精灵
    /// </summary>
    public tk2dSprite iconSprite;
    /// <summary>
    /// 符文名字Label
    /// </summary>
    public tk2dUILabel runeNameLabel;
    /// <summary>
    /// 替换符文UI
    /// </summary>
    public MountedRuneUI mountedRuneUI;
    private BagRuneItem bagRuneItem;
    /// <summary>
    /// 设置背包符文数据
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data)
    {
        bagRuneItem = (BagRuneItem)data;


        SetSelectObjActive((long)bagRuneItem.gid == mountedRuneUI.SelectRuneID);

        runeNameLabel.text = bagRuneItem.Name;

        UIUtility.SetHeadSpriteName(iconSprite, bagRuneItem.id, true);
    }
    /// <summary>
    /// 物品点击
    /// </summary>
    private void OnItemClick()
    {
        if (!mountedRuneUI)
        {
            Debug.LogError("mountedRuneUI value null");
            return;
        }

        SetSelectObjActive(true);

        mountedRuneUI.SelectRuneItem(bagRuneItem);
    }
    /// <summary>
    /// 设置选择物体状态
    /// </summary>
    /// <param name="_isActive"></param>
    private void SetSelectObjActive(bool _isActive)
    {
        if (!selectObj)
        {
            Debug.LogError("selectObj value null");
            return;
        }
        selectObj.SetActive(_isActive);
    }
}
