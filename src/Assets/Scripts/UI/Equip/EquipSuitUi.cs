/*
 * Suit panel: lists the suit's member pieces through the item container and writes the suit bonus
 * text into label slots.
 */
using UnityEngine;

public class EquipSuitUi : MonoBehaviour
{
    public ItemContainer itemContainer;

    public tk2dUILabel[] addObj;

    public void SetData(EquipItem item)
    {
        itemContainer.SetData(item.equipSuitList.ToArray());

        SetEquipAdditionData(addObj, item);
    }

    /// <summary>
    /// Clears all labels first. Each addition whose type is not 0 or 888 and whose value is
    /// non-zero is appended to the label at index num - 3, so a 3-piece bonus goes to addObj1[0]
    /// and a 5-piece bonus to addObj1[2]. The text turns green once suitedCount reaches num and
    /// otherwise uses textColor[1]; the parent label gets the same color. item.suitConfig must be
    /// non-null.
    /// </summary>
    public static void SetEquipAdditionData(tk2dUILabel[] addObj1, EquipItem item)
    {
        foreach (tk2dUILabel label in addObj1)
        {
            label.text = string.Empty;
        }
        foreach (EquipSuitAdditionConfig additonConfig in item.suitConfig.addition)
        {
            if (additonConfig != null && additonConfig.type != 0 && additonConfig.type != 888)
            {
                if (additonConfig.value != 0f)
                {
                    addObj1[additonConfig.num - 3].text = addObj1[additonConfig.num - 3].text + item.getStringFromAttriType(additonConfig.type) + Utility.getDescFromDef(200023) + "+" + item.getStringFromAttriTypeAndValue(additonConfig.type, additonConfig.value) + " ";
                    Color c = Color.green;
                    if (item.suitedCount < additonConfig.num)
                    {
                        c = Utility.textColor[1];
                    }
                    addObj1[additonConfig.num - 3].color = c;

                    addObj1[additonConfig.num - 3].transform.parent.gameObject.GetComponent<tk2dUILabel>().color = c;
                }
            }
        }
    }
}
