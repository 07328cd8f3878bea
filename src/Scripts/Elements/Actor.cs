/*
 * Models one battle unit as a Unity component. It ties a shared Property stat block to per-actor
 * status (AStat), display (ADisp), buff (ABuff) and AI (IAI) helpers, and to a Spine skeleton.
 * Awake builds the animation-name table and pools, one of InitActor, InitPortr or InitClone sets
 * identity and builds helpers, Start hands over the resource path, and OnResObjectLoadCompleted
 * wires skeleton, anchor, facing, collider and layer. Each frame Update runs focus time, MP regen,
 * AI, buffs and clone lifetime, while Hurt, Die and Revival move HP and state and report through
 * Events and ActorMgr. Each actor can own pooled portrait actors and clone actors, and clones
 * point back to their master; Dispose and OnDestroy tear all of this down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Actor : Entity
{
    /// <summary>
    /// Starts as An_Unknown, so the first PlayAnimation call with any mapped type passes its
    /// "animation changed" check.
    /// </summary>
    private AnimType mCurAnim = AnimType.An_Unknown;

    // base
    private uint mnEntityId;
    /// <summary>
    /// Stat block read by most getters; it is assigned only by the Init methods and nulled in
    /// OnDestroy, so those getters need it to be present.
    /// </summary>
    private Property mProperty;
    private Grid mGridAt;
    /// <summary>
    /// Current facing, kept in step with the display rotation and the anchor by SetDirection.
    /// </summary>
    private AHeadDir mCurDir;
    /// <summary>
    /// Facing held just before the last change, or the first facing set when the actor started from
    /// None.
    /// </summary>
    private AHeadDir mOriDir;

    /// <summary>
    /// Set first thing in Dispose; Update does nothing once it is true.
    /// </summary>
    private bool mbDisposed;

    private Vector3 mCachePos; //缓存位置，防止对象被Destory后访问其transform发生空指针问题
    /// <summary>
    /// Hero stand point; monsters have none, and GetStandPos returns their live position instead.
    /// </summary>
    private Vector3 mStandPos;

    /// <summary>
    /// The four helpers are created only in InitComp, so portrait actors have none of them and
    /// every null guard on them matters.
    /// </summary>
    private AStat mAStat;
    private ADisp mADisp;
    private IAI mAI;
    /// <summary>
    /// AI code given at init; besides choosing the AI class it is read by AtStandPos, GetView,
    /// ResetDir and the collider setup.
    /// </summary>
    private int mnAI;
    private ABuff mABuff;

    /// <summary>
    /// Single callback raised by Die on the non-revival path and by Disappear; OnDestroy clears it.
    /// </summary>
    public Action<Actor> mListener_Die;
    // 变身后的怪物id
    public int mnTransId;

    // spine
    private Dictionary<AnimType,string> mAnims;
    /// <summary>
    /// Found on the loaded display object; it stays null until loading completes, which is why most
    /// animation helpers guard it.
    /// </summary>
    private SkeletonAnimation mSkeletonAnimation;
    /// <summary>
    /// Attach points from the loaded display (foot, body, head); it is null until loading
    /// completes.
    /// </summary>
    private Anchor mAnchor;

    // others
    private float mfRestoreAccum;
    /// <summary>
    /// Scratch vectors reused by the IgnoreY getters; Vector3 is a struct, so callers receive
    /// copies.
    /// </summary>
    private Vector3 mPosIgnoreY;
    private Vector3 mStandPosIgnoreY;

    /// <summary>
    /// Set by BattleOver; it freezes regen, AI, buffs and clone timers in Update and blocks hurt
    /// for non-clone actors.
    /// </summary>
    private bool mbOver;

    // res purpose
    private float mfFocus;
    /// <summary>
    /// CA_Portr from InitPortr, CA_Logic from InitClone; InitActor leaves the default value.
    /// </summary>
    private CAType mCAType;
    /// <summary>
    /// True only while a CA_Logic clone is attached; it gates both Update and Hurt for clones.
    /// </summary>
    private bool mbLogicUsing;

    // portraits
    private List<Actor> mPortrs;
    // clones
    private List<Actor> mClones;
    // master
    private Actor mMaster;
    /// <summary>
    /// Seconds a clone has left before it returns itself to mMaster; set by ResetClone and counted
    /// down in Update.
    /// </summary>
    private float mfCloneLife;

    #region Unity

    public Actor()
        : base()
    {

    }

    /// <summary>
    /// Builds the per-instance AnimType-to-Spine-name table and the empty pools here, so AddPortr
    /// and AddClone work before any Init call.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        mStandPos = Vector3.zero;

        mbOver = false;

        // The table is per instance so that InitClone can swap the move animation name for one
        // actor only.
        mAnims = new Dictionary<AnimType, string>();

        mAnims.Add(AnimType.An_Idle, "idle");
        mAnims.Add(AnimType.An_Move, "move");

        mAnims.Add(AnimType.An_Attack1, "attack1");
        mAnims.Add(AnimType.An_Attack2, "attack2");
        mAnims.Add(AnimType.An_Attack3, "attack3");

        mAnims.Add(AnimType.An_Skill1, "skill1");
        mAnims.Add(AnimType.An_Skill1_1, "skill1_1");
        mAnims.Add(AnimType.An_Skill1_2, "skill1_2");

        mAnims.Add(AnimType.An_Skill2, "skill2");
        mAnims.Add(AnimType.An_Skill2_1, "skill2_1");
        mAnims.Add(AnimType.An_Skill2_2, "skill2_2");

        mAnims.Add(AnimType.An_Skill3, "skill3");

        mAnims.Add(AnimType.An_BeHit1, "hit1");
        mAnims.Add(AnimType.An_BeHit2, "hit2");
        mAnims.Add(AnimType.An_BeHit3, "hit3");
        mAnims.Add(AnimType.An_Dead, "dead");

        mAnims.Add(AnimType.An_Cheer, "cheer");
        mAnims.Add(AnimType.An_Dizzy, "swim");
        mAnims.Add(AnimType.An_Fall, "fall");
        mAnims.Add(AnimType.An_Fly, "fly");
        mAnims.Add(AnimType.An_Standup, "standup");
        mAnims.Add(AnimType.An_Jump, "jump");
        mAnims.Add(AnimType.An_Chong, "chong");

        mAnims.Add(AnimType.An_Empty, string.Empty);

        mPortrs = new List<Actor>();
        mClones = new List<Actor>();
    }

    /// <summary>
    /// The resource path reaches the base Entity here only if an Init call already set mProperty; a
    /// property assigned after Start misses this call.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (mProperty != null)
        {
            SetResPath(mProperty.msResPath);
        }
    }

    #endregion

    #region Init

    /// <summary>
    /// Sets up a full battle actor: the stat block is initialised, facing is reset to None so the
    /// first SetDirection records it as the original too, and then the helpers are built.
    /// </summary>
    public void InitActor(uint entityid, Property prop, int ai)
    {
        mnEntityId = entityid;
        mProperty = prop;
        mnAI = ai;

        mProperty.Init(true);

        // set orientation
        mOriDir = AHeadDir.None;
        mCurDir = mOriDir;

        // member components
        InitComp(mnAI);
    }

    /// <summary>
    /// Portraits get identity and facing only: no helpers and no AI, so members that call mAI or
    /// mADisp directly need a fully initialised actor.
    /// </summary>
    public void InitPortr(uint entityid, Property prop, int ai)
    {
        mnEntityId = entityid;
        mProperty = prop;

        mCAType = CAType.CA_Portr;

        // set orientation
        mOriDir = AHeadDir.None;
        mCurDir = mOriDir;
    }

    /// <summary>
    /// Clones copy the master's BM mode after InitComp, because SetBM goes through the mAI that
    /// InitComp creates.
    /// </summary>
    public void InitClone(Actor master, uint entityid, Property prop, int ai)
    {
        mMaster = master;

        mnEntityId = entityid;
        mProperty = prop;

        mCAType = CAType.CA_Logic;
        mnAI = ai;
        // set orientation
        mOriDir = AHeadDir.None;
        mCurDir = mOriDir;

        // member components
        InitComp(mnAI);

        // BM
        this.SetBM(master.GetBM());

        if (this.IsAirForce())
        {
            // Clones with location 4 use the "move2" clip for moving; this overrides only this
            // actor's table.
            mAnims[AnimType.An_Move] = "move2";
        }
    }

    /// <summary>
    /// Chooses the AI by code and camp. The hero codes are tested before camp: ai 100 or 101 gives
    /// HeroAttackAI with view 2048, even for a monster. A monster with ai 5 gets MonsterDefenseAI
    /// with view 4096, ai 3 gets MonsterFoolAI, and any other code gets MonsterPassAI. A
    /// non-monster with ai 5 gets HeroDefenseMultiMapAI, and any other code gets HeroDefenseAI.
    /// </summary>
    private void InitComp(int ai)
    {
        mAStat = new AStat(this);
        mADisp = new ADisp(this);
        mABuff = new ABuff(this);

        if (ai == 100 || ai == 101)
        {
            mProperty.mnView = 2048;
            mAI = new HeroAttackAI(this);
        }
        else if (IsMonster())
        {
            if (ai == 5)
            {
                mProperty.mnView = 4096;
                mAI = new MonsterDefenseAI(this);
            }
            else if (ai == 3)
            {
                mAI = new MonsterFoolAI(this);
            }
            else
            {
                mAI = new MonsterPassAI(this);
            }
        }
        else
        {
            if (ai == 5)
            {
                mAI = new HeroDefenseMultiMapAI(this);
            }
            else
            {
                mAI = new HeroDefenseAI(this);
            }

            // Non-monster codes 1 and 2 keep the view from the property; every other non-monster
            // code gets 2048, so a hero with ai 5 gets 2048.
            if (ai != 1 && ai != 2)
            {
                mProperty.mnView = 2048;
            }
        }
    }

    #endregion

    #region Resource restore

    /// <summary>
    /// Pool insert; null and duplicate entries are ignored.
    /// </summary>
    public void AddPortr(Actor portr)
    {
        if (portr != null && !mPortrs.Contains(portr))
        {
            mPortrs.Add(portr);
        }
    }

    /// <summary>
    /// Takes the oldest portrait out of the pool and parks it at (-1000,0,0), the same point used
    /// for portraits after loading. The caller then owns it; it returns to the pool only through
    /// AddPortr.
    /// </summary>
    public Actor BorrowPortr()
    {
        if (mPortrs.Count > 0)
        {
            Actor target = mPortrs[0];
            mPortrs.RemoveAt(0);
            target.SetPosition(Vector3.left * 1000);
            return target;
        }

        return null;
    }

    public void AddClone(Actor clone)
    {
        if (clone != null && !mClones.Contains(clone))
        {
            mClones.Add(clone);
        }
    }

    /// <summary>
    /// Returns the first clone whose resource id matches, whether or not it is in use, and leaves
    /// it in the pool; returns null when nothing matches.
    /// </summary>
    public Actor BorrowClone(int resid)
    {
        for (int i = 0; i < mClones.Count; ++i)
        {
            if (mClones[i].GetResId() == resid)
            {
                return mClones[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Acts only on clones in use, and Detach clears that flag, so a second return of the same
    /// clone does nothing. The clone is put back in the pool and taken off the grid and manager. It
    /// is then hidden, its skill stopped, its anchor detached and its buffs cleared.
    /// </summary>
    public void ReturnClone(Actor clone)
    {
        if (clone != null && clone.IsLU())
        {
            if (!mClones.Contains(clone))
            {
                mClones.Add(clone);
            }

            clone.Detach();
            clone.Hide();
            clone.AbortSkill();

            Anchor anchor = clone.GetAnchor();
            ABuff abuff = clone.GetABuff();

            if (anchor != null)
            {
                anchor.Detach();
            }

            if (abuff != null)
            {
                abuff.Clear();
            }
        }
    }

    /// <summary>
    /// Highest current HP among clones in use, or 0 if none; for example, in-use clones at 120 and
    /// 300 give 300.
    /// </summary>
    private float FilterCloneHp()
    {
        float maxhp = 0f;

        // get max hp
        for (int i = 0; i < mClones.Count; ++i)
        {
            if(mClones[i] != null
               && mClones[i].IsLU()
               && mClones[i].GetHp() > maxhp)
            {
                maxhp = mClones[i].GetHp();
            }
        }

        return maxhp;
    }

    /// <summary>
    /// ReturnClone skips clones not in use, and every entry is already pooled, so the list does not
    /// change while this loop runs.
    /// </summary>
    private void ReturnAllClones()
    {
        for(int i = 0; i < mClones.Count; ++i)
        {
            this.ReturnClone(mClones[i]);
        }
    }

    #endregion

    #region Common

    /// <summary>
    /// Marks a clone as in use before it is placed. The current position becomes the stand point,
    /// which for heroes also calls HeroAI.UptBack, so mAI must exist. The actor is then inserted
    /// into the Scene and registered with ActorMgr.
    /// </summary>
    public void Attach()
    {
        if (mCAType == CAType.CA_Logic)
        {
            mbLogicUsing = true;
        }

        this.SetStandPos(this.GetPosition());

        Scene.msInst.InsertActor(this, this.GetPosition());
        ActorMgr.msInst.AttachActor(this); //放置到ActorMgr中
    }

    /// <summary>
    /// Reverse of Attach: clears the in-use flag for clones, leaves the grid cell if one is set,
    /// and unregisters from ActorMgr.
    /// </summary>
    public void Detach()
    {
        if (mCAType == CAType.CA_Logic)
        {
            mbLogicUsing = false;
        }

        if (mGridAt != null)
        {
            mGridAt.RemoveActor(this);
        }

        ActorMgr.msInst.DetachActor(this); //从ActorMgr中摘除
    }

    /// <summary>
    /// Only clones take the lifetime; every actor is still sent to the Born phase.
    /// </summary>
    public void ResetClone(float persist)
    {
        if (mCAType == CAType.CA_Logic)
        {
            mfCloneLife = persist;
        }

        this.SetPhase(AIPhase.Born);
    }

    #endregion

    #region Gets

    /// <summary>
    /// mADisp is null for portraits, hence the guard; Show mirrors this.
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        if (mADisp != null)
        {
            mADisp.Hide();
        }
    }

    public override void Show()
    {
        base.Show();

        if (mADisp != null)
        {
            mADisp.Show();
        }
    }

    public bool IsLU()
    {
        return mbLogicUsing;
    }

    public Transform GetTrans()
    {
        return mTrans;
    }

    /// <summary>
    /// Reads through mAnchor, which exists only after the display resource has loaded.
    /// </summary>
    public Transform GetAnchor(int anchor)
    {
        return mAnchor.GetAnchor(anchor);
    }

    public Anchor GetAnchor()
    {
        return mAnchor;
    }

    public uint GetEntityId()
    {
        return mnEntityId;
    }

    /// <summary>
    /// Key that BorrowClone matches on.
    /// </summary>
    public int GetResId()
    {
        return mProperty.mnResId;
    }

    public Property GetProperty()
    {
        return mProperty;
    }

    public ActorCamp GetActorCamp()
    {
        return mProperty.mAC;
    }

    public ActorProf GetActorProf()
    {
        return mProperty.mActorProf;
    }

    public int GetStars()
    {
        return mProperty.mnStar;
    }

    public int GetNAI()
    {
        return mnAI;
    }

    #endregion

    /// <summary>
    /// Needs mAI; clones copy this mode from their master, and GetView tests its lowest bit.
    /// </summary>
    public void SetBM(int bmmode)
    {
        mAI.SetBM(bmmode);
    }

    public int GetBM()
    {
        return mAI.GetBM();
    }

    /// <summary>
    /// Monsters have no separate stand point, so the request moves them directly. For heroes the
    /// point is stored and the AI cast to HeroAI; that cast throws InvalidCastException if the AI
    /// is not a HeroAI.
    /// </summary>
    public void SetStandPos(Vector3 pos)
    {
        if(IsMonster())
        {
            SetPosition(pos);
        }
        else
        {
            mStandPos = pos;

            ((HeroAI)mAI).UptBack();
        }
    }

    public void ForceBack()
    {
        ((HeroAI)mAI).ForceBack();
    }

    /// <summary>
    /// Only own-side heroes move on; the others ignore the call.
    /// </summary>
    public void Trans2Next()
    {
        if(IsSelfHero())
        {
            ((HeroAI)mAI).Trans2Next();
        }
    }

    public void SetBornDelay(float delay)
    {
        mAI.SetBornDelay(delay);
    }

    /// <summary>
    /// Movement means one of four AI phases: Adjust, Ahead, Back or BRule.
    /// </summary>
    public bool InMoving()
    {
        AIPhase phase = this.GetPhase();
        return phase == AIPhase.Adjust || phase == AIPhase.Ahead || phase == AIPhase.Back || phase == AIPhase.BRule;
    }

    /// <summary>
    /// AI code 5 always counts as in place. Otherwise the actor must be within 0.2 units (squared
    /// 0.04): 0.15 off gives 0.0225 and true, 0.25 off gives 0.0625 and false.
    /// </summary>
    public bool AtStandPos()
    {
        if(mnAI == 5)
        {
            return true;
        }

        return Vector3.SqrMagnitude(this.GetStandPos() - this.GetPosition()) < 0.04f;
    }

    public Vector3 GetStandPos()
    {
        if (IsMonster())
        {
            return GetPosition();
        }

        return mStandPos;
    }

    /// <summary>
    /// Projects the stand point onto the actor's movement plane: Scene.AirHeight for location 4, 0
    /// otherwise. Distances between actors in the same layer then ignore height.
    /// </summary>
    public Vector3 GetStandPosIgnoreY()
    {
        mStandPosIgnoreY = GetStandPos();

        if (this.IsAirForce())
        {
            mStandPosIgnoreY.y = Scene.AirHeight;
        }
        else
        {
            mStandPosIgnoreY.y = 0f;
        }

        return mStandPosIgnoreY;
    }

    /// <summary>
    /// Unlike GetPosition, this writes to mTrans with no null check.
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
        mTrans.position = pos;
    }

    /// <summary>
    /// Refreshes the cache while the transform exists; after the object is destroyed, the last
    /// known position is returned.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (mTrans != null)
        {
            mCachePos = mTrans.position;
        }

        return mCachePos;
    }

    public Vector3 GetPositionIgnoreY()
    {
        mPosIgnoreY = GetPosition();

        if(this.IsAirForce())
        {
            mPosIgnoreY.y = Scene.AirHeight;
        }
        else
        {
            mPosIgnoreY.y = 0f;
        }

        return mPosIgnoreY;
    }

    /// <summary>
    /// Rotates only the display object, not the root, so scale and placement on mTrans are kept;
    /// the call is ignored before loading.
    /// </summary>
    public void SetRotation(Quaternion rot)
    {
        if (mDisplayGO != null)
        {
            mDisplayGO.transform.rotation = rot;
        }
    }

    public void SetGrid(Grid grid)
    {
        mGridAt = grid;
    }

    public Grid GetGrid()
    {
        return mGridAt;
    }

    /// <summary>
    /// Compares against mCachePos, which only GetPosition refreshes, not the live transform. Left
    /// and None count as facing left: facing Right at x=2, a point at x=3 is in front.
    /// </summary>
    public bool IsFrontPos(Vector3 pos)
    {
        if(mCurDir == AHeadDir.Right)
        {
            return pos.x > mCachePos.x;
        }
        else
        {
            return pos.x < mCachePos.x;
        }
    }

    /// <summary>
    /// None yields the right vector here, while IsFrontPos and GetDirectionRot treat None as left.
    /// </summary>
    public Vector3 GetDirectionVec()
    {
        if(mCurDir == AHeadDir.Left)
        {
            return Vector3.left;
        }
        else
        {
            return Vector3.right;
        }
    }

    public Quaternion GetDirectionRot()
    {
        if(mCurDir == AHeadDir.Right)
        {
            return Quaternion.Euler(0, 0, 0);
        }
        else
        {
            return Quaternion.Euler(0, 180, 0);
        }
    }
    
    /// <summary>
    /// 获取朝向
    /// </summary>
    public AHeadDir GetDirection()
    {
        return mCurDir;
    }

    public AHeadDir GetOriDirection()
    {
        return mOriDir;
    }

    /// <summary>
    /// A zero x component keeps the current facing.
    /// </summary>
    public void SetDirection(Vector3 dir)
    {
        if (dir.x > 0f)
        {
            SetDirection(AHeadDir.Right);
        }
        else if (dir.x < 0f)
        {
            SetDirection(AHeadDir.Left);
        }
        else
        {
            //do nothing
        }
    }

    /// <summary>
    /// From None, the first facing becomes both original and current; later changes store the old
    /// facing. For example, None to Right leaves ori=Right and cur=Right, then Left leaves
    /// ori=Right and cur=Left. Left (and None) mirror the display with 180 degrees of yaw, and the
    /// anchor is told the new facing.
    /// </summary>
    public void SetDirection(AHeadDir dir)
    {
        if (dir != mCurDir)
        {
            if(mCurDir == AHeadDir.None)
            {
                mOriDir = dir;
            }
            else
            {
                mOriDir = mCurDir;
            }

            mCurDir = dir;

            Quaternion rot = Quaternion.identity;

            if (mCurDir == AHeadDir.Right)
            {
                rot = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                rot = Quaternion.Euler(0, 180, 0);
            }

            SetRotation(rot);

            if(mAnchor != null)
            {
                mAnchor.SetDirection(dir);
            }
        }
    }

    /// <summary>
    /// 获取角度
    /// </summary>
    /// <returns></returns>
    public float GetCsAngle()
    {
        return mProperty.mfCSAngle;
    }

    public float GetCsScope()
    {
        return mProperty.mnCSScope;
    }

    /// <summary>
    /// 获取速度
    /// </summary>
    /// <returns></returns>
    public float GetSpeed()
    {
        return mProperty.mfSpeed;
    }

    public float GetRadius()
    {
        return mProperty.mfRadius;
    }

    /// <summary>
    /// World-space height from the foot anchor to the head anchor; needs the loaded anchor.
    /// </summary>
    public float GetHeight()
    {
        return mAnchor.head_st.position.y - mAnchor.foot_bg.position.y;
    }

    /// <summary>
    /// A monster with ai 5 uses mnView (4096 from InitComp), and other monsters use mnCSScope.
    /// Non-monsters use mnCSScope when bit 0 of the BM mode is set and mnView otherwise; for
    /// example BM 3 gives mnCSScope and BM 2 gives mnView.
    /// </summary>
    public int GetView()
    {
        if (IsMonster())
        {
            if (mnAI == 5)
            {
                return mProperty.mnView;
            }
            else
            {
                return mProperty.mnCSScope;
            }
        }

        int bm = mAI.GetBM();

        if ((bm & 1) != 0)
        {
            return mProperty.mnCSScope;
        }
        else
        {
            return mProperty.mnView;
        }
    }

    public int GetLocation()
    {
        return mProperty.mnLocation;
    }

    public bool IsAirForce()
    {
        return mProperty.mnLocation == 4;
    }

    /// <summary>
    /// True when both actors are location 4 or neither is; a null target gives false.
    /// </summary>
    public bool IsSameForce(Actor target)
    {
        if (target != null)
        {
            return this.IsAirForce() && target.IsAirForce()
                    || !this.IsAirForce() && !target.IsAirForce();
        }

        return false;
    }

    /// <summary>
    /// Monsters of type 2; Hurt raises GE_CampBehit for these.
    /// </summary>
    public bool IsMonsterCamp()
    {
        return this.IsMonster() && mProperty.mnType == 2;
    }

    /// <summary>
    /// 判断怪物是否Boss
    /// </summary>
    /// <returns></returns>
    public bool IsBoss()
    {
        return this.IsMonster() && mProperty.mnType == 1;
    }

    /// <summary>
    /// 判断怪物
    /// </summary>
    /// <returns></returns>
    public bool IsMonster()
    {
        return mProperty.mAC == ActorCamp.AC_Monster;
    }

    /// <summary>
    /// 判断自己方
    /// </summary>
    /// <returns></returns>
    public bool IsSelfHero()
    {
        return mProperty.mAC == ActorCamp.AC_SelfH;
    }

    /// <summary>
    /// 判断敌方
    /// </summary>
    /// <returns></returns>
    public bool IsOppositeHero()
    {
        return mProperty.mAC == ActorCamp.AC_OppositeH;
    }

    /// <summary>
    /// True only when both actors are own heroes, both opposite heroes or both monsters; a null
    /// target gives false.
    /// </summary>
    public bool IsSameCamp(Actor target)
    {
        if (target != null)
        {
            if (target.IsSelfHero() && this.IsSelfHero()
                || target.IsOppositeHero() && this.IsOppositeHero()
                || target.IsMonster() && this.IsMonster())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs once the display resource is ready, in a fixed order. The skeleton and anchor are found
    /// first, because the scale, facing, blood tip and ES flash all depend on them. Scale is
    /// applied only when it differs from 1. The ES flash is added only for actors with an ES skill
    /// and focus time. Collider, layer and portrait parking come last.
    /// </summary>
    protected override void OnResObjectLoadCompleted(UnityEngine.Object obj)
    {
        base.OnResObjectLoadCompleted(obj);

        mSkeletonAnimation = mDisplayGO.GetComponentInChildren<SkeletonAnimation>();
        mSkeletonAnimation.Reset();

        mAnchor = mDisplayGO.GetComponentInChildren<Anchor>();

        if (Mathf.Abs(mProperty.mfScale - 1f) > float.Epsilon)
        {
            Vector3 scale = Vector3.zero;
            scale.Set(mProperty.mfScale, mProperty.mfScale, mProperty.mfScale);
            mTrans.localScale = scale;
        }

        //放置到对应朝向
        ResetDir();

        if (mADisp != null)
        {
            mADisp.AddBloodTip(mAnchor.foot_bg);

            if (mProperty.mnES > 0 && mProperty.mfFocus > 0f)
            {
                mADisp.AddESFlash(mAnchor.body_bg);
            }
        }
            
        // Only the first BoxCollider found is touched. It is enabled for opposite heroes, monsters
        // and own heroes except ai 100, and disabled for everyone else.
        BoxCollider target = GetComponentInChildren<BoxCollider>();

        if (target != null)
        {
            if(IsSelfHero() && GetNAI() != 100)
            {
                target.enabled = true;
            }
            else if(IsOppositeHero())
            {
                target.enabled = true;
            }
            else if(IsMonster())
            {
                target.enabled = true;
            }
            else
            {
                target.enabled = false;
            }
        }

        ResetLayer();

        if(mCAType == CAType.CA_Portr)
        {
            SetPosition(Vector3.left * 1000);
        }
    }

    /// <summary>
    /// Own heroes face right and opposite heroes face left. Other actors with ai 3 face by grid
    /// column against half the column span: with mnColFrom 0 and mnColTo 10 the threshold is 5, so
    /// column 6 faces left and column 4 faces right. This path needs mGridAt to be set when loading
    /// completes.
    /// </summary>
    public void ResetDir()
    {
        if(IsSelfHero())
        {
            SetDirection(AHeadDir.Right);
        }
        else if(IsOppositeHero())
        {
            SetDirection(AHeadDir.Left);
        }
        else if(mnAI == 3)
        {
            if(mGridAt.GetCol() >= (Scene.mnColTo - Scene.mnColFrom)/2)
            {
                SetDirection(AHeadDir.Left);
            }
            else
            {
                SetDirection(AHeadDir.Right);
            }
        }
        else
        {
            SetDirection(AHeadDir.Left);
        }
    }

    /// <summary>
    /// Passes the time mode on to the AI and the skeleton; Update converts deltaTime through
    /// Timer.ToRT with the same mode, and Dispose resets the skeleton to Comm.
    /// </summary>
    public override void SetUTMode(UTMode utm)
    {
        base.SetUTMode(utm);

        if(mAI != null)
        {
            mAI.SetUTMode(utm);
        }

        if(mSkeletonAnimation != null)
        {
            mSkeletonAnimation.utmode = utm;
        }
    }

    public bool InFocus()
    {
        return mfFocus > 0f;
    }

    /// <summary>
    /// Ends focus at once and restores the layer; unlike expiry in Update or Die, no
    /// GE_ActorExitFocus event is raised.
    /// </summary>
    public void BreakFocus()
    {
        if(InFocus())
        {
            mfFocus = 0f;

            ResetLayer();
        }
    }

    /// <summary>
    /// Focus puts the whole hierarchy on "Light"; ResetLayer puts it back on "Monster" or "Hero" by
    /// camp.
    /// </summary>
    public void SetLayer()
    {
        Utility.SetLayer(gameObject, "Light");
    }

    public void ResetLayer()
    {
        if (IsMonster())
        {
            Utility.SetLayer(gameObject, "Monster");
        }
        else
        {
            Utility.SetLayer(gameObject, "Hero");
        }
    }

    #region update

    /// <summary>
    /// Clones tick only while attached; other actors always tick. Focus counts down first. Regen,
    /// AI, buffs and clone lifetime run only while alive and before battle over, but the display
    /// updates in every case.
    /// </summary>
    private void Update()
    {
        if(!mbDisposed)
        {
            float delta = Timer.ToRT(Time.deltaTime, mUTMode);
            bool bCanUpdate = mCAType == CAType.CA_Logic ? mbLogicUsing : true;

            if (bCanUpdate)
            {
                if (mfFocus > 0f)
                {
                    mfFocus -= delta;
                    if (mfFocus <= 0f)
                    {
                        ResetLayer();

                        Events.msInst.DispatchEvent(enumGameEvent.GE_ActorExitFocus, this);
                    }
                }

                if (!IsDead() && !mbOver)
                {
                    mfRestoreAccum += delta;
                    // At most one MP restore per frame and the remainder is carried over: three
                    // frames of 0.4s make 1.2, restore once and leave 0.2.
                    if (mfRestoreAccum >= 1f)
                    {
                        RestoreMp(1, mProperty.mfMpRstByTime);
                        mfRestoreAccum -= 1f;
                    }

                    if (mAI != null && mAI.IsAIOn())
                    {
                        mAI.UpdateAI(delta);
                    }

                    if (mABuff != null)
                    {
                        mABuff.UpdateBuff(delta);
                    }

                    // Only attached clones reach this. Once life drops below 0 the master's
                    // ReturnClone detaches the clone and clears mbLogicUsing, so the return
                    // happens once.
                    if (mbLogicUsing)
                    {
                        mfCloneLife -= delta;

                        if (mfCloneLife < 0f)
                        {
                            mMaster.ReturnClone(this);
                        }
                    }
                }
            }

            if (mADisp != null)
            {
                mADisp.UpdateDisp(delta);
            }
        }
    }

    #endregion

    /// <summary>
    /// The flag is set first so that Update stops. Helpers are disposed, pooled portraits and
    /// clones are disposed in turn, the actor leaves its grid and the animation table is dropped,
    /// so animation calls must not follow Dispose.
    /// </summary>
    public override void Dispose()
    {
        mbDisposed = true;

        if (mABuff != null)
        {
            mABuff.Dispose();
        }

        if (mADisp != null)
        {
            mADisp.Dispose();
        }

        if (mAnchor != null)
        {
            mAnchor.Dispose();
        }

        if (mAStat != null)
        {
            mAStat.Dispose();
        }

        if (mAI != null)
        {
            mAI.Dispose();
        }

        if (mSkeletonAnimation != null)
        {
            mSkeletonAnimation.utmode = UTMode.Comm;
        }

        if(mPortrs != null)
        {
            for (int i = 0; i < mPortrs.Count; ++i)
            {
                if (mPortrs[i] != null)
                {
                    mPortrs[i].Dispose();
                }
            }
            mPortrs.Clear();
        }

        if(mClones != null)
        {
            for (int i = 0; i < mClones.Count; ++i)
            {
                if (mClones[i] != null)
                {
                    mClones[i].Dispose();
                }
            }
            mClones.Clear();
        }

        if (mGridAt != null)
        {
            mGridAt.RemoveActor(this);
        }
        mGridAt = null;

        if (mAnims != null)
        {
            mAnims.Clear();
        }
        mAnims = null;

        base.Dispose();
    }

    /// <summary>
    /// Drops references after destruction; afterwards a pending DieDisplay callback finds mProperty
    /// null and falls back to removal by id only.
    /// </summary>
    protected override void OnDestroy()
    {
        mListener_Die = null;

        mSkeletonAnimation = null;
        mPortrs = null;
        mClones = null;
        mMaster = null;
        mProperty.Dispose();
        mProperty = null;
        
        mABuff = null;
        mADisp = null;
        mAnchor = null;
        mAStat = null;
        mAI = null;

        base.OnDestroy();
    }

    /// <summary>
    /// This and the following AI pass-throughs call mAI with no guard, so they need an actor built
    /// by InitActor or InitClone.
    /// </summary>
    public bool InBreakable()
    {
        return mAI.InBreakable();
    }

    public void BreakSkill()
    {
        mAI.BreakSkill();
    }

    public void AbortSkill()
    {
        mAI.AbortSkill();
    }

    public AIPhase GetPhase()
    {
        return mAI.GetPhase();
    }

    public void SetPhase(AIPhase phase)
    {
        mAI.SetPhase(phase);
    }

    public Actor GetTarget()
    {
        return mAI.GetTarget();
    }

    public void SwitchAI(bool on)
    {
        mAI.SwitchAI(on);
    }

    /// <summary>
    /// Tints the skeleton through a colour mask; the call is ignored until the skeleton has loaded.
    /// </summary>
    public void SetActorColor(Color32 color)
    {
        if(mSkeletonAnimation != null)
        {
            mSkeletonAnimation.SetColorMask(color);
        }
    }

    /// <summary>
    /// Sets mbOver so that Update stops AI and regen. Non-monster winners loop "cheer" when the
    /// skeleton has that clip and idle otherwise; losers and monsters loop idle.
    /// </summary>
    public void BattleOver(bool win)
    {
        mbOver = true;

        if(win && !IsMonster())
        {
            if(this.HasAnimation(mAnims[AnimType.An_Cheer]))
            {
                PlayAnimation(AnimType.An_Cheer, true);
            }
            else
            {
                PlayAnimation(AnimType.An_Idle, true);
            }
        }
        else
        {
            PlayAnimation(AnimType.An_Idle, true);
        }
    }

    public bool IsBattleOver()
    {
        return mbOver;
    }

    #region 控制动作

    /// <summary>
    /// Returns false without an AI; each Hit* method below is likewise ignored when mAI is null.
    /// </summary>
    public bool CheckBehitDisp(int disp)
    {
        if(mAI != null)
        {
            return mAI.CheckBehitDisp(disp);
        }

        return false;
    }

    public void HitBack(Vector3 dir, float dis)
    {
        if(mAI != null)
        {
            mAI.HitBack(dir, dis);
        }
    }

    public void HitShock(Vector3 dir, float dis)
    {
        if (mAI != null)
        {
            mAI.HitShock(dir, dis);
        }
    }

    public void HitThrow(Vector3 dir, float dis)
    {
        if (mAI != null)
        {
            mAI.HitThrow(dir, dis);
        }
    }

    public void HitFloat1(float dis)
    {
        if (mAI != null)
        {
            mAI.HitFloat1(dis);
        }
    }

    public void HitBeCatch(Actor attacker, Vector3 dir, float dis)
    {
        if (mAI != null)
        {
            mAI.HitBeCatch(attacker, dir, dis);
        }
    }

    public void HitFloat2(float dis, float astime)
    {
        if (mAI != null)
        {
            mAI.HitFloat2(dis, astime);
        }
    }

    /// <summary>
    /// Ignored after battle over. The AI decides from the hit clip's length whether to enter the
    /// hit state, and the clip plays only when it accepts.
    /// </summary>
    public void BehitState(bool broken, AnimType anim)
    {
        if (mAI != null && !this.IsBattleOver())
        {
            bool sta = mAI.Behit(broken, GetAnimationLength(anim));
            if(sta)
            {
                PlayAnimation(anim);
            }
        }
    }

    #endregion

    #region 自动动作   

    /// <summary>
    /// Player commands are ignored while dead, reviving or in the Enter phase; GE_PickTarget is
    /// raised only for a non-null target.
    /// </summary>
    public void Manual(Actor target)
    {
        if (!IsDead() && !IsRevival() && GetPhase() != AIPhase.Enter)
        {
            ((HeroAI)mAI).Manual(target);

            if (target != null)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_PickTarget, target);
            }
        }
    }

    public void Manual(Vector3 pos)
    {
        if (!IsDead() && !IsRevival() && GetPhase() != AIPhase.Enter)
        {
            ((HeroAI)mAI).Manual(pos);
        }
    }

    #endregion

    #region 指针状态

    /// <summary>
    /// Pressing works only on live actors, while release and cancel always reach the display so an
    /// open pointer can be closed; Die also calls OnCancel.
    /// </summary>
    public void OnDown()
    {
        if (!IsDead() && !IsRevival())
        {
            mADisp.OnDown();
        }
    }

    public void OnUp()
    {
        mADisp.OnUp();
    }

    public void OnCancel()
    {
        mADisp.OnCancel();
    }

    #endregion

    #region 指针显示

    public void PointTo(Actor target)
    {
        mADisp.PointTo(target);
    }

    public void PointTo(Vector3 pos)
    {
        mADisp.PointTo(pos);
    }

    public void PointToNull()
    {
        mADisp.PointToNull();
    }

    public void SwitchM(bool on)
    {
        mADisp.SwitchM(on);
    }
    #endregion

    #region Tips

    public void Speak(int tp, float delay)
    {
        mADisp.Speak(tp, delay);
    }

    public void Speak(string text, float delay)
    {
        mADisp.Speak(text, delay);
    }

    #endregion

    public void NotifyPos()
    {
        mAI.NotifyPos();
    }

    #region 生命

    /// <summary>
    /// Counts only for actors with an ES skill, and the threshold is the ES cost mfMpEs, not the
    /// cap: cost 100, cap 150 and current 120 give true.
    /// </summary>
    public bool IsMpFull()
    {
        if (mProperty.mnES > 0 && mProperty.mfMpCur >= mProperty.mfMpEs)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// MP is clamped to [0, mfMpMax], so a negative amount drains it. Own heroes raise GE_MpFull on
    /// every call while at or above the ES cost, not only when crossing it. The bw code marks the
    /// source (1 regen, 2 hurt, 3 kill bonus), and only 4 shows floating text.
    /// </summary>
    public void RestoreMp(int bw, float mp)
    {
        mProperty.mfMpCur = Mathf.Clamp(mProperty.mfMpCur + mp, 0f, mProperty.mfMpMax);

        if (IsSelfHero() && mProperty.mnES > 0 && mProperty.mfMpCur >= mProperty.mfMpEs)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_MpFull, this);
        }

        mADisp.TipMpUpt();

        if (bw == 4)
        {
            mADisp.RstMp(TNUType.rmp2, (int)mp);
        }
    }

    /// <summary>
    /// Clamped to [0, mfHpMax]; the shown number is the requested amount truncated, not the clamped
    /// gain.
    /// </summary>
    public void RestoreHp(float hp)
    {
        mProperty.mfHpCur = Mathf.Clamp(mProperty.mfHpCur + hp, 0f, mProperty.mfHpMax);
        mADisp.Heal(false, (int)hp);
    }

    public float GetMpProg()
    {
        return mADisp.GetMpProg();
    }

    public float GetHpProg()
    {
        return mADisp.GetHpProg();
    }

    public float GetHp()
    {
        return mProperty.mfHpCur;
    }

    /// <summary>
    /// Returns true only when this call kills the actor for good. Clones take hurt only while
    /// attached. Other actors take it only before battle over and from a live, non-null attacker.
    /// </summary>
    public bool Hurt(Actor attacker, bool bcrit, int hp)
    {
        bool bCanShow = mCAType == CAType.CA_Logic ? mbLogicUsing : (!this.IsBattleOver() && attacker != null && !attacker.IsDead());

        if (bCanShow)
        {
            // Negative damage becomes 0. A NoHurt buff forces 0, and otherwise at least 1 point
            // lands, so a 0-damage hit still costs 1 HP.
            hp = Mathf.Max(0, hp);

            if(this.CheckBuffEffect(_BEFlag.ES_NoHurt))
            {
                hp = 0;
            }
            else
            {
                hp = Math.Max(1, hp);
            }

            // MP gain scales with the damage share of max HP: rate 0.5, 200 damage and max 1000
            // give 1000*0.5*200/1000 = 100 MP.
            this.RestoreMp(2, 1000f * mProperty.mfMpRstByHurt * hp / mProperty.mfHpMax);

            // Raised for any type-2 actor, while GE_CampBehit below also needs the monster camp.
            if (mProperty.mnType == 2)
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_TotalBeHurt, hp);
            }

            mProperty.mfHpCur -= hp;

            // Passes the HP before the hit (current plus damage) and after it, so passive skills
            // can test for crossed thresholds; a result of 1 turns death into revival.
            int psq = CheckPSkill(TPSkill.Hp, mProperty.mfHpCur + hp, mProperty.mfHpCur);

            mADisp.Hurt(bcrit, hp);

            if (IsMonsterCamp())
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_CampBehit, this);
            }
            else if (this.IsSelfHero())
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_ActorBehit, this);
            }

            if (mProperty.mfHpCur <= 0f)
            {
                // The killer gets a flat 50 MP bonus (source code 3).
                if(attacker != null)
                {
                    attacker.RestoreMp(3, 50f);
                }

                if (mCAType == CAType.CA_Logic)
                {
                    mMaster.ReturnClone(this);
                    return false;
                }

                // A master with attached clones takes the highest clone HP instead of dying: HP of
                // -20 with clones at 120 and 300 becomes 300, and all clones are returned.
                float cloneHp = FilterCloneHp();

                if(cloneHp > 0f)
                {
                    mProperty.mfHpCur = cloneHp;

                    ReturnAllClones();

                    return false;
                }
                else
                {
                    Die(psq == 1);

                    return true;
                }
            }
        }

        return false;
    }

    private int CheckPSkill(TPSkill tp, float param1, float param2)
    {
        return mAI.CheckPSkill(tp, param1, param2);
    }

    /// <summary>
    /// Same clamping as RestoreHp, with the critical flag passed to the display.
    /// </summary>
    public void Heal(bool bcrit, int hp)
    {
        mProperty.mfHpCur = Mathf.Clamp(mProperty.mfHpCur + hp, 0f, mProperty.mfHpMax);
        mADisp.Heal(bcrit, hp);
    }

    public void Miss(bool bheal)
    {
        mADisp.Miss(bheal);
    }

    /// <summary>
    /// Ends focus with an exit event. With rev true, buffs are cleared and the actor enters the
    /// revival state without leaving the field. Otherwise it is marked dead, its display hidden and
    /// the dead clip played. Its removal is then scheduled for the clip's length in UTMode.Comm,
    /// and the die event and listener fire.
    /// </summary>
    public void Die(bool rev)
    {
        this.AbortSkill();

        mADisp.TipHpUpt();
        
        if(InFocus())
        {
            mfFocus = 0f;

            ResetLayer();

            Events.msInst.DispatchEvent(enumGameEvent.GE_ActorExitFocus, this);
        }

        if (rev)
        {
            mABuff.Clear();
            mAStat.SetState(ActorState.AS_Revival);
        }
        else
        {
            if (mAnchor != null)
            {
                mAnchor.Detach();
            }

            mAStat.SetState(ActorState.AS_Dead);
            mADisp.Hide();
            PlayAnimation(AnimType.An_Dead);

            Timer.msInst.CallBack(DieDisplay, GetAnimationLength(AnimType.An_Dead), UTMode.Comm);

            Events.msInst.DispatchEvent(enumGameEvent.GE_ActorDie, this);

            if (mListener_Die != null)
            {
                mListener_Die(this);
            }
        }

        this.OnCancel();
    }

    /// <summary>
    /// Removal without a death clip or GE_ActorDie, 0.1s later; the die listener still fires.
    /// </summary>
    public void Disappear()
    {
        mAStat.SetState(ActorState.AS_Dead);

        Timer.msInst.CallBack(DieDisplay, 0.1f, UTMode.Comm);

        if (mListener_Die != null)
        {
            mListener_Die(this);
        }
    }

    /// <summary>
    /// Removes the actor from ActorMgr by camp and id; if OnDestroy already cleared the property,
    /// removal uses the id alone and first checks that the manager exists.
    /// </summary>
    private void DieDisplay()
    {
        if (mProperty != null)
        {
            ActorMgr.msInst.RemoveActor(mProperty.mAC, mnEntityId);
        }
        else
        {
            if(ActorMgr.msInst != null)
            {
                ActorMgr.msInst.RemoveActor(mnEntityId);
            }
        }
    }

    /// <summary>
    /// hp is a fraction of max HP: 0.5 with max 800 gives 400; the revival state is then cleared.
    /// </summary>
    public void Revival(float hp)
    {
        mProperty.mfHpCur = hp * mProperty.mfHpMax;
        mADisp.TipHpUpt();

        mAStat.ReSetState(ActorState.AS_Revival);
    }

    /// <summary>
    /// Unmapped types give 0; mapped types read the skeleton, which must be loaded.
    /// </summary>
    public float GetAnimationLength(AnimType anim)
    {
        if(mAnims.ContainsKey(anim))
        {
            return mSkeletonAnimation.GetAnimationLength(mAnims[anim]);
        }

        return 0f;
    }

    public bool HasAnimation(string anim)
    {
        if(mSkeletonAnimation != null)
        {
            return mSkeletonAnimation.HasAnimation(anim);
        }

        return false;
    }

    /// <summary>
    /// Asking for the clip already playing does nothing, so the same clip is not restarted;
    /// mCurAnim changes only when a skeleton exists. Every clip plays at 0.8 times the scale.
    /// Attack clips longer than the attack cooldown are sped up further to fit it: length 1.5 and
    /// cooldown 1.0 give 1 * 0.8 * 1.5 = 1.2.
    /// </summary>
    public void PlayAnimation(AnimType anim, bool loop=false, float scale=1f)
    {
        if (mCurAnim != anim && mAnims.ContainsKey(anim) && mSkeletonAnimation != null)
        {
            mCurAnim = anim;

            float unitime = 1f;

            if (anim == AnimType.An_Attack1 || anim == AnimType.An_Attack2 || anim == AnimType.An_Attack3)
            {
                float len = GetAnimationLength(anim);

                if (len > mProperty.mfCsCD)
                {
                    unitime = len / mProperty.mfCsCD;
                }
            }

            mSkeletonAnimation.loop = loop;
            mSkeletonAnimation.timeScale = scale * 0.8f * unitime;
            mSkeletonAnimation.AnimationName = mAnims[anim];
        }
    }
    #endregion

    /// <summary>
    /// Without status (portraits, or before init) no action is allowed.
    /// </summary>
    public bool CanAction(ActorAction aa)
    {
        if(mAStat != null)
        {
            return mAStat.CanAction(aa);
        }
        return false;
    }

    public bool CanAction(ActorCamp attacker, ActorAction aa)
    {
        if(mAStat != null)
        {
            return mAStat.CanAction(attacker, aa);
        }
        return false;
    }

    public void SetState(ActorState astate)
    {
        if (mAStat != null)
        {
            mAStat.SetState(astate);
        }
    }

    public void ReSetState(ActorState astate)
    {
        if (mAStat != null)
        {
            mAStat.ReSetState(astate);
        }
    }

    /// <summary>
    /// Without a status helper the actor counts as dead, which also keeps Update from running regen
    /// and AI for portraits.
    /// </summary>
    public bool IsDead()
    {
        if(mAStat != null)
        {
            return this.CheckState(ActorState.AS_Dead);
        }
        return true;
    }

    public bool IsRevival()
    {
        if (mAStat != null)
        {
            return this.CheckState(ActorState.AS_Revival);
        }
        return false;
    }

    private bool CheckState(ActorState astate)
    {
        if (mAStat != null)
        {
            return mAStat.CheckState(astate);
        }
        return false;
    }

    /// <summary>
    /// Needs an ES skill, MP at the ES cost, an allowed AA_AtkE action, a phase other than Trans or
    /// Enter, and a battle not yet over.
    /// </summary>
    public bool IsESAvl()
    {
        return mProperty.mfMpCur >= mProperty.mfMpEs && mProperty.mnES > 0 && CanAction(ActorAction.AA_AtkE)
            && mAI.GetPhase() != AIPhase.Trans && mAI.GetPhase() != AIPhase.Enter && !IsBattleOver();
    }

    /// <summary>
    /// The cost is paid before the AI starts the skill. When the property gives focus time, the
    /// actor moves to the "Light" layer, its ES flash turns on and GE_ActorEnterFocus fires; Update
    /// ends the focus when the time runs out.
    /// </summary>
    public void DoESkill()
    {
        if (IsESAvl())
        {
            mProperty.mfMpCur -= mProperty.mfMpEs;

            mAI.DoESkill();

            if(mProperty.mfFocus > 0f)
            {
                mfFocus = mProperty.mfFocus;

                SetLayer();

                if (mADisp != null)
                {
                    mADisp.SetESFlash(true);
                }

                Events.msInst.DispatchEvent(enumGameEvent.GE_ActorEnterFocus, this);
            }
        }
    }

    /// <summary>
    /// For each positive group-skill id found in config, every positive buff id in that skill is
    /// applied to each non-null actor of this camp. Each target gets its own GetBuffPtr call, with
    /// persist 1000, interval 0 and condition 100, initialised with the skill id.
    /// </summary>
    public void DoGSkill()
    {
        List<Actor> actors = ActorMgr.msInst.GetActors(mProperty.mAC);

        for(int i = 0; i < mProperty.mnGSs.Length; ++i)
        {
            if(mProperty.mnGSs[i] > 0 && ConfigMgr.Instance.SkillSkill.configs.ContainsKey(mProperty.mnGSs[i]))
            {
                SkillSkillConfig core = ConfigMgr.Instance.SkillSkill.configs[mProperty.mnGSs[i]];

                for (int j = 0; j < core.buff.Length; ++j)
                {
                    if(core.buff[j] > 0)
                    {
                        for(int k = 0; k < actors.Count; ++k)
                        {
                            if (actors[k] != null)
                            {
                                Buff buff = BuffMgr.msInst.GetBuffPtr(core.buff[j]);
                                BuffDB db = buff.GetBuffDB();
                                db.persist = 1000f;
                                db.interval = 0f;
                                db.condition = 100;
                                buff.Init(mProperty.mnGSs[i]);

                                actors[k].AddBuff(this, mProperty, buff);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires passive skills of category 3 with a positive trigger id whose trigger config, read at
    /// the same index in mPSCfgs, is also category 3; the first trigger parameter goes to the AI.
    /// </summary>
    public void DoBBPSkill()
    {
        for(int i = 0; i < mProperty.mnPSs.Length; ++i)
        {
            if(mProperty.mnPSs[i] > 0)
            {
                SkillSkillConfig core = ConfigMgr.Instance.SkillSkill.configs[mProperty.mnPSs[i]];

                if(core.catag == 3 && core.stid > 0)
                {
                    SkillStriggerConfig cfg = mProperty.mPSCfgs[i];

                    if(cfg.cata == 3)
                    {
                        mAI.DoPSkill(mProperty.mnPSs[i], cfg.param[0]);
                    }
                }
            }
        }
    }
    
    public void DoPSkill()
    {
        mAI.DoPSkill();
    }

    public bool IsCSAvl()
    {
        return CanAction(ActorAction.AA_AtkC);
    }

    #region Buff Stuff

    /// <summary>
    /// Does nothing when no buff matches the skill and buff ids.
    /// </summary>
    public void ExitBuff(int skillid, int buffid)
    {
        Buff buff = mABuff.FetchBuffPtr(skillid, buffid);

        if (buff != null)
        {
            ExitBuff(buff);
        }
    }

    /// <summary>
    /// The effect flag is read before removal. The tint is reset only when no other buff of the
    /// same display category remains, and each state is cleared only when no other buff with that
    /// effect remains. Two dizzy buffs therefore keep AS_Dizzy until both end.
    /// </summary>
    public void ExitBuff(Buff buff)
    {
        _BEFlag flag = buff.GetBuffEffectFlag();

        mABuff.ExitBuff(buff);

        //修改颜色
        switch (buff.GetBuffDisplay())
        {
            case 1://增益
                if (!this.CheckBuffDisplay(1))
                {
                    this.SetActorColor(new Color32(1,1,1,1));
                }
                break;
            case 2://减益
                if (!this.CheckBuffDisplay(2))
                {
                    this.SetActorColor(new Color32(1,1,1,1));
                }
                break;
            default:
                break;
        }

        switch(flag)
        {
            case _BEFlag.ES_Dizzy:

                if(!CheckBuffEffect(_BEFlag.ES_Dizzy))
                {
                    this.mAStat.ReSetState(ActorState.AS_Dizzy);
                }

                break;
            case _BEFlag.ES_Frozen:

                if (!CheckBuffEffect(_BEFlag.ES_Frozen))
                {
                    this.mAStat.ReSetState(ActorState.AS_Frozen);
                }

                break;
            case _BEFlag.ES_Invisible:

                if (!CheckBuffEffect(_BEFlag.ES_Invisible))
                {
                    this.mAStat.ReSetState(ActorState.AS_Invisible);
                }

                break;
            case _BEFlag.ES_Blinding:

                if (!CheckBuffEffect(_BEFlag.ES_Blinding))
                {
                    this.mAStat.ReSetState(ActorState.AS_Blinding);
                }

                break;
            case _BEFlag.ES_Transform:
                
                if (!CheckBuffEffect(_BEFlag.ES_Transform))
                {
                    this.mAStat.ReSetState(ActorState.AS_Transform);
                }

                break;
        }
    }

    /// <summary>
    /// Registers the buff, tints by display category (1 or 2), and sets the state tied to its
    /// effect flag; ExitBuff reverses both.
    /// </summary>
    public void AddBuff(Actor attacker, Property proper, Buff buff)
    {
        mABuff.AddBuff(attacker, proper, buff);

        //修改颜色
        switch (buff.GetBuffDisplay())
        {
            case 1://增益
                this.SetActorColor(new Color32(1, 255, 255, 1));
                break;
            
            case 2://减益
                this.SetActorColor(new Color32(2, 2, 2, 2));
                break;
            
            default:
                break;
        }

        _BEFlag flag = buff.GetBuffEffectFlag();

        switch (flag)
        {
            case _BEFlag.ES_Dizzy:
                mAStat.SetState(ActorState.AS_Dizzy);
                break;
            case _BEFlag.ES_Frozen:
                mAStat.SetState(ActorState.AS_Frozen);
                break;
            case _BEFlag.ES_Invisible:
                mAStat.SetState(ActorState.AS_Invisible);
                break;
            case _BEFlag.ES_Blinding:
                mAStat.SetState(ActorState.AS_Blinding);
                break;
            case _BEFlag.ES_Transform:
                mAStat.SetState(ActorState.AS_Transform);
                break;
        }
    }

    public bool CheckBuffDisplay(int display)
    {
        return mABuff.CheckBuffDisplay(display);
    }

    public bool CheckBuffEffect(_BEFlag flag)
    {
        return mABuff.CheckBuffEffect(flag);
    }

    public List<Buff> FetchBuffPtrs(_BEFlag flag)
    {
        return mABuff.FetchBuffPtrs(flag);
    }

    public ABuff GetABuff()
    {
        return mABuff;
    }
    #endregion
}
