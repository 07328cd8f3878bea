/*
 * Result panel for a card evolution, comparing the card before and after. While enabled, it is
 * bracketed by tutorial mask and unmask events. On close, it lists any items CardManager holds in
 * an alert, then hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardEvoUpUi : MonoBehaviour {
    public tk2dUIItem closeBtn;
    public tk2dBaseSprite icon1Obj;
    public tk2dBaseSprite icon2Obj;
    public SpawnStar star1Obj;
    public SpawnStar star2Obj;
    public tk2dUILabel power1Obj;
    public tk2dUILabel power2Obj;
    public tk2dUILabel descObj;
    public tk2dUILabel skillDescObj;
    public GameObject title1Obj;
    public GameObject title2Obj;

    List<BagItem> list = new List<BagItem>();
    
    // Use this for initialization
	void Start () {
        closeBtn.OnClick += closeBtnClick;
	}

    void OnEnable() {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.CardEvo);
    }

    void OnDisable() {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.CardEvo);
    }

    private void closeBtnClick() {
        if (CardManager.msInst.mItems != null && CardManager.msInst.mItems.Length > 0) {
            list.Clear();
            foreach (StorageNP.Get.ItemData data in CardManager.msInst.mItems) {
                // Each ItemData becomes a BagItem carrying its id and count, for the alert's item
                // array.
                BagItem item = new BagItem(data.id, 0, 1, data.num);
                list.Add(item);
            }
            UiTransmit.msInst.GetAlertUi().ShowItemsUi(list.ToArray(), Utility.getDescFromDef(200246));        
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// item1 is the card before evolving and item2 the card after. Power is rounded up. A skill
    /// unlocked at item2's evolution stage switches the title and shows the skill's description.
    /// The stage text comes from the first HeroStage config matching item2's id and evo; with no
    /// match, the label keeps its old text.
    /// </summary>
    public void SetItem(BagCardItem item1, BagCardItem item2) {
        power1Obj.text = Mathf.CeilToInt(item1.power).ToString();
        power2Obj.text = Mathf.CeilToInt(item2.power).ToString();
        star1Obj.SetStar(item1.star);
        star2Obj.SetStar(item2.star);
        int skillID = HeroSkillManager.msInst.GetUnlockSkillID(item2, item2.evo);
        if (skillID != 0) {
            title1Obj.SetActive(true);
            title2Obj.SetActive(false);
            skillDescObj.text = ConfigMgr.Instance.SkillSkill.configs[skillID].desc;
        }
        else {
            title1Obj.SetActive(false);
            title2Obj.SetActive(true);
            skillDescObj.text = string.Empty;
        }
        UIUtility.SetHeadSpriteName(icon1Obj, item1.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item1.evo));
        UIUtility.SetHeadSpriteName(icon2Obj, item2.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item2.evo));
        foreach (HeroStageConfig cfg in ConfigMgr.Instance.HeroStage.configs.Values) {
            if (cfg.id == item2.id && cfg.stage == item2.evo) {
                descObj.text = cfg.evolution;
                break;
            }
        }
    }
}
