/*
 * Sets the price label, free marker and description of one capsule panel from a CapsuleItem. Only
 * Capsule1 and Capsule3 get state-dependent text; for other IDs only the price label is updated. A
 * negative leftTime is treated as the free draw being ready, and any other value is shown as a
 * countdown.
 */
using UnityEngine;

public class MallHeroCapsuleUi : MonoBehaviour
{
    public tk2dUILabel lblPrice;
    public tk2dUIItem btnBuy;
    public tk2dUILabel lblDesc;

    public GameObject freeObj;

    public void SetUIData(CapsuleItem item)
    {
        if (item.id == (int)CapsuleType.Capsule1)
        {
            if (item.leftTime < 0)
            {
                lblPrice.gameObject.SetActive(false);
                freeObj.SetActive(true);
                lblDesc.text = "[FEDC98]" +Utility.getDescFromDef(200203)+"[-]";
            }
            else
            {
                lblPrice.gameObject.SetActive(true);
                freeObj.SetActive(false);
                lblDesc.text ="[FEDC98]"+Utility.GetFormatString(300065, "[FFFFFF]" + Utility.getStringFromSpanTime(item.leftTime) + "[-][FEDC98]")+"[-]";
            }
        }else if (item.id == (int)CapsuleType.Capsule3)
        {
            //现在金币扭蛋的描述显示修改了新的逻辑，一旦免费次数为0，就直接显示次数不够，需要元宝购买
            if (item.leftTimes > 0)
            {
                // For Capsule3 the countdown only matters while free draws remain; once remaining
                // times reach zero, the price is shown whatever leftTime holds.
                if (item.leftTime < 0)
                {

                    lblPrice.gameObject.SetActive(false);
                    freeObj.SetActive(true);
                    lblDesc.text = "[FEDC98]" + Utility.GetFormatString(300064, "[FFFFFF]" + item.leftTimes + "[-][FEDC98]")+"[-]";
                }
                else
                {
                    lblPrice.gameObject.SetActive(true);
                    freeObj.SetActive(false);
                    lblDesc.text = "[FEDC98]"+Utility.GetFormatString(300065, "[FFFFFF]" + Utility.getStringFromSpanTime(item.leftTime) + "[-][FEDC98]")+"[-]";
                }
            }
            else
            {
                lblPrice.gameObject.SetActive(true);
                freeObj.SetActive(false);
                lblDesc.text = "[FEDC98]"+Utility.getDescFromDef(200202)+"[-]";
            }
        }

        // Runs for every capsule type after any branch, so the price text stays current even while
        // the label is hidden.
        lblPrice.text = item.Price.ToString();
    }
}
