/*
 * Shows the balance rewards: the money slot, one result slot per dropped item with the remaining
 * slots hidden, the return button, and a 0.15-second linear scale-in of the content from 0.01 to
 * full size.
 */
using UnityEngine;

public partial class PveBalanceUi
{
    //经验滚完后显示金币和掉落物品, 可返回
    private void ShowReward()
    {
        objContent.SetActive(true);
        moneyItem.SetUiData(6000001, mPFRData.money);
        for (int i = 0; i < resultItems.Length; i++)
        {
            bool has = mPFRData.items != null && i < mPFRData.items.Length && mPFRData.items[i] != null;
            resultItems[i].gameObject.SetActive(has);
            if (has)
            {
                resultItems[i].SetUiData(mPFRData.items[i].id, mPFRData.items[i].num);
            }
        }
        mReturnbtn.gameObject.SetActive(true);
        objContentEcptBg.transform.localScale = Vector3.one * 0.01f;
        iTween.ScaleTo(objContentEcptBg, iTween.Hash("scale", Vector3.one, "easeType", iTween.EaseType.linear, "time", 0.15f));
    }
}
