/*
 * Result panel for a card star-up. It shows three growth values before and after, with their gain,
 * and animates the new star. SetItem draws one star fewer and spawns an effect at the new star's
 * place. It then restores the full count 0.3 seconds later through Invoke, with star2 carrying
 * that count across the delay.
 */
using UnityEngine;

public class CardStarUpUi : MonoBehaviour {
    public tk2dUIItem closeBtn;
    public tk2dBaseSprite icon1Obj;
    public tk2dBaseSprite icon2Obj;
    public SpawnStar star1Obj;
    public SpawnStar star2Obj;
    public tk2dUILabel stamina1Obj;
    public tk2dUILabel stamina2Obj;
    public tk2dUILabel staminaAddObj;
    public tk2dUILabel force1Obj;
    public tk2dUILabel force2Obj;
    public tk2dUILabel forceAddObj;
    public tk2dUILabel intelligence1Obj;
    public tk2dUILabel intelligence2Obj;
    public tk2dUILabel intelligenceAddObj;
    public GameObject starEff1Obj;
    public GameObject starEff2Obj;

    private int star2;

    // Use this for initialization
	void Start () {
        closeBtn.OnClick += closeBtnClick;
        // The effect objects are templates: they stay hidden, and only the clones made in SetItem
        // are shown.
        starEff1Obj.SetActive(false);
        starEff2Obj.SetActive(false);
	}

    void OnEnable() {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.CardStar);
    }

    void OnDisable() {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.CardStar);
    }

    private void closeBtnClick() {
        this.gameObject.SetActive(false);
    }

    public void SetItem(BagCardItem item1, BagCardItem item2) {
        // Values round to two decimals, and each gain is rounded after subtracting. For example,
        // 1.004 and 2.006 show as 1 and 2.01, while the gain shows as +1.
        stamina1Obj.text = System.Math.Round(item1.staminaGrowValue, 2).ToString();
        stamina2Obj.text = System.Math.Round(item2.staminaGrowValue, 2).ToString();
        staminaAddObj.text = "+" + System.Math.Round(item2.staminaGrowValue - item1.staminaGrowValue, 2);
        force1Obj.text = System.Math.Round(item1.forceGrowValue, 2).ToString();
        force2Obj.text = System.Math.Round(item2.forceGrowValue, 2).ToString();
        forceAddObj.text = "+" + System.Math.Round(item2.forceGrowValue - item1.forceGrowValue, 2);
        intelligence1Obj.text = System.Math.Round(item1.intelligenceGrowValue, 2).ToString();
        intelligence2Obj.text = System.Math.Round(item2.intelligenceGrowValue, 2).ToString();
        intelligenceAddObj.text = "+" + System.Math.Round(item2.intelligenceGrowValue - item1.intelligenceGrowValue, 2);
        star1Obj.SetStar(item1.star);
        UIUtility.SetHeadSpriteName(icon1Obj, item1.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item1.evo));
        UIUtility.SetHeadSpriteName(icon2Obj, item2.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item2.evo));
        star2 = item2.star;
        star2Obj.SetStar(item2.star - 1);

        GameObject eff = null;
        // Stars 1–5 use starEff1Obj. Star 7 uses starEff2Obj one cell left of the row, and 6 or
        // above 7 use starEff2Obj two cells left. For stars 1–5 the offset is half a cell per star
        // past the first, so star 3 gives cellWidth/2 × 2 = one cellWidth.
        if (item2.star <= 5 || item2.star == 7) {
            if (item2.star == 7) {
                eff = Instantiate(starEff2Obj) as GameObject;
            }
            else {
                eff = Instantiate(starEff1Obj) as GameObject;
            }
            // Scaling by lossyScale.x turns the cell width into a world offset. In this branch, y
            // and z then come from starEff1Obj, also for star 7.
            eff.transform.position = star2Obj.transform.position + new Vector3(item2.star == 7 ? -star2Obj.cellWidth : star2Obj.cellWidth / 2f * ((item2.star - 1) % 6), 0, 0) * star2Obj.transform.lossyScale.x;
            eff.transform.position = new Vector3(eff.transform.position.x, starEff1Obj.transform.position.y, starEff1Obj.transform.position.z);
            eff.AddComponent<Destruct>().mfLife = 1;
            eff.SetActive(true);
        }
        else {
            eff = Instantiate(starEff2Obj) as GameObject;
            eff.transform.position = star2Obj.transform.position + new Vector3(-star2Obj.cellWidth * 2, 0, 0) * star2Obj.transform.lossyScale.x;
            eff.transform.position = new Vector3(eff.transform.position.x, starEff2Obj.transform.position.y, starEff2Obj.transform.position.z);
            eff.AddComponent<Destruct>().mfLife = 1;
            eff.SetActive(true);
        }
        // Invoke finds ShowStar by name, so renaming that method stops the delayed restore.
        Invoke("ShowStar", 0.3f);
    }

    private void ShowStar() {
        star2Obj.SetStar(star2);
    }

}
