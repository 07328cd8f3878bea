/*
 * Fills a detail card for one bag item, setting icon, name, description, count and usage text on
 * whichever label references are assigned.
 */
using UnityEngine;

/// <summary>
/// 物品
/// </summary>
public class MountedRuneItemUI : MonoBehaviour
{
    /// <summary>
    /// 图标精灵
    /// </summary>
    public tk2dBaseSprite iconObj;
    /// <summary>
    /// 名字Label
    /// </summary>
    public tk2dUILabel nameObj;
    /// <summary>
    /// 数量Label
    /// </summary>
    public tk2dUILabel numObj;
    /// <summary>
    /// 描述Label
    /// </summary>
    public tk2dUILabel descObj;
    /// <summary>
    /// 使用描述Label
    /// </summary>
    public tk2dUILabel usedescObj;

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_bagItem">背包物品</param>
    public void SetData(BagItem _bagItem)
    {
        if (iconObj != null)
        {
            UIUtility.SetHeadSpriteName(iconObj, _bagItem.id, true);
        }

        if (nameObj != null)
        {
            nameObj.text = _bagItem.Name;
        }

        if (descObj != null)
        {
            descObj.text = _bagItem.Desc;
        }

        if (numObj != null)
        {
            // The count shows 1 for an item with a nonzero gid and the stack num otherwise; for
            // example, gid 0 with num 5 shows 5. The count is inserted into format string 300019
            // between bracketed markup tags.
            numObj.text = "[CF864C]" + Utility.GetFormatString(300019, "[-][1DA7EF]" + (_bagItem.gid != 0 ? "1" : _bagItem.num.ToString()) + "[-][CF864C]") + "[-]";
        }

        if (usedescObj != null)
        {
            usedescObj.text = _bagItem.ItemConfig.usedesc;
        }
    }
}
