/*
 * Runs the lottery result screen. StartLotteryAnimation stores the results, destroys old cards,
 * plays the opening effect and schedules EffectEnd after 3.6 seconds, which spawns one
 * CapsuleItemUi per result and plays a per-slot clip loaded from Resources. When a card reports
 * FinishAni, a hero card opens the summon view and freezes the later cards' animations until a
 * GE_UI_DisMask event for SummonHero resumes them. After the last card the button container
 * appears half a second later. While the Mall_2_Hero tutorial step is current, the confirm and
 * retry buttons do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


public class CapsuleUi : MonoBehaviour 
{
    /// <summary>
    /// The width is used by GetPositionAtIndex with a 5-unit gap, giving a 150-unit column step.
    /// </summary>
    public const int ITEM_SIZE_WIDTH = 145;
    public const int ITEM_SIZE_HEIGHT = 170;
    public tk2dUILabel lblPrice;
    public GameObject priceTypeObj1;
    public GameObject priceTypeObj2;
    public tk2dUILabel descObj;
    public tk2dTextMesh lblNum;
    public CapsuleItemUi itemTemplate;

    public CapsuleUiDelegate actionDelegate;

    public tk2dUIItem btnClose;

    public tk2dSlicedSprite sprBackground;

    public GameObject oneBtn;
    public GameObject tenBtn;

    public GameObject effObj1;
    public GameObject effObj2;
    public GameObject effDestObj;
    public GameObject boxObj;
    public GameObject btnContainer;

    private List<CapsuleItemUi> mItemsUi = new List<CapsuleItemUi>();
    private List<BagItem> mItemsData = new List<BagItem>();

    Vector3 vPos1 = Vector3.zero;
    Vector3 vPos2 = Vector3.zero;
    int mIndex = -1;

    /// <summary>
    /// Clip names for multi-result draws, indexed by result position, so multi-result draws support
    /// up to ten results; single results use onename.
    /// </summary>
    string[] names = new string[] 
    {
        "UI_kapai_10lianchou_01_01",
        "UI_kapai_10lianchou_01_02",
        "UI_kapai_10lianchou_01_03",
        "UI_kapai_10lianchou_01_04",
        "UI_kapai_10lianchou_01_05",
        "UI_kapai_10lianchou_01_06",
        "UI_kapai_10lianchou_01_07",
        "UI_kapai_10lianchou_01_08",
        "UI_kapai_10lianchou_01_09",
        "UI_kapai_10lianchou_01_10"
    };

    string onename = "UI_kapai_10lianchou_01_001";

    /// <summary>
    /// Counts LateUpdate frames since the last enable.
    /// </summary>
    int UpdateIndex = 0;

    void Awake()
    {
        // Effect start positions are captured once so ShowEff1 and ShowEff2 can put the effects
        // back after tweens have moved them.
        vPos1 = effObj1.transform.position;
        vPos2 = effObj2.transform.position;
        btnContainer.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        RegisterEvents();
        UpdateIndex = 0;
        Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, DisMaskRes, this);
    }

    void LateUpdate()
    {
        // On the second LateUpdate after enable the tutorial data is refreshed; the counter goes
        // 1, 2, 3 and then stops changing.
        if (UpdateIndex <= 2)
        {
            UpdateIndex++;

            if (UpdateIndex == 2)
            {
                this.UpdateTutorialData();
            }
        }
    }

    void OnDisable()
    {
        // Pending timed calls are cancelled so a hidden screen does not spawn cards later.
        this.ClearTutorialData();
        Events.msInst.RemoveEventListener(this);
        base.CancelInvoke("EffectEnd");
        base.CancelInvoke("ShowEff2");
        base.CancelInvoke("ShowEff3");
    }

    void RegisterEvents()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, OnBagGetEvent, this);
    }

    public void FinishAni(int index)
    {
        mIndex = index;
        // Cards and data share indices because EffectEnd built mItemsUi in the same order as
        // mItemsData.
        if (mItemsData[index].PrimaryType == EItemPrimaryType.Card)
        {
            // Showing the hero is queued to run on the main thread with the hero id.
            OperationManager.DoVoidFuncOnMainThread<int>(ShowHero, (int)mItemsData[index].id);
            for (int i = index + 1; i < mItemsData.Count; i++)
            {
                mItemsUi[i].GetComponent<Animation>()[getAniName(i)].speed = 0;
            }

            // When this call returns true the card is turned into its fragment.
            if (CapsuleManager.msInst.hasHeroAndSetHero1(mItemsData[index].id))
            {
                mItemsUi[mIndex].ChangeToFragment();
            }
        }
        else
        {
            Audio.msInst.PlayAudioEffect("sound_ckhdwp");
        }
        // After the last card, any pending ShowContainer is cancelled before rescheduling so it
        // runs once, 0.5 seconds later.
        if (mIndex >= mItemsData.Count - 1)
        {
            CancelInvoke("ShowContainer");
            Invoke("ShowContainer", 0.5f);
        }
    }

    void ShowHero(int heroid)
    {
        UiTransmit.msInst.ShowSummonHero(heroid);
    }

    void ShowContainer()
    {
        btnContainer.SetActive(true);
        if (TutorialManager.msInst.isCurTutorialStep("Mall_1_Confirm"))
        {
            TutorialManager.msInst.ContinueTutorial();
        }
    }

    void DisMaskRes(object obj)
    {
        // The event parameter is a boxed int holding an ETutorialUIType; other types are ignored.
        ETutorialUIType type = (ETutorialUIType)(int)obj;
        if (type == ETutorialUIType.SummonHero)
        {
            // Resumes from mIndex + 1, the same cards FinishAni froze.
            for (int i = mIndex + 1; i < mItemsData.Count; i++)
            {
                mItemsUi[i].GetComponent<Animation>()[getAniName(i)].speed = 1;
            }
        }
    }

    public void UpdatePrice(CapsuleItem item)
    {
        lblPrice.text = item.Price.ToString();
        // A Times of 1 shows the single-draw button, anything else the ten-draw button.
        if (item.Times == 1)
        {
            oneBtn.SetActive(true);
            tenBtn.SetActive(false);
        }
        else
        {
            oneBtn.SetActive(false);
            tenBtn.SetActive(true);
        }
        // Items 1 and 2 show the first price icon, all others the second.
        if (item.id == 1 || item.id ==2)
        {
            priceTypeObj1.gameObject.SetActive(true);
            priceTypeObj2.gameObject.SetActive(false);
        }
        else
        {
            priceTypeObj1.gameObject.SetActive(false);
            priceTypeObj2.gameObject.SetActive(true);
        }
        // The description names the reward item from the item config and its reward_num.
        descObj.text = Utility.GetFormatString(300066,ConfigMgr.Instance.ItemItem.configs[item.config.reward_item].name,item.config.reward_num);
    }

    string getAniName(int i)
    {
        // With a single result every lookup returns onename, regardless of i.
        if (mItemsData.Count == 1)
        {
            return onename;
        }
        else
        {
            return names[i];
        }
    }

    void EffectEnd()
    {
        boxObj.SetActive(false);
        descObj.gameObject.SetActive(true);

        for (int i = 0; i < mItemsData.Count; i++ )
        {
            BagItem item = mItemsData[i];
            // Each card is cloned from the template, parented to this screen and placed at twice
            // the screen height, z -10.
            GameObject _item = GameObject.Instantiate(itemTemplate.gameObject) as GameObject;
            CapsuleItemUi capUi = _item.GetComponent<CapsuleItemUi>();
            capUi.SetUIData(item,i);
            mItemsUi.Add(capUi);
            _item.transform.parent = transform;
            _item.transform.localPosition = new Vector3(0, Screen.height*2, -10);
            // The clip is loaded by name, added under that name and played; the multi-result
            // branch also calls Play() on the default clip.
            if (mItemsData.Count == 1)
            {
                Animation ani = _item.GetComponent<Animation>();
                AnimationClip clip = Resources.Load("UI/Ani/Animation/" + onename) as AnimationClip;
                ani.clip = clip;
                ani.AddClip(clip, onename);
                ani.Play(onename);
            }
            else
            {
                Animation ani = _item.GetComponent<Animation>();
                AnimationClip clip = Resources.Load("UI/Ani/Animation/" + names[i]) as AnimationClip;
                ani.clip = clip;
                ani.AddClip(clip, names[i]);
                ani.Play(names[i]);
                ani.Play();
            }
        }
    }

    void ShowEff1()
    {
        descObj.gameObject.SetActive(false);
        effObj1.SetActive(false);
        effObj1.transform.position = vPos1;
        effObj1.SetActive(true);
        effObj2.SetActive(false);
    }

    void ShowEff2()
    {
        effObj2.transform.position = vPos2;
        effObj2.transform.localScale = Vector3.one;
    }

    void ShowEff3()
    {
        iTween.ScaleTo(effObj2, iTween.Hash("scale", effDestObj.transform.localScale, "easeType", iTween.EaseType.linear, "time", .15f));
        iTween.MoveTo(effObj2, iTween.Hash("position", effDestObj.transform.position, "easeType", iTween.EaseType.linear, "time", .15f));
    }

    public void StartLotteryAnimation(List<BagItem> bagItems)
    {
        btnContainer.SetActive(false);
        base.CancelInvoke("EffectEnd");
        base.CancelInvoke("ShowEff2");
        base.CancelInvoke("ShowEff3");
        // Earlier pending calls are cancelled so a repeated draw restarts the timing from here.
        base.Invoke("EffectEnd", 3.6f);
        ShowEff1();
        // The box is shown only when the tutorial contains the Mall_2_Hero step.
        boxObj.SetActive(TutorialManager.msInst.ContainTutorialStep("Mall_2_Hero"));
        // New results replace the previous ones; the old card objects are destroyed and new cards
        // only appear when EffectEnd runs.
        mItemsData.Clear();
        mItemsData.AddRange(bagItems);
        foreach (CapsuleItemUi item in mItemsUi)
        {
            Destroy(item.gameObject);
        }
        mItemsUi.Clear();
    }

    Vector2 GetPositionAtIndex(int count, int index)
    {
        // One result sits at (0, -50). Otherwise indices 0 to 4 form a row at y 95 with x = (index
        // - 2) * 150, so index 0 is at -300 and 4 at 300; indices 5 to 9 sit at y -75, with index
        // 7 at 0.
        if(count == 1)
            return new Vector3(0.0f, -50);

        int posY;
        int posX;
        if (index < 5)
        {
            posY = 95;
            posX = (index-2) * (ITEM_SIZE_WIDTH+5);
        }
        else
        {
            posY = -75;
            posX = (index - 5 - 2) * (ITEM_SIZE_WIDTH + 5);
        }

        return new Vector3(posX, posY);
    }

    void OnConfirmClick()
    {
        // While this tutorial step is current the confirm click is ignored.
        if (TutorialManager.msInst.isCurTutorialStep("Mall_2_Hero"))
        {
            return;
        }
        gameObject.SetActive(false);
    }
    //点击重新洗
    void OnRelotteryClick()
    {
        if (TutorialManager.msInst.isCurTutorialStep("Mall_2_Hero"))
        {
            return;
        }
        if (actionDelegate != null)
        {
            actionDelegate(this, CapsuleUiAction.relottery);
        }
    }

    void OnBagGetEvent(object param)
    {
        // The bag-get reply only hides the loading indicator.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
    }
}

/// <summary>
/// Extension methods for the tutorial hooks; ClearTutorialData does nothing, and UpdateTutorialData
/// shows the tutorial item for the current step once a tutorial has been triggered.
/// </summary>
public static class CapsuleUiTutorialEx
{
    public static void ClearTutorialData(this CapsuleUi capsuleUi)
    {
    }
    public static void UpdateTutorialData(this CapsuleUi capsuleUi)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
            TutorialUi tutorialUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tutorialUi.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }
}
