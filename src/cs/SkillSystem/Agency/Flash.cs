/*
 * Runs a dash phase. The attacker, and for several targets clone actors borrowed from the
 * attacker, appear next to targets, play the attack, and then withdraw. EnterStage gathers
 * targets, filters them into mFlashs by the skill's dir mode, and borrows or creates the clones it
 * needs. Three timer callbacks then run in turn. FlashTimer1 places the attacker and clones beside
 * their targets after the wind-up animation. FlashTimer2 calls FlashOver, which notifies the
 * IFlashOver owner and starts the attack animation. FlashTimer3 restores the attacker and returns
 * the clones. Break cancels any pending step and jumps to the restore.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlashTo : IFlashTo
{
    protected IFlashOver mFlashOver;
    protected SkillDB mSkillDB;
    protected ISkill pSkill;

    protected GameTimerCallBack mFlashTimer1;
    protected GameTimerCallBack mFlashTimer2;
    protected GameTimerCallBack mFlashTimer3;

    /// <summary>
    /// True from EnterStage until FlashTimer3; InBreakable reports it, and Break does nothing
    /// unless it is set.
    /// </summary>
    private bool mbInFlash;
    private Actor mAttacker;
    private Actor mSelActor;
    private Vector3 mSelPos;
    /// <summary>
    /// Position and facing are saved here so FlashTimer3 can put the attacker back.
    /// </summary>
    private Vector3 mOriPos;
    private Vector3 mOriDir;
    private List<Actor> mPortrs = new List<Actor>();
    private List<Actor> mTargets = new List<Actor>();
    private List<Actor> mFlashs = new List<Actor>();
    
    public FlashTo(IFlashOver fo, ISkill skill, SkillDB skilldb)
    {
        mFlashOver = fo;
        pSkill = skill;
        mSkillDB = skilldb;

        // The callbacks are created only when a Timer instance exists; the later steps use them
        // without checking.
        if (Timer.msInst != null)
        {
            mFlashTimer1 = new GameTimerCallBack(FlashTimer1);
            mFlashTimer2 = new GameTimerCallBack(FlashTimer2);
            mFlashTimer3 = new GameTimerCallBack(FlashTimer3); 
        }
    }
    public void EnterStage(Actor attacker, Actor selActor, Vector3 selPos)
    {
        mbInFlash = true;
        mAttacker = attacker;
        mSelActor = selActor;
        mSelPos = selPos;
        mOriDir = attacker.GetDirectionVec();
        mOriPos = mAttacker.GetPosition();

        mTargets.Clear();
        // With no selected actor, the targets come from the skill's cast stage.
        if (selActor == null)
        {
            mTargets.AddRange(pSkill.GetCastSkillStagePtr().FetchSkillTargets(attacker));
        }
        else
        {
            mTargets.Add(selActor);
        }
        mFlashs.Clear();
        int i = 0;
        // Back mode keeps a target that is behind the attacker, or in front and facing it, or in
        // front, facing away and more than one grid edge off (height ignored).
        if(mSkillDB.dir == (int)enumCastFixType.CFT_SpurtBack)
        {
            for (i = 0; i < mTargets.Count; i++)
            {
                if (mAttacker.IsFrontPos(mTargets[i].GetPosition()))
                {
                    if (mTargets[i].IsFrontPos(mAttacker.GetPosition()))
                    {
                        mFlashs.Add(mTargets[i]);
                    }
                    else if ((mAttacker.GetPositionIgnoreY() - mTargets[i].GetPositionIgnoreY()).magnitude > Scene.GridEdge)
                    {
                        mFlashs.Add(mTargets[i]);
                    }
                }
                else
                {
                    mFlashs.Add(mTargets[i]);
                }
            }
        }
        else if (mSkillDB.dir == (int)enumCastFixType.CFT_SpurtLateral ||
                    mSkillDB.dir == (int)enumCastFixType.CFT_SpurtSkillPoint)
        {
            for (i = 0; i < mTargets.Count; i++)
            {
                if (mAttacker.IsFrontPos(mTargets[i].GetPosition()))
                {
                    if (mTargets[i].IsFrontPos(mAttacker.GetPosition()))
                    {
                        if ((mAttacker.GetPositionIgnoreY() - mTargets[i].GetPositionIgnoreY()).magnitude > Scene.GridEdge)
                        {
                            mFlashs.Add(mTargets[i]);
                        }
                    }
                    else
                    {
                        mFlashs.Add(mTargets[i]);
                    }
                }
                else
                {
                    mFlashs.Add(mTargets[i]);
                }
            }
        }

        mPortrs.Clear();
        if (mSkillDB.dir != (int)enumCastFixType.CFT_SpurtSkillPoint)
        {
            // If some targets were filtered out, the attacker stays put and every flashing target
            // needs a clone: 4 targets with 3 flashing gives 3 clones. If all targets flash, the
            // attacker covers one: 3 of 3 gives 2. With no targets the count is -1 and the loop
            // never runs.
            int cnt = mTargets.Count > mFlashs.Count ? mFlashs.Count : mFlashs.Count - 1;
            for (i = 0; i < cnt; i++)
            {
                // A pooled clone from the attacker is reused first; only when none is available
                // does ActorMgr create one.
                Actor actor = mAttacker.BorrowPortr();
                if (actor != null)
                {
                    mPortrs.Add(actor);
                }
                else
                {
                    mPortrs.Add(ActorMgr.msInst.CreatePortr(attacker));
                }
            }
        }
        if (mFlashs.Count > 0)
        {
            Audio.msInst.PlayAudioEffect("bl_efx_nengliangmaichong");
            attacker.PlayAnimation(AnimType.An_Skill2_1, false, 1f);
            // FlashTimer1 waits for the wind-up animation to finish. With nothing to flash, the
            // sequence continues at once.
            Timer.msInst.CallBack(mFlashTimer1, attacker.GetAnimationLength(AnimType.An_Skill2_1), UTMode.Comm);
        }
        else
        {
            FlashTimer1();
        }
    }

    private void FlashTimer1()
    {
        if (mFlashs.Count > 0)
        {
            Vector3 pos = Vector3.zero;
            if (mSkillDB.dir != (int)enumCastFixType.CFT_SpurtSkillPoint)
            {
                int j = 0; 
                bool takeAttacker = false;
                // When some targets stay unflashed, the attacker dashes in place and clones take
                // every flashing target. takeAttacker being true means the attacker itself is no
                // longer free to move.
                if (mTargets.Count > mFlashs.Count)
                {
                    mAttacker.PlayAnimation(AnimType.An_Skill2_2, false, 1f); 
                    takeAttacker = true;
                }

                for (int i = 0; i < mTargets.Count; i++)
                {
                    if (mTargets[i] != null && mFlashs.Contains(mTargets[i]))
                    {
                        if (mSkillDB.dir == (int)enumCastFixType.CFT_SpurtBack)
                        {
                            // In back mode the x part of the target's facing is mirrored before
                            // stepping one grid edge from the target. Other modes step along the
                            // facing unchanged, so a target facing (0,0,1) gets a spot one grid
                            // edge in front of it.
                            pos = mTargets[i].GetDirectionVec();
                            pos.x *= -1; 
                            pos = mTargets[i].GetPosition() + pos * Scene.GridEdge;
                        }
                        else
                        {
                            pos = mTargets[i].GetDirectionVec();
                            pos = mTargets[i].GetPosition() + pos * Scene.GridEdge;
                        }
                        if (takeAttacker)
                        {
                            mPortrs[j].PlayAnimation(AnimType.An_Skill2_2, false, 1f);
                            mPortrs[j].SetPosition(pos);
                            // Each clone is turned to face the target it was placed beside.
                            mPortrs[j].SetDirection(mTargets[i].GetPosition() - pos);
                            mPortrs[j].Show();
                            j++;
                        }
                        else
                        {
                            mAttacker.PlayAnimation(AnimType.An_Skill2_2, false, 1f);
                            mAttacker.SetPosition(pos);
                            mAttacker.SetDirection(mTargets[i].GetPosition() - pos);
                            takeAttacker = true;
                        } 
                    }
                }
            }
            else
            {
                // Skill-point mode uses only the first flashing target in list order and moves the
                // attacker through the scene. No clones are involved.
                for (int i = 0; i < mTargets.Count; i++)
                {
                    if (mTargets[i] != null && mFlashs.Contains(mTargets[i]))
                    {
                        pos = mTargets[i].GetDirectionVec();
                        pos = mTargets[i].GetPosition() + pos * Scene.GridEdge;
                        mAttacker.PlayAnimation(AnimType.An_Skill2_2, false, 1f);
                        Scene.msInst.UptPos(mAttacker, pos);
                        mAttacker.SetDirection(mTargets[i].GetPosition() - pos);
                        break;
                    }
                }
            }
            // FlashTimer2 waits for the length of the dash animation.
            Timer.msInst.CallBack(mFlashTimer2, mAttacker.GetAnimationLength(AnimType.An_Skill2_2), UTMode.Comm);
        }
        else
        {
            FlashTimer2();
        }
    }
    
    private void FlashTimer2()
    {
        FlashOver();
    }

    /// <summary>
    /// The owner is notified first, and then the clones start the attack animation. If atkanim is 0
    /// there is no wait, and the restore step runs at once.
    /// </summary>
    public void FlashOver()
    {
        mFlashOver.FlashOver(mAttacker, mSelActor, mSelPos);
        for (int i = 0; i < mPortrs.Count; i++)
        {
            mPortrs[i].PlayAnimation((AnimType)mSkillDB.atkanim, false, 1f);
        }
        if (mSkillDB.atkanim > 0)
        {
            Timer.msInst.CallBack(mFlashTimer3, mAttacker.GetAnimationLength((AnimType)mSkillDB.atkanim), UTMode.Comm);
        }
        else
        {
            FlashTimer3();
        }
    }

    private void FlashTimer3() 
    {
        mbInFlash = false;
        // Skill-point mode leaves the attacker where it dashed to; every other mode puts it back
        // at the saved position and facing.
        if (mSkillDB.dir != (int)enumCastFixType.CFT_SpurtSkillPoint)
        {
            mAttacker.SetPosition(mOriPos);
            mAttacker.SetDirection(mOriDir);
        }
        for (int i = 0; i < mPortrs.Count; i++)
        {
            if (mPortrs[i] != null)
            {
                mPortrs[i].Hide();
                // Clones are hidden and handed back to the attacker's pool, so the next EnterStage
                // can borrow them again.
                mAttacker.AddPortr(mPortrs[i]);
            }
        }
        mPortrs.Clear();
    }
    public bool InBreakable()
    {
        return mbInFlash;
    }
    /// <summary>
    /// All three callbacks are removed because it is not tracked which one is pending; then the
    /// restore runs right away.
    /// </summary>
    public void Break()
    {
        if (mbInFlash)
        {
            Timer.msInst.RmCallBack(mFlashTimer1);
            Timer.msInst.RmCallBack(mFlashTimer2);
            Timer.msInst.RmCallBack(mFlashTimer3); 
            FlashTimer3();
        }
    }
}
