/*
 * Shows a card's name, profession icon, stars, frame and model, and floats stat-change texts when
 * the card is strengthened or starred up. SetCardInfoData stores the card, destroys spawned
 * effects when the card changes, and schedules ShowModel after 0.05 seconds to load the model.
 * While enabled, the component listens for GE_CARD_STRENGTH and GE_CARD_STARUP. Each handler
 * compares the card with a clone whose level or star is lowered and shows the differences through
 * FlyUi. OnDisable removes the listeners, unloads the model, clears the floating texts and
 * destroys the level effects tracked in list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardDetailInfoUi : MonoBehaviour
{
    public GameObject modelObj;
    public tk2dSprite vocationObj;
    public GameObject starObj;
    public tk2dUILabel lblName;
    public SpawnStar spawnStarObj;
    public tk2dUIItem modelBtn;
    /// <summary>
    /// Switches between 0 and 1 so successive taps on the model alternate between the attack1 and
    /// cheer animations.
    /// </summary>
    private int i;
    public tk2dSprite texSprite;
    public GameObject startObj;
    public GameObject endObj;
    private GameObject model;
    private string stmp;
    public GameObject levelEff;

    private BagCardItem mCardItem;

    /// <summary>
    /// Level effect clones spawned by CardStrengthenRes; they are destroyed when a different card
    /// is set or the panel is disabled.
    /// </summary>
    List<GameObject> list = new List<GameObject>();

    private tk2dUIModel uiModel;
    void Start()
    {
        modelBtn.OnClick += new System.Action(modelBtnClick);
        levelEff.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Paired with RemoveEventListener in OnDisable, so strengthen and star-up results only
        // animate while the panel is enabled.
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STRENGTH,CardStrengthenRes,this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STARUP, CardStarUpRes,this);
    }
    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
        stmp = null;
        if (uiModel != null)
        {
            tk2dUIModel.UnLoad(uiModel);
            uiModel = null;
        }
        FlyUi.msInst.ClearAll();
        foreach (GameObject obj in list)
        {
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
        }
        list.Clear();
    }
    private void ShowContent(AttriType type,float f)
    {
        // The sign is written separately and the magnitude is rounded to two decimals: f = 1.234
        // gives "+1.23" and f = -0.5 gives "-0.5" after the attribute name.
        string str = UIUtility.GetStringFromAttriType(type) + "[00FF00]" + (f > 0 ? "+" : "-") + Math.Round(Math.Abs(f), 2).ToString() + "[-]";
        FlyUi.msInst.Show(str, startObj.transform.position, endObj.transform.position);
    }
    void CardStrengthenRes(object obj)
    {
        BagCardItem item = obj as BagCardItem;
        if (item != null)
        {
            // The clone's level is lowered by CardManager's optLevel, and each of HP, physic and
            // magic that differs is shown as current minus clone; for example hp 500 against a
            // clone's 450 floats +50.
            BagCardItem tmpItem = item.Clone() as BagCardItem;
            tmpItem.level -= CardManager.msInst.optLevel;
            if (tmpItem.hpValue != item.hpValue)
            {
                ShowContent(AttriType.HP, item.hpValue - tmpItem.hpValue);
            }
            if (tmpItem.physicValue != item.physicValue)
            {
                ShowContent(AttriType.Strength,item.physicValue - tmpItem.physicValue);
            }
            if (tmpItem.magicValue != item.magicValue)
            {
                ShowContent(AttriType.Magic, item.magicValue - tmpItem.magicValue);
            }
        }
        // The level effect is cloned even when obj is not a BagCardItem; each clone is kept in
        // list so a card change or OnDisable can destroy it.
        GameObject obj1 = GameObject.Instantiate(levelEff) as GameObject;
        obj1.transform.position = levelEff.transform.position;
        obj1.AddComponent<Destruct>().mfLife = 2;
        obj1.SetActive(true);
        list.Add(obj1);
    }
    void CardStarUpRes(object obj)
    {
        BagCardItem item = obj as BagCardItem;
        if (item != null)
        {
            BagCardItem tmpItem = item.Clone() as BagCardItem;
            // The same comparison as strengthening, but against a clone one star lower, covering
            // the three growth values.
            tmpItem.star--;
            if (tmpItem.staminaGrowValue != item.staminaGrowValue)
            {
                ShowContent(AttriType.Stamina_Grad, item.staminaGrowValue - tmpItem.staminaGrowValue);
            }
            if (tmpItem.forceGrowValue != item.forceGrowValue)
            {
                ShowContent(AttriType.Force_Grad, item.forceGrowValue - tmpItem.forceGrowValue);
            }
            if(tmpItem.intelligenceGrowValue != item.intelligenceGrowValue)
            {
                ShowContent(AttriType.Intelligence_Grad, item.intelligenceGrowValue - tmpItem.intelligenceGrowValue);
            }
        }
    }
    void modelBtnClick()
    {
        // Taps do nothing until ShowModel has loaded a model.
        if (uiModel != null)
        {
            if (i == 0)
            {
                uiModel.Play("attack1", false);
                // Cancelling first lets rapid taps restart the timer, so idle resumes only after
                // the latest animation has had its full length.
                CancelInvoke("CancelAni");
                Invoke("CancelAni", uiModel.GetAnimationLength("attack1"));
                i = 1;
            }
            else
            {
                uiModel.Play("cheer", false);
                CancelInvoke("CancelAni");
                Invoke("CancelAni", uiModel.GetAnimationLength("cheer"));
                i = 0;
            }

        }
    }
    void CancelAni()
    {
        uiModel.Play("idle", true);
    }
    public void SetCardInfoData(BagCardItem cardItem)
    {
        // Spawned effects belong to the previous card, so they are destroyed only when a different
        // card, or null, is set.
        if (mCardItem != cardItem)
        {
            foreach (GameObject obj in list)
            {
                if (obj != null)
                {
                    GameObject.Destroy(obj);
                }
            }
            list.Clear();
        }
        mCardItem = cardItem;
        if (cardItem == null)
            return;
        lblName.text = cardItem.Name + UIUtility.GetAddNameFromEvo(cardItem.evo);
        // Setting a card again within 0.05 seconds cancels the pending load, so only the latest
        // card's model is loaded.
        CancelInvoke("ShowModel");
        Invoke("ShowModel", 0.05f);
        vocationObj.SetSprite(getPicNameFromPro(cardItem.ProfType));
        spawnStarObj.SetStar(cardItem.star);
        texSprite.SetSprite(UIUtility.GetLargerFrameFromEvo(cardItem.evo));
    }
    void ShowModel()
    {
        if (mCardItem == null)
            return;
        // When the model id differs from stmp, any loaded model is unloaded first; the new one is
        // placed at modelObj's position, scaled by 1.25 and moved to this object's layer.
        if (stmp != mCardItem.SModel)
        {
            if (uiModel != null)
            {
                tk2dUIModel.UnLoad(uiModel);
            }
            uiModel = null;
            uiModel = tk2dUIModel.Load(mCardItem.SModel, modelObj.transform.position, Quaternion.identity);
            uiModel.transform.localScale = Vector3.one * 1.25f;
            Utility.SetLayer(uiModel.transform, gameObject.layer);
        }
    }
    /// <summary>
    /// Maps the profession to its word sprite name; any other value falls back to the zhanshi
    /// sprite.
    /// </summary>
    string getPicNameFromPro(EItemProfType pro)
    {
        switch (pro)
        {
            case EItemProfType.zhanshi:
                return "word_zhan2";
            case EItemProfType.fashi:
                return "word_fa2";
            case EItemProfType.fuzhu:
                return "word_pu2";
            case EItemProfType.cike:
                return "word_ci2";
            case EItemProfType.gongjian:
                return "word_gong2";
            default:
                return "word_zhan2";
        } 
    }

}
