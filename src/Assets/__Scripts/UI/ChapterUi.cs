/*
 * Shows a chapter map that pages between chapters of two tracks, easy and hard (config `difficult`
 * 1 or 2), and plays a timed mask sweep on each page change; a static extension class holds the
 * tutorial hooks. OnEnable registers event listeners and calls ShowData. ShowData picks the
 * starting page `mnIndex` only once per instance: from a guided instance id, from the static
 * `mnCurIndex` remembered from an earlier visit, or from the last openable easy chapter.
 * ShowCurItem then fills `curChapterItemUi`. Paging by button or by horizontal drag calls
 * ShowChapterAni, which fills both item views and sets `isShowNext`; Update then grows the mask
 * until ShowMask ends the sweep. The index and count helpers rebuild `easyChapterLib` from
 * ChapterManager on every call, so their results always follow current progress.
 */
using UnityEngine;
using System.Collections.Generic;

public static partial class ChapterUiTutorialEx
{
    /// <summary>
    /// Event name whose listener OnUIItemClick removes before it does anything else.
    /// </summary>
    static string tmp = "chapteritemclick";
    public static void ClearTutorialData(this ChapterUi ui)
    {
    }

    //退出
    public static void Exit(this ChapterUi ui)
    {
        // Sets the ChapterPass condition keyed by "chapter" through SetNotMeetCondition before the
        // refresh, so UpdateTutorialData sees the changed condition.
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.ChapterPass, "chapter", true);

        ui.UpdateTutorialData();
    }

    public static void ConditionBtnClickRes(this ChapterUi ui, object param)
    {
        // Only these two step keys advance the guide; in any other step the click is ignored.
        if (TutorialManager.msInst.isCurTutorialStep("Cleanup_Cleanup") || TutorialManager.msInst.isCurTutorialStep("Instance_2_Attack"))
        {
            // `as Component` yields null for a non-Component result, and the GetComponent call
            // below would then throw.
            Component target = UiTransmit.msInst.GetTutorialTran() as Component;
            TutorialUi tui = target.GetComponent<TutorialUi>();
            tui.ShowNext();
        }
    }

    /// <summary>
    /// 关卡单人选中提示
    /// </summary>
    /// <param name="ui"></param>
    /// <param name="sIdentify"></param>
    /// <param name="index"></param>
    private static void InstanceLittleClick(this ChapterUi ui, string sIdentify, int index = 0)
    {
        // Does nothing unless the step key is known to the TutorialManager.
        if (TutorialManager.msInst.ContainTutorialStep(sIdentify))
        {
            ChapterItemUi chapterItemui = ui.curChapterItemUi;
            if (chapterItemui == null)
            {
                Utility.LogError("ChapterUi has no item");
                return;
            }
            tk2dUIItem item = chapterItemui.GetCurrentItem();
            if (item != null)
            {
                // Tags the current item with the step key before its box is reported.
                item.identify = sIdentify;
                Vector3 pos = Vector3.zero;
                pos.x = item.GetBoxCenter().x;
                pos.y = item.GetBoxCenter().y;
                // Fixed depth of -2 for the highlight position; x and y come from the item's box
                // centre.
                pos.z = -2.0f;

                Vector3 size = new Vector3(item.GetBoxWidth(), item.GetBoxHeight(), 0.0f);
                // The same position is passed for both position arguments, along with the box
                // size.
                TutorialManager.msInst.UpdateTutorialData(sIdentify, pos, size, pos);
            }
        }
    }

    /// <summary>
    /// Removes the `tmp` listener first, so the handler runs at most once per registration. In
    /// either branch, a click on the wrong item finishes the "Hero_Cleanup_Btn" step and hides the
    /// guide, and a click on the expected item shows the next guide step.
    /// </summary>
    static void OnUIItemClick(this ChapterUi ui, object obj)
    {
        Events.msInst.RemoveEventListener(tmp);
        // A non-tk2dUIItem argument gives null here, which never matches the expected button, so
        // it takes the finish branch.
        tk2dUIItem item = obj as tk2dUIItem;

        if (TutorialManager.msInst.isCurTutorialStep("Hero_Cleanup_Instance"))
        {
            ChapterItemUi chapterItemui = ui.curChapterItemUi;
            // The expected target is the bgBtn of the container's base item at index 6.
            GameObject instanceItem = chapterItemui.instanceContainer.getBaseItem(6) as GameObject;
            tk2dUIItem indeedItem = instanceItem.GetComponent<InstanceItemUi>().bgBtn;

            if (item != indeedItem)
            {
                TutorialStep step = TutorialManager.msInst.QueryByKeyStep("Hero_Cleanup_Btn");
                TutorialManager.msInst.SetFinishStep(step.mStepConfig.id, true, false, true);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
            }
            else
            {
                Component target = UiTransmit.msInst.GetTutorialTran() as Component;
                TutorialUi tui = target.GetComponent<TutorialUi>();

                tui.ShowNext();
            }
        }
        else if (TutorialManager.msInst.isCurTutorialStep("Hero_Cleanup_Btn"))
        {
            // In this step the expected target is the first cleanup object of the open instance
            // detail panel.
            if (item != ui.instanceDetailUi.instanceJumpUI.cleanup1Obj.GetComponent<tk2dUIItem>())
            {
                TutorialStep step = TutorialManager.msInst.QueryByKeyStep("Hero_Cleanup_Btn");
                TutorialManager.msInst.SetFinishStep(step.mStepConfig.id, true, false, true);
                Events.msInst.DispatchEvent(enumGameEvent.GE_Show_CurTutorial, false);
            }
            else
            {
                Component target = UiTransmit.msInst.GetTutorialTran() as Component;
                TutorialUi tui = target.GetComponent<TutorialUi>();

                tui.ShowNext();
            }
        }
    }

    /// <summary>
    /// Advances the guide if any of the ten "Instance_Little_Click" steps exists.
    /// </summary>
    public static void OnInstanceLittleClick(this ChapterUi ui)
    {
        //更新单个指引
        if (TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click1") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click2") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click3") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click4") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click5") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click6") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click7") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click8") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click9") ||
            TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click10"))
        {
            Component target = UiTransmit.msInst.GetTutorialTran() as Component;
            TutorialUi tui = target.GetComponent<TutorialUi>();

            tui.ShowNext();
        }
    }
}

public class ChapterUi : MonoBehaviour
{
    /// <summary>
    /// Read by ShowData to restore the easy or hard track when a page index is remembered.
    /// </summary>
    public static bool isCurChapterEasy = true;
    public tk2dUIToggleButtonGroup group;
    public ChapterItemUi curChapterItemUi;
    public ChapterItemUi nextChapterItemUi;
    public ChapterMaskUi TopLeftMaskUi;
    public ChapterMaskUi TopRightMaskUi;
    public ChapterMaskUi BottomLeftMaskUi;
    public ChapterMaskUi BottomRightMaskUi;
    public tk2dUIItem contentBtn;
    public GameObject maskEffObj;
    public GameObject maskEffObj2;
    public GameObject maskBoxObj;
    public tk2dUIItem closeBtn;
    public tk2dUIItem preBtn;
    public tk2dUIItem nextBtn;
    public tk2dUILabel nameObj;

    public GameObject lockObj;
    public GameObject nextChapterObj;
    public tk2dUILabel nextChapterLabelObj;
    public InstanceDetailItemUi instanceDetailUi;
    /// <summary>
    /// Guards against subscribing BackgroundOverUpdate to OnInputUpdate twice for one press.
    /// </summary>
    private bool isBackgroundButtonDown = false;
    private bool isTeamClose;
    /// <summary>
    /// Mouse position at press time; drag distance is measured against its x.
    /// </summary>
    private Vector3 swipeScrollingPressDownStartLocalPos = Vector3.zero;
    /// <summary>
    /// Horizontal drag distance, in mouse-position units, needed to turn one page.
    /// </summary>
    public float maxPageDistance = 100;
    /// <summary>
    /// Scratch library that every index and count helper clears and refills before use;
    /// getIndexFromHardChapterId also fills it with hard items.
    /// </summary>
    ChapterLibrary easyChapterLib = new ChapterLibrary();

    private float fNowLength = 0;
    /// <summary>
    /// Time accumulator that Update drains in 0.0417 s steps.
    /// </summary>
    private float fNowTime = 0;
    /// <summary>
    /// Sweep duration in seconds; it scales the growth per step.
    /// </summary>
    float maxNextTime = 1f;
    /// <summary>
    /// Full mask length. With maxNextTime 1, each step adds 800 / 1 × 0.0417 = 33.36, so the sweep
    /// completes after 24 steps (800.64 ≥ 800).
    /// </summary>
    public float MaxMaskLength = 800;
    private bool isShowNext = false;
    /// <summary>
    /// Direction of the sweep: true when moving to a higher page index.
    /// </summary>
    bool isNextChapter = true;
    private int mnChapterid;
    /// <summary>
    /// Static page index kept across instances; -1 means none was remembered. ShowCurItem copies
    /// `mnIndex` into it.
    /// </summary>
    public static int mnCurIndex = -1;
    /// <summary>
    /// Page position within the current track, used as the `col` argument of the id helpers.
    /// </summary>
    private int mnIndex;
    /// <summary>
    /// Makes ShowData choose the starting page only on its first call; later calls just redraw
    /// `mnIndex`.
    /// </summary>
    bool isFirst = true;
    public GameObject instanceEffectObj;

    /// <summary>
    /// Current track; toggle index 0 is easy and 1 is hard.
    /// </summary>
    bool isEasyChapter = true;
    /// <summary>
    /// Button handlers are wired once here. DontDestroyOnLoad keeps this object, and with it
    /// `mnIndex`, across scene loads.
    /// </summary>
    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
        preBtn.OnClick += preBtnClick;
        nextBtn.OnClick += nextBtnClick;
        group.OnChange += groupChange;
        contentBtn.OnDown += BackgroundButtonDown;
        contentBtn.OnRelease += BackgroundButtonRealease;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Listeners are added on every enable and removed together by RemoveEventListener(this) in
    /// OnDisable. ShowData must run before tutorial Enter so the current item exists.
    /// </summary>
    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, DisMaskRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_CLOSE, TeamCloseRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Open_Chapter_Box, OpenChapterBox, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, OnLevelUp, this);
        isTeamClose = false;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        ShowData();
        ChapterUiTutorialEx.Enter(this, false);
    }

    void SetMainExpand()
    {
        if (TutorialManager.msInst.ContainTutorialStep("Instance_Little_Click1"))
        {
            TutorialManager.msInst.CheckTriggeredTutorial();
            if (TutorialManager.msInst.HaveTutorialGuild("mainexpand"))
            {
                TutorialManager.msInst.StartFirstTutorialGuide(true);
            }
        }
    }

    void BackgroundButtonHoverOver()
    {
        if (TutorialManager.msInst.IsTutorialShowNow() && TutorialManager.msInst.IsTutorialForce())
        {
            return;
        }
        if (!isBackgroundButtonDown)
        {
            tk2dUIManager.Instance.OnInputUpdate += BackgroundOverUpdate;
            swipeScrollingPressDownStartLocalPos = Input.mousePosition;
        }

        isBackgroundButtonDown = true;
    }
    void BackgroundButtonHoverOut()
    {
        if (isBackgroundButtonDown)
        {
            tk2dUIManager.Instance.OnInputUpdate -= BackgroundOverUpdate;
        }
        isBackgroundButtonDown = false;
    }

    /// <summary>
    /// Ignored while a forced tutorial is showing. The start position is refreshed on every press,
    /// but the update handler is subscribed only once.
    /// </summary>
    public void BackgroundButtonDown()
    {
        if (TutorialManager.msInst.IsTutorialShowNow() && TutorialManager.msInst.IsTutorialForce())
        {
            return;
        }
        if (!isBackgroundButtonDown)
        {
            tk2dUIManager.Instance.OnInputUpdate += BackgroundOverUpdate;
        }
        swipeScrollingPressDownStartLocalPos = Input.mousePosition;
        isBackgroundButtonDown = true;
    }

    /// <summary>
    /// Unsubscribing even when not subscribed is harmless for a C# delegate.
    /// </summary>
    void BackgroundButtonRealease()
    {
        isBackgroundButtonDown = false;
        tk2dUIManager.Instance.OnInputUpdate -= BackgroundOverUpdate;
    }
    /// <summary>
    /// Per-frame drag check. For example, with maxPageDistance 100, a press at x = 300 moved to 410
    /// gives 110 and turns to the previous page. It unsubscribes and clears the flag before paging,
    /// so one drag turns one page, and nothing pages when the target button is hidden.
    /// </summary>
    public void BackgroundOverUpdate()
    {
        if (isBackgroundButtonDown)
        {
            float deltPos = Input.mousePosition.x - swipeScrollingPressDownStartLocalPos.x;
            if (deltPos >= maxPageDistance)
            {
                tk2dUIManager.Instance.OnInputUpdate -= BackgroundOverUpdate;
                isBackgroundButtonDown = false;
                if (preBtn.gameObject.activeSelf)
                {
                    preBtnClick();
                }
            }
            else if (deltPos < -maxPageDistance)
            {
                tk2dUIManager.Instance.OnInputUpdate -= BackgroundOverUpdate;
                isBackgroundButtonDown = false;
                if (nextBtn.gameObject.activeSelf)
                {
                    nextBtnClick();
                }
            }
        }
    }
    private void DisMaskRes(object obj)
    {
        // Unboxes the event argument as an int before comparing it with the panel type.
        ETutorialUIType type = (ETutorialUIType)(int)obj;
        // Re-enters the tutorial only when the instance detail panel closed, this screen is still
        // active and no GE_TEAM_CLOSE arrived since the last enable.
        if (type == ETutorialUIType.InstanceDetail
            && this.gameObject.activeSelf && !isTeamClose)
        {
            ChapterUiTutorialEx.Enter(this,false);
        }
    }
    private void TeamCloseRes(object param)
    {
        // Cleared again in OnEnable.
        isTeamClose = true;
    }
    private void OpenChapterBox(object obj)
    {
        ChapterUiTutorialEx.Enter(this,false);
    }
    void UpdateTutorialTick()
    {
        ChapterUiTutorialEx.UpdateTutorialData(this);
        // Re-schedules itself every second until OnDisable cancels it.
        Invoke("UpdateTutorialTick", 1f);
    }
    void OnDisable()
    {
        ChapterUiTutorialEx.Exit(this);
        ChapterUiTutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);

        // Resets the hard-open flag that ShowData checks before showing the hard-chapter hint.
        ChapterManager.msInst.isHardOpenLevel = false;

        // Restores the flag that ShowChapterAni clears, in case the screen closes mid-sweep.
        InstanceItemUi.canShowCur = true;
        CancelInvoke("UpdateTutorialTick");
    }

    private void OnLevelUp(object param)
    {
        // Redraws the current page after a level change.
        ShowData();
    }

    void closeBtnClick()
    {
        // Clears the guided instance id that ShowData consults when choosing the starting page.
        ChapterManager.msInst.CurGuideInstanceId = 0;
        State.msInst.PopState();
    }

    void groupChange(tk2dUIToggleButtonGroup btnGroup)
    {
        // Reselecting easy while already on easy keeps the page; switching to easy jumps to the
        // last openable easy chapter.
        if (btnGroup.SelectedIndex == 0)
        {
            if (isEasyChapter)
            {
                return;
            }
            mnIndex = easyWillOpenCount - 1;
            isEasyChapter = true;
        }
        else
        {
            int hardCount = ChapterManager.msInst.hardWillOpenCount;
            // No hard chapter open: shows alert 100087 and forces the toggle back to easy.
            if (hardCount == 0)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100087);
                btnGroup.SelectedIndex = 0;
                return;
            }
            // Switching to hard, or reselecting it, jumps to the last hard page.
            mnIndex = hardCount - 1;
            isEasyChapter = false;
        }
        ShowData();
    }

    void preBtnClick()
    {
        // Clamped at 0; the sweep runs from the old page (index + 1) back to the new one, e.g. 3 →
        // 2 gives ShowChapterAni(3, 2).
        if(mnIndex > 0){
            mnIndex --;
        }
        ShowChapterAni (mnIndex + 1, mnIndex);
    }

    void nextBtnClick()
    {
        // The upper bound is easyCount for easy and hardCount for hard; the sweep always runs from
        // index − 1 to the new index.
        if (isEasyChapter)
        {
            if (mnIndex < easyCount - 1)
            {
                mnIndex++;
            }
        }
        else
        {
            if (mnIndex < ChapterManager.msInst.hardCount - 1)
            {
                mnIndex++;
            }
        }
        ShowChapterAni(mnIndex-1, mnIndex);
    }

    void Update()
    {
        // Advances at most one 0.0417 s step per frame even if deltaTime spans several; the
        // remainder stays in fNowTime.
        if (isShowNext)
        {
            fNowTime += Time.deltaTime;
            if (fNowTime > 0.0417f)
            {
                fNowTime -= 0.0417f;
                fNowLength += MaxMaskLength / maxNextTime * 0.0417f;
                ShowMask(fNowLength);
            }
        }
    }

    void ShowMask(float length)
    {
        ChapterMaskUi maskTop = null;
        ChapterMaskUi maskBottom = null;
        // Forward sweeps use the top-right and bottom-left masks, backward sweeps the other pair.
        if (isNextChapter)
        {
            TopLeftMaskUi.gameObject.SetActive(false);
            TopRightMaskUi.gameObject.SetActive(true);
            BottomLeftMaskUi.gameObject.SetActive(true);
            BottomRightMaskUi.gameObject.SetActive(false);
            maskTop = TopRightMaskUi;
            maskBottom = BottomLeftMaskUi;
        }
        else
        {
            TopLeftMaskUi.gameObject.SetActive(true);
            TopRightMaskUi.gameObject.SetActive(false);
            BottomLeftMaskUi.gameObject.SetActive(false);
            BottomRightMaskUi.gameObject.SetActive(true);
            maskTop = TopLeftMaskUi;
            maskBottom = BottomRightMaskUi;
        }
        maskTop.SetMaskLength((int)length);
        // The two visible masks always sum to MaxMaskLength; at the start the top is 0 and the
        // bottom is full.
        maskBottom.SetMaskLength((int)(MaxMaskLength - length));
        // Completion checks the accumulated fNowLength, not the argument, so the initial
        // ShowMask(0) never ends the sweep.
        if (fNowLength >= MaxMaskLength)
        {
            InstanceItemUi.canShowCur = true;
            // Once covered, the current view switches to the target page and item display is
            // allowed again.
            ShowCurItem(mnIndex,isEasyChapter);
            HideAni();
        }
    }

    void HideAni()
    {
        TopLeftMaskUi.gameObject.SetActive(false);
        TopRightMaskUi.gameObject.SetActive(false);
        BottomLeftMaskUi.gameObject.SetActive(false);
        BottomRightMaskUi.gameObject.SetActive(false);
        isShowNext = false;
        nextChapterItemUi.gameObject.SetActive(false);
        maskBoxObj.SetActive(false);
        maskEffObj.SetActive(false);
        maskEffObj2.SetActive(false);
    }

    /// <summary>
    /// The current view keeps the old page and the next view loads the target, while item display
    /// stays blocked until ShowMask finishes.
    /// </summary>
    void ShowChapterAni(int curIndex, int nextIndex)
    {
        isNextChapter = nextIndex > curIndex;
        InstanceItemUi.canShowCur = false;
        ShowCurItem(curIndex,isEasyChapter);
        ShowNextItem(nextIndex,isEasyChapter);
        isShowNext = true;
        fNowTime = 0;
        fNowLength = 0;
        maskBoxObj.SetActive(true);
        // Both effects are turned off before one is chosen by direction.
        maskEffObj.SetActive(false);
        maskEffObj2.SetActive(false);
        maskEffObj.SetActive(isNextChapter);
        maskEffObj2.SetActive(!isNextChapter);
        ShowMask(0);
    }

    void HideNextChapter()
    {
        nextChapterObj.SetActive(false);
    }

    void ShowNextItem(int index,bool isEasyChapter = true)
    {
        // Sets the InstanceItemUi first flag before loading data, as ShowCurItem also does.
        InstanceItemUi.isFirst = true;
        if (!nextChapterItemUi.gameObject.activeSelf)
        {
            nextChapterItemUi.gameObject.SetActive(true);
        }
        if (isEasyChapter)
        {
            nextChapterItemUi.SetData (getEasyIdFromCol (index));
        }
        else
        {
            nextChapterItemUi.SetData (getHardIdFromCol (index));
        }
    }

    /// <summary>
    /// Saves `mnIndex`, not `index`, into `mnCurIndex`. During a sweep the view still shows the old
    /// page, but the remembered index and button visibility already reflect the target.
    /// </summary>
    void ShowCurItem(int index,bool isEasyChapter = true)
    {
        InstanceItemUi.isFirst = true;
        if (isEasyChapter)
        {
            curChapterItemUi.SetData(getEasyIdFromCol(index));
        }
        else
        {
            curChapterItemUi.SetData(getHardIdFromCol(index));
        }
        mnCurIndex = mnIndex;
        preBtn.gameObject.SetActive(mnIndex > 0);
        if (isEasyChapter)
        {
            nextBtn.gameObject.SetActive(mnIndex < easyCount - 1);
        }
        else
        {
            // The hard next button is bounded by hardWillOpenCount, while nextBtnClick bounds by
            // hardCount.
            nextBtn.gameObject.SetActive(mnIndex < ChapterManager.msInst.hardWillOpenCount - 1);
        }
    }

    public void ShowData()
    {
        // Three first-time sources, in priority order: a guided instance, a remembered page, or
        // the default easy page.
        if (isFirst)
        {
            isFirst = false;
            if (ChapterManager.msInst.CurGuideInstanceId != 0)
            {
                //自动寻路
                ChapterInstanceConfig inscfg = ConfigMgr.Instance.ChapterInstance.configs[ChapterManager.msInst.CurGuideInstanceId];
                ChapterChapterConfig chaptercfg = ConfigMgr.Instance.ChapterChapter.configs[inscfg.chapter];
                int chapterid = 0;
                // Selects the track and toggle from the chapter's difficulty, then finds the page
                // index of that chapter.
                if (chaptercfg.difficult == 1)
                {
                    isEasyChapter = true;
                    chapterid = inscfg.chapter;
                    group.SelectedIndex = 0;
                    mnIndex = getIndexFromEasyChapterId(chapterid);
                }
                else
                {
                    isEasyChapter = false;
                    chapterid = chaptercfg.id;
                    group.SelectedIndex = 1;
                    mnIndex = getIndexFromHardChapterId(chapterid);
                }
            }
            else if (mnCurIndex != -1)
            {
                // When PveManager reports IsChangeState, the remembered page may move forward.
                if (PveManager.msInst.IsChangeState)
                {
                    int chapterId =0;
                    if (isCurChapterEasy)
                    {
                        chapterId = getEasyIdFromCol(mnCurIndex);
                    }
                    else
                    {
                        chapterId = getHardIdFromCol(mnCurIndex);
                    }

                    bool isbmeet = false;
                    int iNextChapterId = -1;
                    foreach (ChapterItem item in ChapterManager.msInst.Chapter2Instances.mChapterList)
                    {
                        if (item.id == chapterId)
                        {
                            // It moves forward only if the remembered chapter is fully passed and
                            // its last instance is the one last played. The move happens only if a
                            // following page exists in the same track.
                            if (item.isAllPass)
                            {
                                InstanceItem tmpItem = item.instanceLibarary.GetItemAtIndex(item.instanceLibarary.GetItemCount() - 1);
                                if (tmpItem.id == PveManager.msInst.LastDoingInstanceId)
                                {
                                    if (isCurChapterEasy)
                                    {
                                        if (easyCount > mnCurIndex + 1)
                                        {
                                            mnIndex = mnCurIndex + 1;
                                            isbmeet = true;
                                            iNextChapterId = getEasyIdFromCol(mnIndex);
                                        }
                                    }
                                    else
                                    {
                                        if (ChapterManager.msInst.hardCount > mnCurIndex + 1)
                                        {
                                            mnIndex = mnCurIndex + 1;
                                            isbmeet = true;
                                            iNextChapterId = getHardIdFromCol(mnIndex);
                                        }
                                    }
                                
                                }
                            }
                        }
                    }
                    if (!isbmeet)
                    {
                        mnIndex = mnCurIndex;
                    }
                    else
                    {
                        // Shows the next chapter's name for 2 seconds; HideNextChapter hides it.
                        if(iNextChapterId != -1){
                        string name = ConfigMgr.Instance.ChapterChapter.configs[iNextChapterId].name;
                            nextChapterObj.SetActive(true);
                            nextChapterLabelObj.text =  name;
                            Invoke("HideNextChapter", 2.0f);
                        }
                    }
                    // Unless the hard-open flag is set, and once the role level reaches that of
                    // chapter config 2, it checks the first instance config of chapter 2. If the
                    // last played instance equals that config's pvecond, it shows message 200250;
                    // only that first matching config is checked.
                    if (!ChapterManager.msInst.isHardOpenLevel && RoleManager.msInst.RoleInfo.level >= ConfigMgr.Instance.ChapterChapter.configs[2].level)
                    {
                        foreach(ChapterInstanceConfig config in ConfigMgr.Instance.ChapterInstance.configs.Values){
                            if(config.chapter == 2)
                            {
                                if (PveManager.msInst.LastDoingInstanceId == config.pvecond)
                                {
                                    Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.getDescFromDef(200250));
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    mnIndex = mnCurIndex;
                }
                // Restores the track from the static flag and syncs the toggle to it.
                isEasyChapter = isCurChapterEasy;
                group.SelectedIndex = isEasyChapter ? 0 : 1;
            }
            else
            {
                // With nothing remembered, it starts on the last openable easy chapter.
                mnIndex = easyWillOpenCount - 1;
                isEasyChapter = true;
                group.SelectedIndex = 0;
            }
        }
        // Runs on every call, so later calls redraw the same page.
        ShowCurItem(mnIndex, isEasyChapter);
    }
    List<int> hardIdList = new List<int>();
    /// <summary>
    /// Maps a page to an easy chapter id. For example, if the library holds chapters 1, 2, 3 and
    /// chapter 3 is fully passed, col 3 returns the easy config whose prechap is 3. It returns 1
    /// when the library is empty or no such config is found.
    /// </summary>
    public int getEasyIdFromCol(int col)
    {
        easyChapterLib.ClearAll();
        easyChapterLib.AddEasyItemFromLibrary(ChapterManager.msInst.Chapter2Instances);
        easyChapterLib.SortByChapterId();
        int chapterCount = easyChapterLib.GetItemCount();
        if (easyChapterLib.GetItemCount() != 0)
        {
            if (chapterCount > col)
            {
                return easyChapterLib.mChapterList[col].id;
            }
            else
            {
                if (easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].isAllPass == true)
                {
                    foreach (ChapterChapterConfig chapterConfig in ConfigMgr.Instance.ChapterChapter.configs.Values)
                    {
                        if (chapterConfig.prechap == easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].id && chapterConfig.difficult == 1)
                        {
                            return chapterConfig.id;
                        }
                    }
                }
            }
        }
        else
        {
            return 1;
        }
        return 1;
    }

    /// <summary>
    /// Returns the chapter's position in the sorted easy list. If the id is absent but the last
    /// chapter is passed, it returns Count, the one-past page that easyCount adds. Otherwise it
    /// logs and returns 0.
    /// </summary>
    public int getIndexFromEasyChapterId(int chapterId)
    {
        easyChapterLib.ClearAll();
        easyChapterLib.AddEasyItemFromLibrary(ChapterManager.msInst.Chapter2Instances);
        easyChapterLib.SortByChapterId();
        int chapterCount = easyChapterLib.GetItemCount();
        if (easyChapterLib.GetItemCount() != 0)
        {
            for (int i = 0; i < easyChapterLib.mChapterList.Count; i++)
            {
                if (easyChapterLib.mChapterList[i].id == chapterId)
                {
                    return i;
                }
            }
            if (easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].isAllPass == true)
            {
                return easyChapterLib.mChapterList.Count;
            }
            else
            {
                Utility.LogError("easyChapterLib.mChapterList [easyChapterLib.GetItemCount () - 1].isAllPas is not pass");
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as the easy version, but for hard items. It refills the shared library, which
    /// every other reader rebuilds before use.
    /// </summary>
    public int getIndexFromHardChapterId(int chapterId)
    {
        easyChapterLib.ClearAll();
        easyChapterLib.AddHardItemFromLibrary(ChapterManager.msInst.Chapter2Instances);
        easyChapterLib.SortByChapterId();
        int chapterCount = easyChapterLib.GetItemCount();
        if (easyChapterLib.GetItemCount() != 0)
        {
            for (int i = 0; i < easyChapterLib.mChapterList.Count; i++)
            {
                if (easyChapterLib.mChapterList[i].id == chapterId)
                {
                    return i;
                }
            }
            if (easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].isAllPass == true)
            {
                return easyChapterLib.mChapterList.Count;
            }
            else
            {
                Utility.LogError("Hard easyChapterLib.mChapterList [easyChapterLib.GetItemCount () - 1].isAllPas is not pass");
            }
        }
        return 0;
    }

    /// <summary>
    /// Each fully passed chapter contributes the first hard config whose prechap is that chapter's
    /// id, and the ids are sorted. For example, passed chapters 1 and 2 with hard configs 101
    /// (prechap 1) and 102 (prechap 2) give [101, 102], so col 1 returns 102. A col past the end
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public int getHardIdFromCol(int col)
    {
        hardIdList.Clear();
        int chapterCount = 0;
        foreach (ChapterItem item in ChapterManager.msInst.Chapter2Instances.mChapterList)
        {
            if (item.isAllPass == true)
            {
                foreach (ChapterChapterConfig chapterConfig in ConfigMgr.Instance.ChapterChapter.configs.Values)
                {
                    if (chapterConfig.prechap == item.id && chapterConfig.difficult == 2)
                    {
                        hardIdList.Add(chapterConfig.id);
                        break;
                    }
                }
            }
        }
        hardIdList.Sort();
        return hardIdList[col];
    }

    /// <summary>
    /// The easy page count is the number of easy chapters, plus one when the last is fully passed
    /// and a following easy config exists. An empty library counts as 1.
    /// </summary>
    public int easyCount
    {
        get
        {
            easyChapterLib.ClearAll();
            easyChapterLib.AddEasyItemFromLibrary(ChapterManager.msInst.Chapter2Instances);
            easyChapterLib.SortByChapterId();
            int chapterCount = easyChapterLib.GetItemCount();
            if (easyChapterLib.GetItemCount() != 0)
            {
                if (easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].isAllPass == true)
                {


                    foreach (ChapterChapterConfig chapterConfig in ConfigMgr.Instance.ChapterChapter.configs.Values)
                    {
                        if (chapterConfig.prechap == easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].id && chapterConfig.difficult == 1)
                        {
                            chapterCount++;
                            break;
                        }
                    }
                }
            }
            else
            {
                chapterCount = 1;
            }
            return chapterCount;
        }
    }

    /// <summary>
    /// Like easyCount, but the extra page counts only if its level requirement is met. For example,
    /// with 3 chapters and the last passed, a next chapter needing level 20 gives 3 at role level
    /// 18, while easyCount gives 4.
    /// </summary>
    public int easyWillOpenCount
    {
        get
        {
            easyChapterLib.ClearAll();
            easyChapterLib.AddEasyItemFromLibrary(ChapterManager.msInst.Chapter2Instances);
            easyChapterLib.SortByChapterId();
            int chapterCount = easyChapterLib.GetItemCount();
            if (easyChapterLib.GetItemCount() != 0)
            {
                if (easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].isAllPass == true)
                {
                    foreach (ChapterChapterConfig chapterConfig in ConfigMgr.Instance.ChapterChapter.configs.Values)
                    {
                        if (chapterConfig.prechap == easyChapterLib.mChapterList[easyChapterLib.GetItemCount() - 1].id && chapterConfig.level <= RoleManager.msInst.RoleInfo.level && chapterConfig.difficult == 1)
                        {
                            chapterCount++;
                            break;
                        }
                    }
                }
            }
            else
            {
                chapterCount = 1;
            }
            return chapterCount;
        }
    }

    /// <summary>
    /// True when page `col` is within the hard chapter count.
    /// </summary>
    public bool isShowHardChapter(int col)
    {
        return ChapterManager.msInst.hardCount > col;
    }
}
