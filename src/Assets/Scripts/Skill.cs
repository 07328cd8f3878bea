/*
 * Pools reusable skill instances per skill id, reads skill settings from the config tables, and
 * defines several attack stages that deliver hits. SkillMgr gives out an idle pooled skill or
 * makes a new one, and answers config lookups with fixed fallback values when an id is missing.
 * Each stage sets its pacing in UptParam (mfInterval, mnCount, mnTotal) and does its per-hit work
 * in OnAttack, passing bWait/bLast on to the skill's Hit as the final flag. Stages that also
 * implement IThrower move effects or actors along ThrowOut_P2PLine traces and react in Arriving,
 * which receives the seq they passed to EnterStage. In-flight effects are kept in mThrowOutEffects
 * under that seq until arrival unloads them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene singleton: Awake publishes the instance in msInst and builds the pool map, and OnDestroy
/// clears both, so msInst is null before Awake and after destruction.
/// </summary>
public class SkillMgr : MonoBehaviour{
    public static SkillMgr msInst = null;
    /// <summary>
    /// Skill id to every instance made for that id, busy or idle; the lists only grow until
    /// RemoveSkills runs.
    /// </summary>
    Dictionary<int, List<ISkill> > mSkillid2Skillpool;
    void Awake(){
        msInst = this;
        mSkillid2Skillpool = new Dictionary<int, List<ISkill>>();
    }
    /// <summary>
    /// Unity calls OnDisable before OnDestroy, so pooled skills are disposed here and OnDestroy
    /// only has to drop the lists.
    /// </summary>
    void OnDisable(){
        RemoveSkills();
    }
    void OnDestroy(){
        foreach(var kv in mSkillid2Skillpool){
            kv.Value.Clear();
        }
        mSkillid2Skillpool.Clear();
        mSkillid2Skillpool = null;
        msInst = null;
    }

    //接口===================================================================
    public ISkill GetSkillPtr(int skillid){
        // The pool for an id is created empty on its first request, so any int id is accepted
        // here; an unknown id only shows up later through the config getters.
        List<ISkill> skpool;
        if(mSkillid2Skillpool.TryGetValue(skillid, out skpool) == false){
            mSkillid2Skillpool[skillid] = new List<ISkill>();
            skpool = mSkillid2Skillpool[skillid];
        }

        ISkill skill = null;
        // Linear scan that returns the first instance reporting ST_Idle; a reused instance gets
        // SetIdentity just like a new one.
        for(int i=0;i<skpool.Count;i++){
            if(skpool[i].GetSkillState() == enumSkillState.ST_Idle){
                skill = skpool[i];
                skill.SetIdentity();
                return skill;
            }
        }

        // With no idle instance, a new UniversalSkill is appended, so a pool grows to the largest
        // number of overlapping casts of that id, e.g. two overlapping casts of id 5 leave two
        // instances in its pool.
        skill = new UniversalSkill(skillid);
        skpool.Add(skill);
        skill.SetIdentity();
        return skill;
    }

    /// <summary>
    /// Disposes every pooled instance, then empties each list and the map; later GetSkillPtr calls
    /// rebuild pools lazily.
    /// </summary>
    public void RemoveSkills(){
        foreach(var kv in mSkillid2Skillpool){
            foreach(var sk in kv.Value){
                sk.Dispose();
            }
            kv.Value.Clear();
        }
        mSkillid2Skillpool.Clear();
    }


    //和技能数据库通讯----------------------------------------
    public float GetSkillCd(int skillid){
        // Each getter below follows one pattern: look the id up in SkillSkill configs, log an
        // error for a missing non-zero id, and return a fixed fallback, so id 0 fails silently.
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].cd;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // Fallback cooldown for a missing id is 1000000.
        return 1000000;
    }

    public int GetSkillMP(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].costmp;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // Fallback MP cost for a missing id is 1000000.
        return 1000000;
    }

    public string GetSkillName(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].name;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // A missing id yields the literal name "Not-Existed" instead of null, so callers can show
        // it directly.
        return "Not-Existed";
    }

    public int GetSkillScope(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].scope;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // Fallback scope for a missing id is 1000000.
        return 1000000;
    }

    public float GetSkillAngle(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].angle;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // Angle and focus fall back to 0 for a missing id.
        return 0;
    }

    public float GetSkillFocus(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].focus;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        return 0;
    }

    public int GetSkillTarnum(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid].tarnum;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // Target count falls back to 1, not 0, for a missing id.
        return 1;
    }

    public SkillSkillConfig GetSkillCfg(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            return ConfigMgr.Instance.SkillSkill.configs[skillid];
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        // Unlike the other getters this returns null for a missing id, so callers must check the
        // result.
        return null;
    }

    public float GetCPSRate(int skillid){
        if(ConfigMgr.Instance.SkillSkill.configs.ContainsKey(skillid)){
            SkillSkillConfig sscfg = ConfigMgr.Instance.SkillSkill.configs[skillid];
            // The trigger config is read by indexer, so the skill's stid must exist in
            // SkillStrigger configs.
            SkillStriggerConfig sstcfg =  ConfigMgr.Instance.SkillStrigger.configs[sscfg.stid];
            // Multiplying by 1.0f makes the division floating point, e.g. param[0] of 250 gives a
            // rate of 0.25.
            return sstcfg.param[0]*1.0f/1000;
        }
        else if(skillid != 0){
            Utility.LogError("Not-existed skillid: " + skillid);
        }
        return 0;
    }
}
//=========================================技能攻击相关类=================================================
//移动攻击
//参数说明:               
//  scope       前冲距离为scope的1/4
//  chantime    持续时间
public class StageAttack_AMove : IAttackStage, IThrower{
    /// <summary>
    /// Drives the attacker along a straight dash: the trace moves the hidden mEmpty transform, and
    /// Arriving copies each trace position onto the attacker.
    /// </summary>
    private IThrowOutTrace pThrowOutTrace;
    private GameObject mEmpty;
    public StageAttack_AMove(ISkill skill, SkillDB skilldb):base(skill, skilldb){
        // mEmpty is created per stage and destroyed only in Dispose; it is the object the trace
        // actually moves.
        mEmpty = new GameObject("empty");
        // Speed is (scope/4)/chantime so the dash of length scope/4 lasts chantime, e.g. scope 400
        // and chantime 2 give a 100-long dash at speed 50.
        pThrowOutTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixPoint, mSkillDB.scope*1.0f/4/mSkillDB.chantime, 0f);
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam(){
        mfInterval  = 0.166666f;
        mnCount     = 0;
        // Hits come about six times per unit of chantime, e.g. chantime 0.5 gives floor(3.00001) =
        // 3 hits.
        mnTotal     = Mathf.FloorToInt(mSkillDB.chantime/mfInterval);
        
        // mEmpty is moved back to the attacker on every cast so the dash starts from where the
        // attacker stands now.
        mEmpty.transform.position = mAttacker.GetPosition();
        Vector3 endpos = mAttacker.GetPosition()+mAttacker.GetDirectionVec()*mSkillDB.scope*1.0f/4;
        // Only x is clamped, one grid edge inside the scene bounds; z keeps the raw forward
        // offset.
        endpos.x = Mathf.Clamp(endpos.x, Scene.LeftScope()+Scene.GridEdge, Scene.RightScope()-Scene.GridEdge);
        pThrowOutTrace.EnterStage(this, mEmpty.transform, 0, endpos, null); 
    }

    protected override void OnAttack(bool bWait, bool bLast){
        // Targets are fetched again on every hit because the attacker keeps moving during the
        // dash.
        mTargets = pSkill.GetCastSkillStagePtr().FetchSkillTargets(mAttacker); 
        pSkill.Hit(mAttacker, mAttacker.GetPosition(), mTargets, mnCount, bWait||bLast); 
    }

    /// <summary>
    /// Every trace update moves the attacker through Scene.UptPos, arrived or not; a missing
    /// attacker skips the move.
    /// </summary>
    public void Arriving(int seq, Vector3 pos, bool arrived){
        if(mAttacker != null){
            Scene.msInst.UptPos(mAttacker, pos);
        }
    }

    public override void Hit(Vector3 pos){}

    public override void SetUTMode(UTMode utm){
        base.SetUTMode(utm);
        if(pThrowOutTrace != null){
            pThrowOutTrace.SetUTMode(utm);
        }
    }

    /// <summary>
    /// Break stops the trace before the base class runs, while Abort runs the base class first.
    /// </summary>
    public override void Break(){
        if(pThrowOutTrace != null){
            pThrowOutTrace.Stop();
        }
        base.Break();
    }

    public override void Abort(){
        base.Abort();
        if(pThrowOutTrace != null){
            pThrowOutTrace.Stop();
        }
    }

    public override void Dispose(){
        if(pThrowOutTrace != null){
            pThrowOutTrace.Dispose();
            pThrowOutTrace = null;
        }
        // The helper object is destroyed here, so the stage can't be used again after Dispose.
        GameObject.Destroy(mEmpty);
        mEmpty = null;
        base.Dispose();
    }
}

//=====================================================

//分身攻击
//参数说明:               
//  scope       分身冲出距离
//  aparam[0]   分身持续参数
public class StageAttack_Avatar : IAttackStage, IThrower{
    private IThrowOutTrace pThrowOutTrace;
    /// <summary>
    /// Clones launched by the current cast; a clone's trace seq is its index plus one.
    /// </summary>
    private List<Actor> mClones;
    private Vector3 mPos;
    private Quaternion mRot;

    public StageAttack_Avatar(ISkill skill, SkillDB skilldb):base(skill, skilldb){
        // Clones travel at a fixed speed of 750 whatever the skill data says.
        pThrowOutTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixPoint, 750f, 0f);
        mClones = new List<Actor>();
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam(){
        mfInterval  = 0.2f;
        mnCount     = 0;
        mTargets    = null;
        // A single attack tick with no preset targets: OnAttack only spawns clones and then hits
        // with a null target list.
        mnTotal     = 1;
    }

    protected override void OnAttack(bool bWait, bool bLast){
        mClones.Clear();
        Property prop = mAttacker.GetProperty();
        // One clone per positive entry in the attacker's mAva, e.g. {0, 12, 7} spawns two clones
        // with seq 1 and 2.
        for(int i=0;i<prop.mAva.Length;i++){
            if(prop.mAva[i]>0){
                // A clone held by the attacker is reused first; ActorMgr makes a new one only when
                // none is available.
                Actor clone = mAttacker.BorrowClone(prop.mAva[i]);
                if(clone == null){
                    clone = ActorMgr.msInst.CreateClone(mAttacker, prop.mAva[i]);
                }
                clone.SetPosition(mAttacker.GetPosition());
                clone.Show();
                clone.SetBornDelay(10);//第一次显示位置不对，故将延迟设置为10
                // The clone is reset with aparam[0] multiplied by 1000.
                clone.ResetClone(mSkillDB.aparam[0]*1000);
                mClones.Add(clone);
                
                // Air clones jump scope/5 forward at air height, ground clones charge scope/2
                // forward at ground height, and both clamp x one grid edge inside the scene.
                if(clone.IsAirForce()){
                    clone.PlayAnimation(AnimType.An_Jump, false);
                    Vector3 endpos = mAttacker.GetPosition()+mAttacker.GetDirectionVec()*mSkillDB.scope*1.0f/5;
                    endpos.x = Mathf.Clamp(endpos.x, Scene.LeftScope()+Scene.GridEdge, Scene.RightScope()-Scene.GridEdge);
                    endpos.y = Scene.HeightAir(endpos.z);
                    // mClones.Count is read after the Add, so seq is 1-based and Arriving uses
                    // seq-1 as the index.
                    pThrowOutTrace.EnterStage(this, clone.GetTrans(), mClones.Count, endpos, null);
                }
                else{
                    clone.PlayAnimation(AnimType.An_Chong, false);
                    Vector3 endpos = mAttacker.GetPosition()+mAttacker.GetDirectionVec()*mSkillDB.scope*1.0f/2;
                    endpos.x = Mathf.Clamp(endpos.x, Scene.LeftScope()+Scene.GridEdge, Scene.RightScope()-Scene.GridEdge);
                    endpos.y = Scene.HeightGround(endpos.z);
                    pThrowOutTrace.EnterStage(this, clone.GetTrans(), mClones.Count, endpos, null);
                }
            }
        }
        // Hit count 1 and final flag true: the whole stage resolves in this one call.
        pSkill.Hit(mAttacker, mAttacker.GetPosition(), null, 1, true);
    }

    /// <summary>
    /// Only a finished move matters: the clone attaches and switches to the Idle AI phase, and
    /// partial updates are ignored.
    /// </summary>
    public void Arriving(int seq, Vector3 pos, bool arrived){
        if(arrived){
            mClones[seq-1].Attach();
            mClones[seq-1].SetPhase(AIPhase.Idle);
        }
    }

    public override void Hit(Vector3 pos){}

    public override void SetUTMode(UTMode utm){
        base.SetUTMode(utm);
        if(pThrowOutTrace != null){
            pThrowOutTrace.SetUTMode(utm);
        }
    }

    /// <summary>
    /// Break, Abort and Dispose all stop or dispose the trace and hand clones back to the attacker,
    /// so clones never outlive the stage.
    /// </summary>
    public override void Break(){
        if(pThrowOutTrace != null){
            pThrowOutTrace.Stop();
        }
        ReturnClone();
        base.Break();
    }

    public override void Abort(){
        base.Abort();
        if(pThrowOutTrace != null){
            pThrowOutTrace.Stop();
        }
        ReturnClone();
    }

    public override void Dispose(){
        if(pThrowOutTrace != null){
            pThrowOutTrace.Dispose();
            pThrowOutTrace = null;
        }
        ReturnClone();
        base.Dispose();
    }

    private void ReturnClone(){
        // With no attacker the clones are neither returned nor removed from the list.
        if(mAttacker != null){
            for(int i=0;i<mClones.Count;i++){
                mAttacker.ReturnClone(mClones[i]);
            }
            mClones.Clear();
        }
    }
}

//=====================================================

//链接攻击
//参数说明:               
//  tarnum      可以关联几个目标进行攻击 
//  flyanchor   发射者起点锚点
//  behitanchor 目标节点


public class StageAttack_Chain : IAttackStage, IThrower{
    private IThrowOutTrace pThrowOutTrace;
    /// <summary>
    /// One-element list reused to hit only the target the projectile just reached.
    /// </summary>
    private List<Actor> mTemps;
    public StageAttack_Chain(ISkill skill, SkillDB skilldb):base(skill, skilldb){
        // TOFT_FixActor makes the trace follow the target's anchor transform rather than a fixed
        // point.
        pThrowOutTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixActor, mSkillDB.flyspeed, mSkillDB.accelerate);
        mTemps = new List<Actor>();
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam(){
        mfInterval  = 0;
        mnCount     = 0;
        // Targets are fetched once at stage start and the chain walks this list; mnTotal equals
        // its length, nulls included.
        mTargets = pSkill.GetCastSkillStagePtr().FetchSkillTargets(mAttacker);
        mnTotal = mTargets.Count;
    }

    /// <summary>
    /// Returns the index of the first non-null target at or after begin, else -1, e.g. [A, null, B]
    /// with begin 1 gives 2 and with begin 3 gives -1.
    /// </summary>
    private int NextTarget(int begin){
        int idx = -1;
        if(begin < mTargets.Count){
            for(int i=begin;i<mTargets.Count;i++){
                if(mTargets[i] != null){
                    idx = i;
                    break;
                }
            }
        }
        return idx;
    }

    /// <summary>
    /// mnCount becomes a target index here, not a hit counter; only the first projectile launches
    /// from OnAttack and later hops start in Arriving.
    /// </summary>
    protected override void OnAttack(bool bWait, bool bLast){
        mnCount = NextTarget(mnCount);
        if(mnCount != -1){
            Transform trans = null;
            if(mAttacker!=null){
                // Anchor ids of 15 and up are scene anchors; lower ids are anchors on the
                // attacker.
                if(mSkillDB.flyanchor>=15){
                    mAttackPos = Scene.GetAnchor(mSkillDB.flyanchor);
                }
                else{
                    trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
                    mAttackPos = trans.position;
                }
            }
            
            Effect ef = Effect.Load(mSkillDB.flyeffect, mAttackPos, Quaternion.identity);
            trans = mTargets[mnCount].GetAnchor(mSkillDB.behitanchor);
            pThrowOutTrace.EnterStage(this, ef.transform, 0, Vector3.zero, trans); 
            // The projectile is kept under key 0; Dictionary.Add needs that key free, and it is
            // removed only when the chain's last hop lands.
            mThrowOutEffects.Add(0, ef);
        }
        else{
            // With no live target, the skill is still resolved by a final hit with a null list.
            pSkill.Hit(mAttacker, mAttacker.GetPosition(), null, mnCount, true); 
        }
    }

    public void Arriving(int seq, Vector3 pos, bool arrived){
        if(arrived){
            //该伤害会冒数字，但不会引起硬直，锁定下一个目标并发射“魔核”，等糕“魔核”到达下一个目标时再做硬直反应
            mTemps.Clear();
            mTemps.Add(mTargets[mnCount]);
            
            bool lastclip = false;
            mnCount = NextTarget(mnCount+1);
            if(mnCount == -1){
                lastclip = true;
            }
            else{
                lastclip = false;
                // Later hops fly at 1.5 times flyspeed, e.g. 800 becomes 1200, and the same effect
                // is re-aimed instead of loading a new one.
                pThrowOutTrace.SetSpeed(mSkillDB.flyspeed*1.5f);
                Transform trans = mTargets[mnCount].GetAnchor(mSkillDB.behitanchor);
                pThrowOutTrace.EnterStage(this, mThrowOutEffects[seq].transform, 0, Vector3.zero, trans);
            }

            // The effect is unloaded only after the last hop, and lastclip is passed as the final
            // flag, so only the last hit ends the chain.
            if(lastclip && mThrowOutEffects.ContainsKey(seq)){
                Effect.UnLoad(mThrowOutEffects[seq], 0f);
                mThrowOutEffects.Remove(seq);
            }
            pSkill.Hit(mAttacker, mAttacker.GetPosition(), mTemps, 0, lastclip); 
        }
    }

    public override void Hit(Vector3 pos){
        ICastSkillStage pCast = pSkill.GetCastSkillStagePtr();
        // Hits the targets cached by the cast stage with the final flag set.
        pSkill.Hit(mAttacker, mAttacker.GetPosition(), pCast.FetchCacheTargets(), 0, true); 
    }

    public override void SetUTMode(UTMode utm){
        base.SetUTMode(utm);
        if(pThrowOutTrace != null){
            pThrowOutTrace.SetUTMode(utm);
        }       
    }


    /// <summary>
    /// No Break override here, so Break leaves the trace running and only Abort stops it.
    /// </summary>
    public override void Abort(){
        base.Abort();
        if(pThrowOutTrace != null){
            pThrowOutTrace.Stop();
        }
    }

    public override void Dispose(){
        if(pThrowOutTrace != null){
            pThrowOutTrace.Dispose();
            pThrowOutTrace = null;
        }
        if(mTemps != null){
            mTemps.Clear();
            mTemps = null;
        }
        base.Dispose();
    }
}

//=====================================================

//虚空闪光弹释放攻击
//参数说明:               
//  atkws       总共抛几次魔核
//  tparam[0]   覆盖半径
public class StageAttack_Cycles : IAttackStage, IThrower{
    /// <summary>
    /// Slides each landed effect a short way across the ground at speed 60 before it is unloaded on
    /// arrival.
    /// </summary>
    private IThrowOutTrace pMoveTrace;
    private ActorCamp mAC;
    private Vector3 mCenterPos;

    public StageAttack_Cycles(ISkill skill, SkillDB skilldb):base(skill, skilldb){
        pMoveTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixPoint, 60, 0f, false);
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
    }

    /// <summary>
    /// mnTotal drops come every 0.5; the camp and center are fixed once per cast, so later drops
    /// ignore the attacker's movement.
    /// </summary>
    protected override void UptParam(){
        mfInterval  = 0.5f;
        mnCount     = 0;
        mnTotal     = mSkillDB.atkws;
        
        //因为扔出魔核需要时间，若玩家中途移动会打偏，故在此处记录下释放点
        Grid grid = mAttacker.GetGrid();
        mAC = ActorMgr.msInst.ToActorCamp(mAttacker, mSkillDB.tarcamp);
        mCenterPos = Scene.msInst.GetGatherArea(grid.GetRow(), grid.GetCol(), mAttacker.GetDirection(), mAC, mSkillDB.tararm);

        // mnCount was just set to 0, so this loads an extra effect at the scene center once per
        // cast, only for the two listed skill ids.
        if(mnCount == 0 && ((mSkillDB.id == 1213)||(mSkillDB.id == 1214))){
            Effect.Load(100901, Scene.SceneCenter(), mAttacker.GetDirectionRot());
        }
    }

    protected override void OnAttack(bool bWait, bool bLast){
        // insideUnitCircle is mapped to the XZ plane and scaled by the radius, e.g. center
        // (0,0,0), circle (0.5,-0.2) and radius 100 give (50, ground, -20).
        int radius = mSkillDB.tparam[0];
        Vector2 randircle = UnityEngine.Random.insideUnitCircle;
        Vector3 fourcell = Vector3.zero;
        fourcell.Set(randircle.x, 0, randircle.y);
        Vector3 endpos = mCenterPos+fourcell*radius;
        endpos.y = Scene.HeightGround(endpos.z);
        
        Effect ef0 = Effect.Load(mSkillDB.flyeffect, endpos, Quaternion.identity);
        
        // Targets come from a region reaching from the drop point to a point 400 above the center,
        // with the same radius.
        Vector3 targetall = mCenterPos+Vector3.up*400;
        mTargets = pSkill.GetCastSkillStagePtr().FetchSkillTargets(endpos, targetall, mAC, mSkillDB.tararm, radius); 
        pSkill.Hit(mAttacker, endpos, mTargets, mnCount, bWait||bLast); 

        // A second random direction is normalized so the effect always slides exactly 60 from its
        // drop point.
        randircle = UnityEngine.Random.insideUnitCircle;
        fourcell.Set(randircle.x, 0, randircle.y);
        fourcell.Normalize();
        Vector3 nextendpos = endpos+fourcell*60;
        nextendpos.y = Scene.HeightGround(nextendpos.z);
        pMoveTrace.EnterStage(this, ef0.transform, mnCount, nextendpos, null); 
        
        // Each drop's effect is keyed by its hit index, and Arriving removes the key when that
        // slide ends.
        mThrowOutEffects.Add(mnCount, ef0);
    }
    
    public void Arriving(int seq, Vector3 pos, bool arrived){
        if(arrived){
            // A missing key is only logged, so a late arrival after cleanup doesn't throw.
            if(mThrowOutEffects.ContainsKey(seq)){
                Effect.UnLoad(mThrowOutEffects[seq], 0f);
                mThrowOutEffects.Remove(seq);
            }
            else{
                Utility.LogError("mThrowOutEffects contains no seq: " + seq + " attacker: " + mAttacker.name);
            }
        }
    }

    public override void Hit(Vector3 pos){}

    public override void SetUTMode(UTMode utm){
        base.SetUTMode(utm);
        if(pMoveTrace != null){
            pMoveTrace.SetUTMode(utm);
        }       
    }

    public override void Abort(){
        base.Abort();
        if(pMoveTrace != null){
            pMoveTrace.Stop();
        }
    }

    public override void Dispose(){
        base.Dispose();
        if(pMoveTrace != null ){
            pMoveTrace.Dispose();
            pMoveTrace = null;
        }
    }
}

//=====================================================

//虚空闪光弹哀悼攻击
//参数说明:               
//  atkws 总共落下几次
//  fallarea 落点随机范围(格子数)
//  tparam[0] 覆盖半径
public class StageAttack_Cylinders : IAttackStage{
    private ActorCamp mAC;
    private Vector3 mCenterPos;

    public StageAttack_Cylinders(ISkill skill, SkillDB skilldb):base(skill, skilldb){
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam(){
        // Drops come every 0.15, mnTotal of them, scattered around a center fixed at cast time.
        mfInterval  = 0.15f;
        mnCount     = 0;
        mnTotal     = mSkillDB.atkws;

        //在此处记录下释放点
        Grid grid = mAttacker.GetGrid();
        mAC = ActorMgr.msInst.ToActorCamp(mAttacker, mSkillDB.tarcamp);
        mCenterPos = Scene.msInst.GetGatherArea(grid.GetRow(), grid.GetCol(), mAttacker.GetDirection(), mAC, mSkillDB.tararm);
    }

    protected override void OnAttack(bool bWait, bool bLast){
        Vector2 randircle = UnityEngine.Random.insideUnitCircle;
        Vector3 fourcell = Vector3.zero;
        fourcell.Set(randircle.x, 0, randircle.y); 
        // The random scale lies between one grid edge and fallarea grid edges, but the unit-circle
        // factor can shorten it, so drops land within GridEdge*fallarea of the center.
        Vector3 endpos = mCenterPos+fourcell*UnityEngine.Random.Range(Scene.GridEdge, Scene.GridEdge*mSkillDB.fallarea);
        endpos.y = Scene.HeightGround(endpos.z);

        // The effects are offset 1.2 radii to either side along z, e.g. tparam[0] of 50 puts them
        // 60 before and after the drop point; the second appears only when flyeffect2 is set.
        Vector3 endposex = endpos;
        endposex.z -= mSkillDB.tparam[0]*1.2f;
        Effect.Load(mSkillDB.flyeffect, endposex, Quaternion.identity);
        if(mSkillDB.flyeffect2 > 0){
            endposex = endpos;
            endposex.z += mSkillDB.tparam[0]*1.2f;
            Effect.Load(mSkillDB.flyeffect2, endposex, Quaternion.identity);
        }

        //施法点上方覆盖一个高度为600的柱形区域
        Vector3 targetall = mCenterPos+Vector3.up*600;
        mTargets = pSkill.GetCastSkillStagePtr().FetchSkillTargets(endpos, targetall, mAC, mSkillDB.tararm, mSkillDB.tparam[0]); 
        pSkill.Hit(mAttacker, endpos, mTargets, mnCount, bWait||bLast); 
    }

    public override void Hit(Vector3 pos){}

    public override void Dispose(){
        base.Dispose();
    }
}

//=====================================================

//闪现切换
//参数说明:               
//  chananim    闪现时播放的动作
//  atkws       攻击次数
public class StageAttack_FlashOut : IAttackStage{
    private Vector3 mOriPos;
    private AHeadDir mOriDir;
    public StageAttack_FlashOut(ISkill skill, SkillDB skilldb):base(skill, skilldb){
        // UptParam sets the same interval again, so this value matters only before UptParam runs.
        mfInterval = 0.5f;
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
        // The blink runs only when process is not 2 and a channel animation is set: it saves the
        // start position, loops the animation and moves the attacker to selPos.
        if(mSkillDB.process != 2 && mSkillDB.chananim > 0){
            mOriPos = mAttacker.GetPosition();
            mOriDir = mAttacker.GetDirection();
            mAttacker.PlayAnimation((AnimType)(mSkillDB.chananim), true);
            Scene.msInst.UptPos(mAttacker, selPos);
        }
    }

    protected override void UptParam(){
        mfInterval  = 0.5f;
        mnCount     = 0;
        mnTotal     = mSkillDB.atkws;
    }

    protected override void OnAttack(bool bWait, bool bLast){
        // Targets are gathered around the attacker's current position, so after a blink the hits
        // land at selPos.
        pSkill.Hit(mAttacker, mAttacker.GetPosition(), pSkill.GetCastSkillStagePtr().FetchSkillTargets(mAttacker), mnCount, bWait||bLast); 
        // Uses the same condition as EnterStage, so the attacker is moved back only if it was
        // moved away.
        if(bLast && mSkillDB.process != 2 && mSkillDB.chananim > 0){  //切换结束，瞬移回起始点
            Scene.msInst.UptPos(mAttacker, mOriPos);
        }
    }

    public override void Hit(Vector3 pos){}

    public override void Break(){
        base.Break();
    }

    public override void Abort(){
        base.Abort();
    }

    public override void Dispose(){
        base.Dispose();
    }
}

//=====================================================

//抛射攻击：先飞向高点，再砸向目标区域，沿途命中
//参数说明:                 
//  flyanchor: 发射者攻击点
//  flyeffect  飞行特效
//  tparam[0]  命中半径


public class StageAttack_FlyToTrace : IAttackStage, IThrower{
    private IThrowOutTrace pFlyOutTrace;
    /// <summary>
    /// Two traces run one after the other: pFlyOutTrace lifts the effect to an apex and
    /// pThrowOutTrace drops it with acceleration 5000.
    /// </summary>
    private IThrowOutTrace pThrowOutTrace;
    /// <summary>
    /// Squared radius, compared with SqrMagnitude to avoid square roots, e.g. radius 80 gives 6400.
    /// </summary>
    private float mfSqrtDis;
    private int mnRadius;
    private Vector3 mEndPos;
    private ActorCamp mAC;
    private int mArm;
    /// <summary>
    /// 0 while rising to the apex and 1 while falling; one field for the stage, switched by the
    /// first arrival.
    /// </summary>
    private int mnPhase;

    private Quaternion mRot;

    /// <summary>
    /// Actors already hit in this cast, cleared in UptParam, so each target is hit at most once per
    /// cast.
    /// </summary>
    private List<Actor> mFilters;
    public StageAttack_FlyToTrace(ISkill skill, SkillDB skilldb):base(skill, skilldb){
        mArm = skilldb.tararm;
        mFilters = new List<Actor>();
        pFlyOutTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixPoint, 0f, 0f, false);//这道里速度后面会动态修改，这里无所谓了
        pThrowOutTrace = new ThrowOut_P2PLine(enumThrowOutFixType.TOFT_FixPoint, 0f, 5000f, false);//这道里速度后面会动态修改，这里无所谓了
    }

    public override void EnterStage(Actor attacker, Actor selActor, Vector3 selPos){
        base.EnterStage(attacker, selActor, selPos);
    }

    protected override void UptParam(){
        mfInterval  = 0;
        mnCount     = 0;
        mnTotal     = 0;

        mnRadius = mSkillDB.tparam[0];
        mfSqrtDis = mnRadius*mnRadius;
        mAC = ActorMgr.msInst.ToActorCamp(mAttacker, mSkillDB.tarcamp);
        mFilters.Clear();
        
        mnPhase = 0;
        
        Grid grid = mAttacker.GetGrid();
        // The landing point is fixed at cast time from the attacker's grid cell, facing and target
        // camp.
        Vector3 endpos = Scene.msInst.GetGatherArea(grid.GetRow(), grid.GetCol(), mAttacker.GetDirection(), mAC, mSkillDB.tararm);
        mEndPos.Set(endpos.x, endpos.y, endpos.z);

        // The effect faces right unturned, otherwise turned 180 degrees around y.
        if(mAttacker.GetDirection() == AHeadDir.Right){
            mRot = Quaternion.Euler(0, 0, 0);
        }
        else{
            mRot = Quaternion.Euler(0, 180, 0);
        }
    }

    protected override void OnAttack(bool bWait, bool bLast){
        Transform trans = mAttacker.GetAnchor(mSkillDB.flyanchor);
        mAttackPos = trans.position;

        Vector3 upendpos = Vector3.zero;
        // The apex sits halfway in x between the launch and landing points, 4.5 grid edges above
        // the landing height, at the landing z.
        upendpos.Set((mEndPos.x+mAttackPos.x)/2, mEndPos.y+4.5f*Scene.GridEdge, mEndPos.z);
        Effect ef = Effect.Load(mSkillDB.flyeffect, mAttackPos, mRot);
        // Path length divided by 0.5, so the rise lasts 0.5 in the trace's time base, e.g. a
        // 200-long path gets speed 400.
        pFlyOutTrace.SetSpeed((upendpos-mAttackPos).magnitude/0.5f);
        pFlyOutTrace.EnterStage(this, ef.transform, mnCount, upendpos, null); 
        
        mThrowOutEffects.Add(mnCount, ef);
    }

    public void Arriving(int seq, Vector3 pos, bool arrived){
        if(mnPhase == 0){
            if(arrived){
                // The launch sound plays only for process 9 and only when procad is set.
                if(!string.IsNullOrEmpty(mSkillDB.procad) && mSkillDB.process == 9){
                    Audio.msInst.PlayAudioEffect(mSkillDB.procad);
                }
                mAttackPos = mThrowOutEffects[seq].transform.position;
                mnPhase = 1;
                
                // Example: distance 600, GridEdge 40 and accel 5000 give s = 550 and
                // 0.5*5000*0.29125² ≈ 212.07, so v0 ≈ (550-212.07)/0.29125 ≈ 1160.
                float distance = (mEndPos-mAttackPos).magnitude;
                //目标Z坐标在区域边缘1.25个格子，避免攻击到下后方单位
                //由公式s=0.5*a*t*t+v0*t可知设落地时间为0.29125s;
                float speed = (distance-Scene.GridEdge*1.25f-0.5f*pThrowOutTrace.GetAccel()*0.29125f*0.29125f)/0.29125f;
                pThrowOutTrace.SetSpeed(speed);
                pThrowOutTrace.EnterStage(this, mThrowOutEffects[seq].transform, seq, mEndPos, null); 
            }
        } 
        else{
            bool bEnough = false;
            if(arrived){
                if(mThrowOutEffects.ContainsKey(seq)){
                    Effect.UnLoad(mThrowOutEffects[seq], 0f);
                    mThrowOutEffects.Remove(seq);
                }
                else{
                    Utility.LogError("mThrowOutEffects contains no seq: " + seq + " attacker: " + mAttacker.name);
                }

                if(mSkillDB.hiteffect > 0){
                    Effect.Load(mSkillDB.hiteffect, pos, mRot);
                }

                // Directions 5 to 8 push the final sweep point 1.5 HfMapGrad further along the
                // flight direction.
                if(mSkillDB.dir == 5 || mSkillDB.dir == 6 || mSkillDB.dir == 7 || mSkillDB.dir == 8){
                    Vector3 vpos = (pos-mAttackPos).normalized;
                    pos = pos+vpos*1.5f*Scene.HfMapGrad;
                }
                bEnough = true;
            }
            else if(Vector3.SqrMagnitude(pos - mAttackPos)>=mfSqrtDis){
                bEnough = true;
            }

            if(bEnough){
                // Sweeps the segment from the last sweep point to the current point with the hit
                // radius, so the whole fall path is covered.
                List<Actor> targets = pSkill.GetCastSkillStagePtr().FetchSkillTargets(mAttackPos, pos, mAC, mArm, mnRadius);
                for(int i=0;i<targets.Count;i++){
                    // Removing in place with i-- keeps the loop on the element that slid into slot
                    // i.
                    if(mFilters.Contains(targets[i])){
                        targets.RemoveAt(i);
                        i--;
                    }
                }
                mFilters.AddRange(targets);
                // The final flag is arrived, so only the landing sweep ends the stage.
                pSkill.Hit(mAttacker, mAttacker.GetPosition(), targets, 0, arrived); 
                // The sweep start moves forward, so the next segment begins where this one ended.
                mAttackPos = pos; 
            }
        }
    }

    public override void Hit(Vector3 pos){}

    public override void SetUTMode(UTMode utm){
        base.SetUTMode(utm);
        if(pFlyOutTrace != null){
            pFlyOutTrace.SetUTMode(utm);
        }    
        if(pThrowOutTrace != null){
            pThrowOutTrace.SetUTMode(utm);
        }    
    }

    /// <summary>
    /// Both traces are stopped, since the abort can happen in either phase.
    /// </summary>
    public override void Abort(){
        base.Abort();
        if(pFlyOutTrace != null){
            pFlyOutTrace.Stop();
        }  
        if(pThrowOutTrace != null){
            pThrowOutTrace.Stop();
        }  
    }

    public override void Dispose(){
        if(pFlyOutTrace != null){
            pFlyOutTrace.Dispose();
            pFlyOutTrace = null;
        }
        if(pThrowOutTrace != null){
            pThrowOutTrace.Dispose();
            pThrowOutTrace = null;
        }
        if(mFilters != null){
            mFilters.Clear();
            mFilters = null;
        }
        base.Dispose();
    }
}
