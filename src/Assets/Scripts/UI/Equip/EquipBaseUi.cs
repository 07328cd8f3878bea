/*
 * Fills the equipment detail panel from an EquipItem: level, icon, quality, name, one row per base
 * attribute, one row per additional attribute, and the description. Template rows are hidden in
 * Start and cloned for each entry. SetData needs an item with bagItem set, because the name and
 * the description are read from it.
 */
using UnityEngine;

public class EquipBaseUi : MonoBehaviour
{
    public tk2dUILabel levelObj;
    public tk2dBaseSprite iconObj;
    public tk2dUILabel qualityObj;
    public tk2dUILabel equipNameObj;
    public tk2dUILabel descItemObj;
    public GameObject descContainer;


    public tk2dUILabel addAttriItemObj;
    public GameObject addAttriItemContainer;

    public GameObject attriSuitShopAddObj;
    public GameObject lockObj;

    public GameObject[] starObjs;
    public tk2dUILabel descObj;

    public GameObject onePosObj;
    public GameObject twoPosObj;
    // Use this for initialization
    void Start()
    {
        descItemObj.gameObject.SetActive(false);
        addAttriItemObj.gameObject.SetActive(false);
    }
    void OnDestroy()
    {
    }


    /// <summary>
    /// Each list container is cleared with DeleteAndHideChild before it is filled, so repeated
    /// calls do not stack rows.
    /// </summary>
    public void SetData(EquipItem item)
    {
        levelObj.text = item.level.ToString();
        UIUtility.SetHeadSpriteName(iconObj, item.id, true);
        qualityObj.text = item.equipQuality.ToString();
        equipNameObj.text = item.bagItem.Name;

        Utility.DeleteAndHideChild(descContainer);
        for (int i = 0; i < item.attriList.Count; i++)
        {
            GameObject go = Utility.AddItem(descItemObj.gameObject, descContainer);
            go.SetActive(true);
            go.GetComponent<tk2dUILabel>().text = Utility.getDescFromDef(200020) + item.attriList[i].getStringFromAttriType() + ":";
			Utility.FindSub(go, "value").GetComponent<tk2dUILabel>().text = "+" + item.attriList[i].getValueString();
        }
        descContainer.GetComponent<UIGrid>().Reposition();
        Utility.DeleteAndHideChild(addAttriItemContainer);
        for (int i = 0; i < item.addAttriList.Count; i++)
        {
            GameObject go = Utility.AddItem(addAttriItemObj.gameObject, addAttriItemContainer);
            go.SetActive(true);
            // Additional rows are numbered from 1, so the first row reads index 1.
            go.GetComponent<tk2dUILabel>().text = Utility.getDescFromDef(200021) + (i + 1) + ":   ";

            // The value is a fraction shown as a percentage: 0.15 becomes "15%".
            Utility.FindSub(go, "value").GetComponent<tk2dUILabel>().text = Utility.getDescFromDef(200022) + item.addAttriList[i].value * 100f + "%" + item.addAttriList[i].getStringFromAddAttriType();
        }
        addAttriItemContainer.GetComponent<UIGrid>().Reposition();
        // With exactly two base rows, the additional list moves to twoPosObj's position; with any
        // other count it moves to onePosObj's position.
        if (item.attriList.Count == 2)
        {
            addAttriItemContainer.transform.localPosition = twoPosObj.transform.localPosition;
        }
        else
        {
            addAttriItemContainer.transform.localPosition = onePosObj.transform.localPosition;
        }

        // The shop suit marker shows only for suit pieces that have no bag entry (gid 0).
        attriSuitShopAddObj.SetActive(item.gid == 0 && item.isSuit);
        if (starObjs != null && starObjs.Length > 0)
        {
            for (int i = 0; i < starObjs.Length; i++)
            {
            }
        }
        descObj.text = item.bagItem.ItemConfig.desc;
    }
}
