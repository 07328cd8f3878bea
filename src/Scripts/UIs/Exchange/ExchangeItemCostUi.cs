/*
 * Draws one item icon with a count label, either as an exchange cost ("have/cost", coloured by
 * whether the cost is met) or as a reward ("X" plus the amount). Clicking the background button
 * when the cost is short opens one of two paths: the compose panel for most item types, or a
 * switch of game state to GS_Dobk for type 5. Only the cost overload stores the id, cost and owned
 * amount that the click handler relies on.
 */
using UnityEngine;

/// <summary>
/// 兑换材料UI
/// </summary>
public class ExchangeItemCostUi : MonoBehaviour {
    public tk2dSprite sprHead;  //icon头像
    public tk2dUILabel lblNum;  //数量
    public CardEquipComposeUi composeUi;
    //兑换弹窗显示道具说明，
    public tk2dUIItem bgBtn; //新加触发弹窗层
    /// <summary>
    /// These three fields are set only by the cost overload of SetUIData; a slot filled through the
    /// reward overload keeps values from an earlier call.
    /// </summary>
    private uint bagItemId;
    private uint mCost;  //花费
    private uint mHave;  //拥有数量

    void Start() {
        // bgBtn is optional; without it the slot does not respond to clicks.
        if (bgBtn != null) {
            bgBtn.OnClick += bgBtnClick;
        }
    }

    void bgBtnClick() {
        if (mCost > mHave) {
            Audio.msInst.PlayAudioEffect("sound_tongyong_1");
            // The config list is indexed directly by the item id, so the id has to be a valid
            // index into that list.
            if(ConfigMgr.Instance.ItemItem.configs[(int)bagItemId].type!=5){
                composeUi.gameObject.SetActive(true);
                composeUi.SetData(bagItemId);
            }else{
                // Stores the id statically before the state change, so the next screen can read it
                // once GS_Dobk is entered.
                DobkUi.dobkShowId = bagItemId;
                ActivityManager.msInst.IsInDobkJump = true; 
                Events.msInst.DispatchEvent(enumGameEvent.GE_Hide_MainMenu, null);
                State.msInst.SetGameState(enumGameState.GS_Dobk);
            }
        }else{
            Audio.msInst.PlayAudioEffect("sound_ckwp");
        }
    }

    /// <summary>
    /// 道具兑换属性
    /// </summary>
    /// <param name="bagItem"></param>
    /// <param name="cost"></param>
    /// <param name="have"></param>
    public void SetUIData(BagItem bagItem, uint cost, uint have) {
        bagItemId = bagItem.id;
        mHave = have;
        mCost = cost;
        if (bagItem.DetailType == EItemPrimaryType.Card) {
            UIUtility.SetHeadSpriteName(sprHead, bagItem.Head, bagItem.DetailType, true, bagItem.EvaluationType, bagItem.IsFuse);
        } else {
            UIUtility.SetHeadSpriteName(sprHead, bagItem.id, true);
        }

        string numStr = string.Empty;
        // When the player is short, both numbers use the NoCondition colour; with have 0 and cost
        // 1 the label is "0/1". Otherwise the whole string uses the Condition colour.
        if (cost > have) { //兑换数不足
            numStr += Utility.setTextColor(UIUtility.GetNumDesc(have) + "/", TextType.NoCondition);
            numStr += Utility.setTextColor(UIUtility.GetNumDesc(cost), TextType.NoCondition);
            lblNum.text = numStr;
        } else {
            numStr = Utility.setTextColor(UIUtility.GetNumDesc(have) + "/" + UIUtility.GetNumDesc(cost), TextType.Condition);
            lblNum.text = numStr;
        }
    }


    /// <summary>
    /// 奖励显示属性
    /// </summary>
    /// <param name="bagItem"></param>
    /// <param name="get"></param>
    public void SetUIData(BagItem bagItem, uint get) {
        if (bagItem.DetailType == EItemPrimaryType.Card) {
            UIUtility.SetHeadSpriteName(sprHead, bagItem.Head, bagItem.DetailType, true, bagItem.EvaluationType, bagItem.IsFuse);
        } else {
            UIUtility.SetHeadSpriteName(sprHead, bagItem.id, true);
        }

        string numStr = string.Empty;
        numStr = Utility.setTextColor("X" + UIUtility.GetNumDesc(get), TextType.Condition);
        lblNum.text = numStr;
    }
}
