/*
 * Drives an actor's in-battle visuals: pooled floating numbers for healing, damage, misses and
 * mana, the blood tip bar, a short flash effect, delayed speech bubbles and, for the player's own
 * heroes, a press, drag and release targeting display. The event methods (Hurt, Heal, Speak,
 * SetESFlash, OnDown and the rest) only record state or start effects and timers. UpdateDisp,
 * called with the frame's elapsed time, advances the number animations and counts the timers down
 * to hide or spawn things. The pointing methods form a small state machine in mnPickState, and
 * releasing in OnUp hands the chosen position or actor to the owner's Manual call. Dispose unloads
 * the effects, returns numbers to the pool and drops references.
 */
using UnityEngine;
using System.Collections.Generic;

public class ADisp
{
    private Actor mpOwner;
    private Property mProp;

    /// <summary>
    /// 血条
    /// </summary>
    private BloopTip mBloodTip;
    /// <summary>
    /// 元素破碎特效
    /// </summary>
    private Effect mESFlash;
    private float mfFlashT;

    /// <summary>
    /// Shared animation curve for every floating number, filled in the constructor; UpdateDisp
    /// lerps scale, upward offset and alpha between consecutive frames.
    /// </summary>
    private List<_NumFrame> mKeyFrames;
    /// <summary>
    /// Numbers currently animating, oldest first; units are borrowed from Battle's pool and go back
    /// through ReturnUnit, either in UpdateDisp when they finish or in Dispose.
    /// </summary>
    private List<_NumUnit> mAllNums;
    /// <summary>
    /// 相邻两个数字保持竖直位置太近的话会被压扁,需要避免这种情况
    /// </summary>
    private float mfPrevY;
    /// <summary>
    /// Depth given to the newest number: reset from the owner's z when no number is active, then
    /// moved 0.1 further along -z for each added number so stacked numbers get distinct depths.
    /// </summary>
    private float mfCurrZ;

    /// <summary>
    /// Scratch list of conversation idx values matching the requested speech type, rebuilt each
    /// time a bubble appears.
    /// </summary>
    private List<int> mWords;

    /// <summary>
    /// Custom bubble text, used only when mnSpeakType is -1; Speak(int) clears it and Speak(string)
    /// sets the type to -1, so only one of the two sources is active at a time.
    /// </summary>
    private string msSpeakText = string.Empty;
    /// <summary>
    /// 血条显示倒计时，当没有攻击时自动关闭
    /// </summary>
    private float mfBloodAccu;
    /// <summary>
    /// 说话气泡显示倒计时
    /// </summary>
    private float mfSpeakAccu;
    /// <summary>
    /// 说话类型
    /// </summary>
    private int mnSpeakType;

    /// <summary>
    /// Set once the pick and direction effects have been parented to the owner's anchor, so OnDown
    /// attaches them only on the first press.
    /// </summary>
    private bool mbAttach;
    /// <summary>
    /// 方向特效
    /// </summary>
    private Effect mpDirEffect;
    private Transform mDirEffTrans;
    /// <summary>
    /// 正在选择的目标位置
    /// </summary>
    private Vector3 mToPos;
    private Actor mToActor;
    private Effect mpPointEffect;
    private Transform mPointEffTrans;

    private Effect mpPickEffect;
    private Transform mPickEffTrans;
    /// <summary>
    /// 当前是否激活
    /// </summary>
    private bool mbOn = true;

    /// <summary>
    /// Countdown started by OnDown for the pick effect's appear animation; when it runs out
    /// UpdateDisp switches to the looping animation, or hides the effect if picking has already
    /// ended.
    /// </summary>
    private float mfEffectAccum;

    /// <summary>
    /// -1 没有选择状态 0 正在选择目标状态 1 正在指向位置状态 2 正在指向队友状态
    /// </summary>
    private int mnPickState = -1;

    private bool mbDisposed;

    public ADisp(Actor owner)
    {
        mpOwner = owner;
        mProp = mpOwner.GetProperty();

        mKeyFrames = new List<_NumFrame>();
        // Frames must stay in ascending time order, because UpdateDisp finds a number's segment by
        // comparing its elapsed time with each frame and the next; reaching the last frame hides
        // and recycles the number.
        mKeyFrames.Add(new _NumFrame(0, new Vector3(.8f, .8f, .8f), 0, 1));
        mKeyFrames.Add(new _NumFrame(0.1f, new Vector3(1.4f, 1.4f, 1.4f), 8, 1));
        mKeyFrames.Add(new _NumFrame(0.12f, new Vector3(1.4f, 1.4f, 1.4f), 8, 1));
        mKeyFrames.Add(new _NumFrame(0.22f, new Vector3(0.8f, 0.8f, 0.8f), 16, 1));
        mKeyFrames.Add(new _NumFrame(0.42f, new Vector3(0.8f, 0.8f, 0.8f), 52, 1));
        mKeyFrames.Add(new _NumFrame(1.02f, new Vector3(0.8f, 0.8f, 0.8f), 116, 0));

        mAllNums = new List<_NumUnit>();

        mWords = new List<int>();

        mbAttach = false;
        //只有自己队伍的英雄才有方向技能可以给玩家指示目标位置
        if (mpOwner.IsSelfHero() && mpOwner.GetNAI() != 100)
        {
            // These three effects are loaded only for actors passing the check above, and OnDown,
            // OnUp, OnCancel and the pointing methods use them without null checks, so those calls
            // belong to such actors only.
            mpPickEffect = Effect.Load(400010);
            mPickEffTrans = mpPickEffect.transform;
            mPickEffTrans.gameObject.SetActive(false);

            mpDirEffect = Effect.Load(400007);
            mDirEffTrans = mpDirEffect.transform;
            mDirEffTrans.gameObject.SetActive(false);


            mpPointEffect = Effect.Load(400011);
            mPointEffTrans = mpPointEffect.transform;
            mPointEffTrans.gameObject.SetActive(false);
        }
    }

   
    public void TipHpUpt()
    {
        // Does nothing until AddBloodTip has created the bar.
        if (mBloodTip != null)
        {
            mBloodTip.SetHpProgress(GetHpProg());

            mBloodTip.SetHpValue((int)mProp.mfHpCur, (int)mProp.mfHpMax);
        }
    }

    public void TipMpUpt()
    {
        if (mBloodTip != null)
        {
            mBloodTip.SetMpProgress(GetMpProg());

            mBloodTip.SetMpValue((int)mProp.mfMpCur, (int)mProp.mfMpMax);
        }
    }

    public float GetMpProg()
    {
        // Fraction of mana left, used as the bar's fill; for example 30 of 120 gives 0.25.
        return (1.0f * mProp.mfMpCur) / (1.0f * mProp.mfMpMax);
    }

    public float GetHpProg()
    {
        return (1.0f * mProp.mfHpCur) / (1.0f * mProp.mfHpMax);
    }


    public void UpdateDisp(float elapsed)
    {
        int i = 0;
        bool have_idle = false;
        bool sync = true;


        // Each number is placed in the segment whose frame time is at or before its elapsed time
        // and whose next frame is later.
        for (i = 0; i < mAllNums.Count; ++i)
        {
            sync = true;

            mAllNums[i].elapsed += elapsed;
            for (int j = 0; j < mKeyFrames.Count; ++j)
            {
                // Past the final frame: hide it and only flag it here, because removing it inside
                // this loop would shift the indexes being walked.
                if (j == mKeyFrames.Count - 1 &&
                    mAllNums[i].elapsed >= mKeyFrames[j].mfTime)
                {
                    mAllNums[i].go.SetActive(false);
                    mAllNums[i].idle = true;

                    have_idle = true;
                }
                else if (mAllNums[i].elapsed >= mKeyFrames[j].mfTime &&
                    mAllNums[i].elapsed < mKeyFrames[j + 1].mfTime)
                {
                    float interpolant = (mAllNums[i].elapsed - mKeyFrames[j].mfTime) /
                        (mKeyFrames[j + 1].mfTime - mKeyFrames[j].mfTime);

                    float ahead = Mathf.Lerp(mKeyFrames[j].mfAhead,
                        mKeyFrames[j + 1].mfAhead, interpolant);

                    Vector3 pos = mAllNums[i].oripos + Vector3.up * ahead;

                    // A newer number still in its first segment is held back if it would sit less
                    // than 6 units below the previous number. Example: previous number at y 104,
                    // this one at y 101.28 gives a gap of 2.72, so it waits.
                    if (j == 0 && i != 0 && (mfPrevY - pos.y) < 6)
                    {
                        sync = false;
                    }
                    if (sync)
                    {
                        mfPrevY = pos.y;

                        Vector3 scale = Vector3.Lerp(
                            mKeyFrames[j].mScale,
                            mKeyFrames[j + 1].mScale, interpolant);

                        float alpha = Mathf.Lerp(
                            mKeyFrames[j].mfAlpha,
                            mKeyFrames[j + 1].mfAlpha, interpolant);

                        mAllNums[i].go.transform.localScale = scale;
                        mAllNums[i].go.transform.position = pos;
                        mAllNums[i].SetAlpha(alpha);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (!sync)
            {
                // Undo this frame's time so the held number resumes from the same point next
                // frame, and stop; every later number is also left unadvanced this frame.
                mAllNums[i].elapsed -= elapsed;
                break;
            }
        }

        if (have_idle)
        {
            // The index steps back after RemoveAt so the element shifted into slot i is not
            // skipped.
            for (i = 0; i < mAllNums.Count; ++i)
            {
                if (mAllNums[i].idle)
                {
                    Battle.msInst.ReturnUnit(mAllNums[i]);

                    mAllNums.RemoveAt(i);
                    --i;
                }
            }
        }

        // A timer of zero, as Hurt sets for bosses, heroes and monster-camp actors, never hides
        // the bar.
        if (mfBloodAccu > 0)
        {
            mfBloodAccu -= elapsed;
            //被攻击后停留一段时间自动关闭 不怎么影响计时
            if (mfBloodAccu <= 0)
            {
                mBloodTip.gameObject.SetActive(false);
            }
        }

        if (mfSpeakAccu > 0)
        {
            mfSpeakAccu -= elapsed;
            if (mfSpeakAccu <= 0)
            {
                // When the delay runs out the bubble is spawned at anchor 10, 400 units toward -z;
                // it follows the anchor only for actors outside the monster camp.
                Transform anchor2 = mpOwner.GetAnchor(10);
                Vector3 pos = anchor2.position;
                pos.z -= 400;

                GameObject speak_go = ResPool.msInst.LoadUIByDefault(
                    "UI/Prefab/Battle/tip_speak_right", pos, Quaternion.identity);


                if (!mpOwner.IsMonsterCamp())
                {
                    Utility.AttachNode(anchor2,
                        speak_go.transform, anchor2.name, true);
                }

                RandomSpeak speak = speak_go.GetComponent<RandomSpeak>();

                //随机选一条说话内容
                if (mnSpeakType >= 0)
                {
                    // Gathers every conversation entry of the requested type and picks one at
                    // random; this needs at least one matching entry, and the idx values also
                    // serve as keys into the config table.
                    mWords.Clear();
                    var confs = ConfigMgr.Instance.ConversationConversation.configs;
                    foreach (var wc in confs)
                    {
                        if (wc.Value.type == mnSpeakType)
                        {
                            mWords.Add(wc.Value.idx);
                        }
                    }

                    string[] words = confs[mWords[Random.Range(0, mWords.Count)]].content;

                    //第一句
                    speak.SetText(words[0]);


                    // Lines after the first go to other actors of the same camp, one actor per
                    // line in list order, each delayed by half a second per line index. Because i
                    // carries over between lines no actor gets two lines, empty lines use up no
                    // actor, and lines beyond the available actors are dropped.
                    var actors = ActorMgr.msInst.GetActors(mpOwner.GetActorCamp());
                    i = 0;
                    //第二三句
                    for (int si = 1; si < words.Length; ++si)
                    {
                        if (!string.IsNullOrEmpty(words[si]))
                        {
                            for (; i < actors.Count; ++i)
                            {
                                if (actors[i] != null && actors[i] != mpOwner)
                                {
                                    actors[i].Speak(words[si], si * .5f);
                                    ++i;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    speak.SetText(msSpeakText);
                }
            }
        }

        // Ends the flash started by SetESFlash(true) once its 0.415 second window has passed.
        if (mfFlashT > 0)
        {
            mfFlashT -= elapsed;
            if (mfFlashT <= 0)
            {
                SetESFlash(false);
            }
        }

        if (mfEffectAccum > 0)
        {
            mfEffectAccum -= Time.deltaTime;
            if (mfEffectAccum <= 0)
            {
                // Still picking, so the appear animation gives way to the looped one.
                if (mnPickState != -1)
                {
                    mpPickEffect.Play("shifazheguangxiaoguo", true);
                }
                else
                {
                    mpPickEffect.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 治疗
    /// </summary>
    public void Heal(bool crit, int heal)
    {
        // Pooled heal number placed three quarters of the way up the owner's height; its depth
        // follows the mfCurrZ rule, and the bar's HP values are then refreshed.
        _NumUnit tnu = Battle.msInst.BorrowUnit(TNUType.heal);

        Vector3 pos = mpOwner.GetPosition() +
            Vector3.up * mpOwner.GetHeight() * .75f;

        if (mAllNums.Count == 0)
        {
            // First active number: depth starts 50 plus GridEdge times mnMaxRow below the owner's
            // z; each later number steps a further 0.1.
            mfCurrZ = pos.z - 50 - Scene.GridEdge * Scene.mnMaxRow;
        }
        else
        {
            mfCurrZ -= .1f;
        }
        pos.z = mfCurrZ;

        tnu.Init(pos, Vector3.one * .4f);

        tnu.tip.Set(heal, crit);
        mAllNums.Add(tnu);

        TipHpUpt();
    }

    public void Hurt(bool crit, int hurt)
    {
        _NumUnit tnu = Battle.msInst.BorrowUnit(TNUType.hurt);

        Vector3 pos = mpOwner.GetPosition() +
            Vector3.up * mpOwner.GetHeight() * .75f;

        if (mAllNums.Count == 0)
        {
            mfCurrZ = pos.z - 50 - Scene.GridEdge * Scene.mnMaxRow;
        }
        else
        {
            mfCurrZ -= .1f;
        }
        pos.z = mfCurrZ;

        tnu.Init(pos, Vector3.one * .4f);

        tnu.tip.Set(hurt, crit);
        mAllNums.Add(tnu);

        TipHpUpt();

        // Bosses, heroes and monster-camp actors keep their bar up indefinitely; any other actor
        // shows it for 2 seconds after each hit, and every new hit restarts that countdown.
        if (mpOwner.IsBoss() ||
            mpOwner.IsSelfHero() || mpOwner.IsOppositeHero() ||
            mpOwner.IsMonsterCamp())
        {
            mfBloodAccu = 0;
        }
        else
        {
            mfBloodAccu = 2;
        }
        Show();
    }

    public void Miss(bool miss)
    {
        _NumUnit tnu = Battle.msInst.BorrowUnit(TNUType.miss);

        Vector3 pos = mpOwner.GetPosition() +
            Vector3.up * mpOwner.GetHeight() * .75f;

        if (mAllNums.Count == 0)
        {
            mfCurrZ = pos.z - 50 - Scene.GridEdge * Scene.mnMaxRow;
        }
        else
        {
            mfCurrZ -= .1f;
        }
        pos.z = mfCurrZ;

        tnu.Init(pos, Vector3.one * .4f);
        tnu.tip.Miss(miss);

        mAllNums.Add(tnu);
    }

    /// <summary>
    /// The mana number uses the caller's pool type and sits higher (0.8 of the height) than heal
    /// and damage numbers; it sets no value text and does not refresh the mana bar.
    /// </summary>
    public void RstMp(TNUType type, int mp)
    {
        _NumUnit tnu = Battle.msInst.BorrowUnit(type);

        Vector3 pos = mpOwner.GetPosition() +
            Vector3.up * mpOwner.GetHeight() * .8f;

        if (mAllNums.Count == 0)
        {
            mfCurrZ = pos.z - 50 - Scene.GridEdge * Scene.mnMaxRow;
        }
        else
        {
            mfCurrZ -= .1f;
        }
        pos.z = mfCurrZ;

        tnu.Init(pos, Vector3.one * .4f);

        mAllNums.Add(tnu);
    }

    public void AddBloodTip(Transform foot_bg)
    {
        Vector3 pos = foot_bg.position + Vector3.up * (mpOwner.GetHeight() + 20) +
            Vector3.back * 2.0f;

        GameObject tip_go = null;
        // The prefab depends on side: own heroes, opposing heroes, actors with mnES above zero and
        // all other actors each get their own layout.
        if (mpOwner.IsSelfHero())
        {
            tip_go = ResPool.msInst.LoadUIByDefault(
            "UI/Prefab/Battle/tip_blood_right", pos, Quaternion.identity);
        }
        else if (mpOwner.IsOppositeHero())
        {
            tip_go = ResPool.msInst.LoadUIByDefault(
            "UI/Prefab/Battle/tip_blood_left", pos, Quaternion.identity);
        }
        else if (mpOwner.GetProperty().mnES > 0)
        {
            tip_go = ResPool.msInst.LoadUIByDefault(
            "UI/Prefab/Battle/tip_blood_monster", pos, Quaternion.identity);
        }
        else
        {
            tip_go = ResPool.msInst.LoadUIByDefault(
            "UI/Prefab/Battle/tip_blood_monster2", pos, Quaternion.identity);
        }
        tip_go.transform.localScale = Vector3.one * 0.6f;
        mBloodTip = tip_go.GetComponent<BloopTip>();

        TipHpUpt();
        TipMpUpt();

        // Parented to the owner so the bar moves with it; monsters outside the monster camp start
        // hidden until Hurt calls Show.
        Utility.AttachNode(mpOwner.GetTrans(),
                        tip_go.transform, mpOwner.GetTrans().name, true);
        if (mpOwner.IsMonster() && !mpOwner.IsMonsterCamp())
        {
            tip_go.SetActive(false);
        }

    }

    public void AddESFlash(Transform anchor)
    {
        mESFlash = Effect.Load(400006, anchor.position, Quaternion.identity);
        // The load callback sets the owner's layer once the effect has loaded; the flash starts
        // hidden until SetESFlash(true).
        mESFlash.loadcomplete += OnESFlashLoadComplete;

        Utility.AttachNode(anchor, mESFlash.transform, anchor.name, true);

        SetESFlash(false);
    }

    private void OnESFlashLoadComplete()
    {
        // Owners in focus get SetLayer and all others ResetLayer.
        if (mpOwner != null && mpOwner.InFocus())
        {
            mpOwner.SetLayer();
        }
        else
        {
            mpOwner.ResetLayer();
        }
    }

    public void SetESFlash(bool active)
    {
        if (mESFlash != null)
        {
            if (active)
            {
                mfFlashT = 0.415f;
                mESFlash.gameObject.SetActive(true);
            }
            else
            {
                mESFlash.gameObject.SetActive(false);
            }
        }
    }

    public void OnDown()
    {
        if (mbOn)
        {
            if (!mbAttach)
            {
                // The effects are positioned half the owner's height above anchor 8 and parented
                // to it only on the first press; later presses reuse that attachment.
                Vector3 pos = Vector3.zero;
                Transform anchor = mpOwner.GetAnchor(8);
                pos = anchor.position;
                pos.y += mpOwner.GetHeight() / 2;
                mPickEffTrans.position = pos;
                Utility.AttachNode(anchor, mPickEffTrans, anchor.name, true);

                mDirEffTrans.position = pos;
                Utility.AttachNode(anchor, mDirEffTrans, anchor.name, true);
                mbAttach = true;
            }
            mpPickEffect.Play("shifazheguangxiaoguochuxian", false);
            mpPickEffect.gameObject.SetActive(true);
            mfEffectAccum = .21f;
            // State 0 means picking has started with nothing pointed at yet; PointTo calls are
            // ignored while the state is -1.
            mnPickState = 0;
        }
    }

    public void OnUp()
    {
        if (mbOn)
        {
            mpPickEffect.gameObject.SetActive(false);
            mDirEffTrans.gameObject.SetActive(false);
            mPointEffTrans.gameObject.SetActive(false);
            Events.msInst.DispatchEvent(enumGameEvent.GE_DirEfxEoD, false);
            // Only a completed point (1 for a position, 2 for an actor) issues a manual command;
            // releasing in state 0 just ends picking.
            if (mnPickState == 1)
            {
                mpOwner.Manual(mToPos);
            }
            else if (mnPickState == 2)
            {
                mpOwner.Manual(mToActor);
            }
            mnPickState = -1;
        }
    }

    public void OnCancel()
    {
        // Same cleanup as OnUp but never issues a command, and does nothing when not picking.
        if (mbOn && mnPickState != -1)
        {
            mpPickEffect.gameObject.SetActive(false);
            mDirEffTrans.gameObject.SetActive(false);
            mPointEffTrans.gameObject.SetActive(false);
            Events.msInst.DispatchEvent(enumGameEvent.GE_DirEfxEoD, false);
            mnPickState = -1;
        }
    }

    /// <summary>
    /// 指向某个目标
    /// </summary>
    public void PointTo(Actor target)
    {
        if (mbOn && mnPickState != -1)
        {
            // Aims at half the target's height above its anchor and keeps the actor for OnUp.
            Vector3 pos = target.GetAnchor(8).position;
            pos.y += target.GetHeight() / 2;
            mToActor = target;
            Direction(pos);
            mPointEffTrans.position = pos;
            mPointEffTrans.gameObject.SetActive(true);
            mpPointEffect.Play("quedingmubiao", true);
            mnPickState = 2;

        }
    }

    /// <summary>
    /// 指向某个位置
    /// </summary>
    public void PointTo(Vector3 pos)
    {
        if (mbOn && mnPickState != -1)
        {
            // The position is kept for OnUp and the marker plays its move animation there.
            mToPos = pos;

            Direction(pos);

            mPointEffTrans.position = mToPos;
            mPointEffTrans.gameObject.SetActive(true);
            mpPointEffect.Play("yidongdian", true);
            mnPickState = 1;
        }
    }

    private void Direction(Vector3 pos)
    {
        Vector3 ori_pos = Vector3.zero;
        Transform anchor = mpOwner.GetAnchor(8);
        ori_pos = anchor.position;
        // The arrow starts from the same point OnDown used for the effects: half the owner's
        // height above anchor 8.
        ori_pos.y += mpOwner.GetHeight() / 2;

        Vector3 dir = pos - ori_pos;

        //防止随机方向
        if (mpOwner.GetPhase() == AIPhase.Idle)
        {
            // Facing uses the full 3D vector; z is dropped afterwards only for the arrow's
            // screen-plane rotation.
            mpOwner.SetDirection(dir);
        }
        dir.z = 0;

        float angle = 0;
        // Turns the unsigned angle from Vector3.Angle into a z rotation. Example: dir (0,-100)
        // gives 90 from right with y below zero, so -90; dir (-100,100) gives 45 from left with y
        // at or above zero, so 135.
        if (dir.x >= 0)
        {
            angle = Vector3.Angle(Vector3.right, dir);
            if (dir.y >= 0)
            {
                mDirEffTrans.rotation = Quaternion.Euler(0, 0, angle);
            }
            else
            {
                mDirEffTrans.rotation = Quaternion.Euler(0, 0, -angle);
            }
        }
        else
        {
            angle = Vector3.Angle(Vector3.left, dir);
            if (dir.y >= 0)
            {
                mDirEffTrans.rotation = Quaternion.Euler(0, 0, 180 - angle);
            }
            else
            {
                mDirEffTrans.rotation = Quaternion.Euler(0, 0, 180 + angle);
            }
        }

        Vector3 scale = Vector3.zero;

        // The arrow's x scale grows with distance at 320 units per unit of scale, so a 640 unit
        // offset gives scale 2.
        scale.Set(dir.magnitude / 320, 1, 1);
        mDirEffTrans.localScale = scale;
        mDirEffTrans.gameObject.SetActive(true);
        Events.msInst.DispatchEvent(enumGameEvent.GE_DirEfxEoD, true);
    }

    public void PointToNull()
    {
        // Pointer left any target: hides the arrow and marker and drops back to state 0, so
        // releasing now issues no command.
        if (mbOn)
        {
            mDirEffTrans.gameObject.SetActive(false);
            mPointEffTrans.gameObject.SetActive(false);
            mnPickState = 0;
            Events.msInst.DispatchEvent(enumGameEvent.GE_DirEfxEoD, false);
        }
    }

    /// <summary>
    /// While off, OnDown, OnUp, OnCancel, PointTo and PointToNull do nothing; effects already
    /// showing stay as they are.
    /// </summary>
    public void SwitchM(bool on) { mbOn = on; }

    /// <summary>
    /// 说一段话
    /// </summary>
    /// <param name="tp">说话类型</param>
    /// <param name="delay">延迟时间</param>
    public void Speak(int tp, float delay)
    {
        // Calling again before the delay ends replaces the pending bubble and restarts its
        // countdown.
        mnSpeakType = tp;
        msSpeakText = string.Empty;
        mfSpeakAccu = delay;
    }

    public void Speak(string text, float delay)
    {
        // A type of -1 makes UpdateDisp show this text instead of picking a configured
        // conversation.
        msSpeakText = text;
        mnSpeakType = -1;
        mfSpeakAccu = delay;
    }

    public void Hide()
    {
        if (mBloodTip != null)
        {
            mBloodTip.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (mBloodTip != null)
        {
            mBloodTip.gameObject.SetActive(true);
        }
    }

    public void Dispose()
    {
        mbDisposed = true;

        mpOwner = null;

        mProp = null;

        mToActor = null;

        if (mESFlash != null)
        {
            // The load callback is cleared before unloading so it cannot run against the owner
            // reference nulled above.
            mESFlash.loadcomplete = null;
            Effect.UnLoad(mESFlash);

            mESFlash = null;
        }

        if (mpDirEffect != null)
        {
            Effect.UnLoad(mpDirEffect);
            mpDirEffect = null;
        }
        mDirEffTrans = null;

        if (mpPointEffect != null)
        {
            Effect.UnLoad(mpPointEffect);
            mpPointEffect = null;
        }
        mPointEffTrans = null;

        if (mpPickEffect != null)
        {
            Effect.UnLoad(mpPickEffect);
            mpPickEffect = null;
        }
        mPickEffTrans = null;

        if (mBloodTip != null)
        {
            Object.Destroy(mBloodTip.gameObject);
            mBloodTip = null;
        }

        if (mAllNums != null)
        {
            for (int i = 0; i < mAllNums.Count; i++)
            {
                // Active numbers go back to the pool rather than being destroyed.
                Battle.msInst.ReturnUnit(mAllNums[i]);
            }

            mAllNums.Clear();
            mAllNums = null;
        }
        
        if (mKeyFrames != null)
        {
            mKeyFrames.Clear();
            mKeyFrames = null;
        }
        if (mWords != null)
        {
            mWords.Clear();
            mWords = null;
        }
    }
}
