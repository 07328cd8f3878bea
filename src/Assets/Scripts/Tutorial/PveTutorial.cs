/*
 * Drives scripted tutorial moments inside PVE battles. OnEnable subscribes handlers to battle
 * events. Most handlers first work out which battle is running, either from PveManager's
 * LastDoingInstanceId (1 or 2) or from a named tutorial step, then read the current wave from the
 * sibling PveUi; at chosen moments they pause the battle and advance TutorialManager. Boolean
 * flags keep several of these moments to one firing, and BeginBattleRes resets the flags for the
 * battle that is starting. Visual hints are built by the Show methods and removed by HideSlide,
 * HideMpObj and StopCamp, with Invoke and InvokeRepeating timers keeping them animated. These
 * hints are a finger sliding from a hero to a monster over a line effect, a blinking map block
 * with bouncing arrows, and a skill highlight over a hero button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手指引pve部分
/// </summary>
public class PveTutorial : MonoBehaviour
{
    private Vector3 mCameraOriPos = Vector3.zero;
    private Vector3 mCameraToPos = Vector3.zero;
    private Actor mpSHero = null;
    private int mnRow = 0;
    private int mnCol = 0;
    private GameObject mTutorialSlideGO;
    private GameObject mTutorialDClickGO;
    private GameEventCallBack mOnDragEnd;
    private GameEventCallBack mOnDClick;
    private GameEventCallBack mMonsterDieCB;
    private List<Actor> mAllMonsters = null;

    private bool isShowSlide2 = false;
    private bool isInstance2Attack = false;
    private bool isShowCampRes = false;
    private bool isInstance2Wave2Show = false;

    private GameObject slideObj = null;
    private GameObject lineObj = null;
    private bool isAttack = false;
    private bool wave1Attack = false;
    /// <summary>
    /// Hero resource ids in button order: ShowMpObj treats actorIds[i] as the hero behind
    /// mEsOps.mUnits[i], so the two orders must match.
    /// </summary>
    private int[] actorIds = new int[]{ 2000001, 2000002, 2000004 };
    private bool isMpShow = false;
    private bool canShowMp = false;

    private bool isAddHero = false;

    private int mWaveth = -1;
    private bool isFirst = true;
    /// <summary>
    /// Start and end points of the finger hint, set by ShowSlide and reused by every repeated
    /// MoveSlide call.
    /// </summary>
    private Vector3 vStart = Vector3.zero;
    private Vector3 vEnd = Vector3.zero;

    void OnEnable()
    {
        // Every listener is registered with this as owner, so the single RemoveEventListener(this)
        // in OnDisable detaches them all.
        Events.msInst.AddEventListener(enumGameEvent.GE_PassOver, PassOverRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ActorBehit, ActorBehitRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BossBorn, BossBornRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BeginWave, BeginWaveRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_PickTarget, PicTargetRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ArrivedEdge, ArrivedPosRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ArrivedCenter, ArrivedCenterRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_AttackMonster, AttackMonsterRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MpFull, MpFullRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_DirEfxEoD, DirEfxEoDRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_EnterOver, EnterOverRes, this);
        isFirst = true;

        Events.msInst.AddEventListener(enumGameEvent.GE_Begin_Battle, BeginBattleRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Show_BattleResult, PveBalanceRes, this);
        // Cleared on enable so the hero-deploy step of the "New_Battle3_Begin" battle can fire
        // again.
        isAddHero = false;
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void PicTargetRes(object param)
    {
    }

    /// <summary>
    /// 释放技能
    /// </summary>
    void BeginSkill()
    {
        wave1Attack = true;
        Actor hero1 = PveManager.msInst.TutorialGetHero(2000001);
        hero1.RestoreMp(5, 1000f);
        Battle.msInst.Pause();
        TutorialManager.msInst.ContinueTutorial();
    }

    void ArrivedPosRes(object param)
    {
        // Instance 1: the first arrival in wave 1 shows the camp hints, and the first arrival in
        // wave 2 schedules BeginSkill.
        if (PveManager.msInst.LastDoingInstanceId == 1)
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 1 && !isShowCampRes)
            {
                isShowCampRes = true;
                Battle.msInst.Pause();
                TutorialManager.msInst.ContinueTutorial();
                ShowCampRes();
            }
            else if (wave == 2)
            {
                if (!wave1Attack)
                {
                    wave1Attack = true;
                    // Cancelling first leaves at most one BeginSkill pending.
                    CancelInvoke("BeginSkill");
                    Invoke("BeginSkill", 1f);
                }
                // Clearing the flag during wave 2 lets the camp hint show again if wave 1 is
                // replayed.
                isShowCampRes = false;
            }
        }
        else if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 2)
            {
                // From instance 2 wave 2 on, MpFullRes may show the skill highlight; before this
                // point MpFullRes does nothing.
                canShowMp = true;
                if (!isInstance2Wave2Show)
                {
                    isInstance2Wave2Show = true;
                    Battle.msInst.Pause();
                    TutorialManager.msInst.ContinueTutorial();
                }
            }
            else if (wave == 3)
            {
                // No flag guards wave 3, so every arrival event in that wave pauses and advances
                // the tutorial.
                Battle.msInst.Pause();
                TutorialManager.msInst.ContinueTutorial();
            }
        }
        else if (TutorialManager.msInst.ContainTutorialStep("New_Battle3_Begin"))
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 1 && !isAddHero)
            {
                gameObject.GetComponent<PveUi>().TutorialAllHerosOn();
                Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(false);
                isAddHero = true;
            }
        }
    }
    
    void ArrivedCenterRes(object param)
    {
        // No one-shot flag here: every centre arrival in instance 2 wave 1 pauses the battle and
        // shows the picture.
        if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 1)
            {
                Battle.msInst.Pause();
                UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/NewBattle_2", null);
                TutorialManager.msInst.ContinueTutorial();
            }
        }
    }

    public void ShowSlide(int actorid)
    {
        // Builds the finger sprite at z -700 and a line effect drawn from the hero to the monster
        // nearest it.
        isAttack = true;
        slideObj = new GameObject();
        slideObj.name = "slideObj";
        slideObj.transform.position = new Vector3(0f, 0f, -700f);
        tk2dSprite sprite = slideObj.AddComponent<tk2dSprite>();
        sprite.SetSprite(ShareUi.Instance.commonCollectionData, "finger");

        Actor attackActor = PveManager.msInst.TutorialGetHero(actorid);
        // Anchor 8 raised by half the actor's height gives the point the hint aims at, for both
        // the hero and the monster.
        vStart = attackActor.GetAnchor(8).position;
        vStart.y += attackActor.GetHeight() / 2;
        // Attacker and target are looked up with the same id, so the line runs from that hero to
        // the monster closest to it.
        Actor targetActor = PveManager.msInst.TutorialGetHero(actorid);
        Actor monster = PveManager.msInst.TutorialGetNearestMonster(targetActor);
        vEnd = monster.GetAnchor(8).position;
        vEnd.y += monster.GetHeight() / 2;

        Effect eff = Effect.Load(400007);
        lineObj = eff.gameObject;
        // The argument order matters: the line is placed at vStart (the hero) and rotated toward
        // vEnd (the monster).
        Direction(vEnd, vStart);
        MoveSlide();
        // The 3.05 s period is slightly longer than MoveSlide's 3 s tween, so each pass finishes
        // before the finger jumps back to the start.
        InvokeRepeating("MoveSlide", 3.05f, 3.05f);
    }

    void DirEfxEoDRes(object param)
    {
        // Param is a bool: true hides the line effect and false shows it again. The null check
        // covers the time after HideSlide has cleared lineObj.
        bool resume = (bool)param;
        if (lineObj != null)
            lineObj.SetActive(!resume);
    }

    /// <summary>
    /// Turns the hero-to-monster vector into a z rotation and a length for the line effect.
    /// Example: direction (100, -100) has x ≥ 0, its angle from right is 45 and y &lt; 0, giving
    /// -45°. Direction (-100, 100) measures 45 from left with y ≥ 0, giving 180 - 45 = 135°.
    /// </summary>
    void Direction(Vector3 pos, Vector3 tPos)
    {
        lineObj.transform.position = tPos;

        Vector3 direction = pos - tPos;
        // Depth is ignored so the angle and the length are measured in the screen plane only.
        direction.z = 0;
        float angle = 0f;

        if (direction.x >= 0)
        {
            angle = Vector3.Angle(Vector3.right, direction);
            if (direction.y >= 0)
            {
                lineObj.transform.rotation = Quaternion.Euler(0, 0, angle);
            }
            else
            {
                lineObj.transform.rotation = Quaternion.Euler(0, 0, -angle);
            }

        }
        else
        {
            angle = Vector3.Angle(Vector3.left, direction);
            if (direction.y >= 0)
            {
                lineObj.transform.rotation = Quaternion.Euler(0, 0, 180 - angle);
            }
            else
            {
                lineObj.transform.rotation = Quaternion.Euler(0, 0, 180 + angle);
            }
        }

        Vector3 scale = Vector3.zero;
        // Only x is stretched: 320 units of distance give scale 1, so a 640-unit gap gives 2.
        scale.Set(direction.magnitude / 320.0f, 1, 1);
        lineObj.transform.localScale = scale;
        lineObj.SetActive(true);
    }

    void MoveSlide()
    {
        // The same offset is added at both ends, so the finger's path stays parallel to the line
        // effect.
        slideObj.transform.position = vStart + new Vector3(-16f, -26f, -100f);
        iTween.MoveTo(slideObj, vEnd + new Vector3(-16f, -26f, -100f), 3f);
    }

    void HideSlide()
    {
        // Undoes ShowSlide and expects it to have run, since lineObj is used without a null check.
        CancelInvoke("MoveSlide");
        Destroy(slideObj);
        lineObj.GetComponent<Effect>().Unload();
        lineObj.SetActive(false);
        lineObj = null;

        // In instance 2 wave 2 all three heroes get SwitchM(true) again, undoing the switches made
        // in AttackMonsterRes.
        if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 2)
            {
                Actor cAction1 = PveManager.msInst.TutorialGetHero(2000001);
                if (cAction1 != null)
                {
                    cAction1.SwitchM(true);
                }
                Actor cAction2 = PveManager.msInst.TutorialGetHero(2000004);
                if (cAction2 != null)
                {
                    cAction2.SwitchM(true);
                }
                Actor cAction3 = PveManager.msInst.TutorialGetHero(2000002);
                if (cAction3 != null)
                {
                    cAction3.SwitchM(true);
                }
            }
        }
    }

    void AttackMonsterRes(object param)
    {
        if (PveManager.msInst.LastDoingInstanceId == 1)
        {
        }
        else if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            // Param is cast to Actor. The block acts at most once per battle, when hero 2000002
            // attacks while isShowSlide2 is set.
            Actor ac = param as Actor;
            if (ac.GetResId() == 2000002 && isShowSlide2 && !isInstance2Attack)
            {
                isInstance2Attack = true;
                Battle.msInst.Pause();
                Actor cAction2 = PveManager.msInst.TutorialGetHero(2000002);
                if (cAction2 != null)
                {
                    // Heroes 2000002 and 2000001 are switched off and 2000004 on, and the slide is
                    // then drawn from 2000004.
                    cAction2.SwitchM(false);
                }
                Actor cAction1 = PveManager.msInst.TutorialGetHero(2000001);
                if (cAction1 != null)
                {
                    cAction1.SwitchM(false);
                }
                Actor cAction3 = PveManager.msInst.TutorialGetHero(2000004);
                if (cAction3 != null)
                {
                    cAction3.SwitchM(true);
                }
                ShowSlide(2000004);
            }
        }
    }

    void MpFullRes(object param)
    {
        if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            ShowMpObj();
        }
    }

    void ShowMpObj()
    {
        // Acts only once wave 2 of instance 2 has enabled canShowMp, and only while no highlight
        // is already shown.
        if (canShowMp && !isMpShow)
        {
            PveUi pveUi = gameObject.GetComponent<PveUi>();

            for (int i = 0; i < pveUi.mEsOps.mUnits.Length; i++)
            {
                if (pveUi.mEsOps.mUnits[i].mItem != null)
                {
                    // Removing before adding keeps mpClick attached at most once per button,
                    // however often this runs.
                    pveUi.mEsOps.mUnits[i].mItem.OnClickUIItem -= mpClick;
                    pveUi.mEsOps.mUnits[i].mItem.OnClickUIItem += mpClick;
                }
            }
            // Only the first hero in actorIds order with full MP gets the highlight, placed over
            // the button with the same index.
            for (int i = 0; i < actorIds.Length; i++)
            {
                Actor actor = PveManager.msInst.TutorialGetHero(actorIds[i]);
                if (actor.IsMpFull())
                {
                    isMpShow = true;
                    tk2dUIItem item = gameObject.GetComponent<PveUi>().mEsOps.mUnits[i].mItem;
                    Vector3 pos = item.transform.position;
                    pos.z = -700f;
                    UiTransmit.msInst.ShowTutorialBattleSkill(pos);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears the highlight and detaches mpClick from every button, and does nothing if no
    /// highlight is shown.
    /// </summary>
    void HideMpObj()
    {
        if (isMpShow)
        {
            isMpShow = false;
            UiTransmit.msInst.HideTutorialBattleSkill();

            PveUi pveUi = gameObject.GetComponent<PveUi>();
            for (int i = 0; i < pveUi.mEsOps.mUnits.Length; i++)
            {
                if (pveUi.mEsOps.mUnits[i].mItem != null)
                {
                    pveUi.mEsOps.mUnits[i].mItem.OnClickUIItem -= mpClick;
                }
            }
        }
    }

    /// <summary>
    /// Clicking any hero button drops the current highlight and looks again, so the highlight moves
    /// to another full-MP hero or disappears.
    /// </summary>
    void mpClick(tk2dUIItem uiItem)
    {
        HideMpObj();
        ShowMpObj();
    }

    void PveBalanceRes(object param)
    {
        // Once results are shown, canShowMp stays false, so later MP events cannot bring the
        // highlight back.
        canShowMp = false;
        HideMpObj();
    }

    /// <summary>
    /// Resets the UI and pauses before the first guide step. It also clears the one-shot flags for
    /// instance 1 or 2 and starts that instance's tutorial; other battles only start the guide.
    /// </summary>
    void BeginBattleRes(object param)
    {
        gameObject.GetComponent<PveUi>().Reset();
        Battle.msInst.Pause();
        if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            isInstance2Attack = false;
            isShowSlide2 = false;
            isInstance2Wave2Show = false;
            UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/UI_bg", null, 100, false, false);
            TutorialManager.msInst.InitBattleTutorial(2);
        }
        else if (PveManager.msInst.LastDoingInstanceId == 1)
        {
            wave1Attack = false;
            isShowCampRes = false;
            TutorialManager.msInst.InitBattleTutorial(1);
        }

        TutorialManager.msInst.StartFirstTutorialGuide();
    }

    void PassOverRes(object obj)
    {
        if (PveManager.msInst.LastDoingInstanceId == 1)
        {
        }
        else if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 2)
            {
                // The map block is made visible again before the picture for the third part of
                // instance 2 is shown.
                Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(true);
                Battle.msInst.Pause();
                UiTransmit.msInst.ShowTutorialBattlePic("UI/Texture/Pic/NewBattle_3", null);
                TutorialManager.msInst.ContinueTutorial();
            }
        }
        else if (TutorialManager.msInst.ContainTutorialStep("New_Battle4_Begin"))
        {
            Battle.msInst.Pause();
            TutorialManager.msInst.ContinueTutorial();
        }
    }

    void EnterOverRes(object obj)
    {
        // Obj is expected to be an Actor; it is cast without a null check and used in the
        // third-battle branch.
        Actor cActor = obj as Actor;
        if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 2)
            {
                Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(true);
            }
        }
        else if (TutorialManager.msInst.ContainTutorialStep("New_Battle3_Begin"))
        {
            // Fires once, when hero 2000003 finishes entering after ArrivedPosRes deployed the
            // heroes. It pauses the battle and restores the block hidden there.
            if (cActor.GetResId() == 2000003 && isAddHero)
            {
                isAddHero = false;
                Battle.msInst.Pause();
                TutorialManager.msInst.ContinueTutorial();

                Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(true);
            }
        }
    }

    GameObject tempObj;
    GameObject arrowObj1;
    GameObject arrowObj2;

    public void ShowCampRes()
    {
        // The object starts inactive so the EffLoad settings are filled in before Unity runs that
        // component's Awake and OnEnable on activation.
        tempObj = new GameObject();
        tempObj.SetActive(false);
        EffLoad rangeObj = tempObj.AddComponent<EffLoad>();
        rangeObj.effPath = "UI/Ani/click";
        rangeObj.xScale = 0.75f;
        rangeObj.yScale = 0.75f;
        rangeObj.isFlashEff = true;
        rangeObj.FlashEffAni = "zhiyin1";
        tempObj.layer = LayerMask.NameToLayer("UILayer");
        // The click effect sits over the parent of mLife, 20 units nearer the camera.
        tempObj.transform.position = gameObject.GetComponent<PveUi>().mLife.transform.parent.position
            + new Vector3(0f, 0f, -20f);
        tempObj.SetActive(true);
        // Toggles the map block every 0.2 s so it blinks until StopCamp.
        InvokeRepeating("ShowCamp", 0.01f, 0.2f);

        arrowObj1 = new GameObject();
        arrowObj1.layer = LayerMask.NameToLayer("UILayer");
        arrowObj1.name = "arrowObj";
        arrowObj1.transform.position = new Vector3(-392f, 112f, -700f);
        arrowObj1.transform.localScale = new Vector3(-1f, 1f, 1f);
        tk2dSprite sprite = arrowObj1.AddComponent<tk2dSprite>();
        sprite.SetSprite(ShareUi.Instance.commonCollectionData, "arrow");

        // The clone keeps the layer and sprite. Its scale is reset to undo the mirror, and it is
        // turned 135° and placed at its own spot.
        arrowObj2 = Instantiate(arrowObj1) as GameObject;
        arrowObj2.transform.localScale = new Vector3(1f, 1f, 1f);
        arrowObj2.transform.Rotate(new Vector3(0f, 0f, 135f));
        arrowObj2.transform.position = new Vector3(-224f, 174f, -700f);

        arrowPos = true;
        ShowArrow();
        // The 0.51 s period is slightly longer than the 0.5 s tweens in ShowArrow, so each bounce
        // completes before the next starts.
        InvokeRepeating("ShowArrow", 0.51f, 0.51f);
    }

    /// <summary>
    /// Starts true, so the first ShowCamp tick hides the block.
    /// </summary>
    private bool isShow = true;

    void ShowCamp()
    {
        isShow = !isShow;
        if (Battle.msInst.GetMapInfo().mBlock != null)
            Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(isShow);
    }

    private bool arrowPos = true;

    /// <summary>
    /// Alternates the arrows' direction on each call: arrow 1 moves 20 units left and down, arrow 2
    /// moves 20 units up, and both return on the next call. Each call snaps an arrow to its start
    /// point before tweening.
    /// </summary>
    void ShowArrow()
    {
        if (arrowPos)
        {
            arrowObj1.transform.position = new Vector3(-392f, 112f, -700f);
            iTween.MoveTo(arrowObj1, iTween.Hash("position", new Vector3(-412f, 92f, -700f), "easeType", iTween.EaseType.linear, "time", 0.5f));
            arrowObj2.transform.position = new Vector3(-224f, 174f, -700f);
            iTween.MoveTo(arrowObj2, iTween.Hash("position", new Vector3(-224f, 194f, -700f), "easeType", iTween.EaseType.linear, "time", 0.5f));
        }
        else
        {
            arrowObj1.transform.position = new Vector3(-412f, 92f, -700f);
            iTween.MoveTo(arrowObj1, iTween.Hash("position", new Vector3(-392f, 112f, -700f), "easeType", iTween.EaseType.linear, "time", 0.5f));
            arrowObj2.transform.position = new Vector3(-224f, 194f, -700f);
            iTween.MoveTo(arrowObj2, iTween.Hash("position", new Vector3(-224f, 174f, -700f), "easeType", iTween.EaseType.linear, "time", 0.5f));
        }

        arrowPos = !arrowPos;
    }

    /// <summary>
    /// Stops both timers and destroys the hint objects. The block is left visible whatever phase
    /// the blink had reached.
    /// </summary>
    public void StopCamp()
    {
        CancelInvoke("ShowCamp");
        Destroy(tempObj);
        CancelInvoke("ShowArrow");
        Destroy(arrowObj1);
        Destroy(arrowObj2);
        Battle.msInst.GetMapInfo().mBlock.gameObject.SetActive(true);
    }

    void BeginWaveRes(object obj)
    {
        if (PveManager.msInst.LastDoingInstanceId == 2)
        {
            // In instance 2, every wave-begin event during wave 2 pauses the battle and advances
            // the tutorial.
            int wave = gameObject.GetComponent<PveUi>().TutorialGetWave();
            if (wave == 2)
            {
                // 波次++显示暂停
                Battle.msInst.Pause();
                TutorialManager.msInst.ContinueTutorial();
            }
        }
    }

    void BossBornRes(object obj)
    {
    }

    private bool canShow = false;
    void ActorBehitRes(object obj)
    {
        if (canShow)
        {
            canShow = false;
            Battle.msInst.Pause();
            TutorialManager.msInst.ContinueTutorial();
        }
    }

    /// <summary>
    /// After a 5 s delay, NextSkill refills hero 2000003's MP, pauses the battle and advances the
    /// tutorial.
    /// </summary>
    public void InvokeNextSkill()
    {
        Invoke("NextSkill", 5f);
    }

    void NextSkill()
    {
        Actor hero1 = PveManager.msInst.TutorialGetHero(2000003);
        hero1.RestoreMp(5, 1000f);

        Battle.msInst.Pause();
        TutorialManager.msInst.ContinueTutorial();
    }
}
