/*
 * Declares the stage contracts a skill is assembled from: choosing and caching targets when
 * casting, settling one hit, and moving by a flash.
 */
using System.Collections.Generic;
using UnityEngine;

// 施法阶段: 记录选定目标并按技能数据取得受击目标
public interface ICastSkillStage
{
    void EnterStage(Actor attacker);
    /// <summary>
    /// UniversalSkill.Cast calls SetParam before EnterStage, so the chosen actor and point are
    /// already set when the stage starts.
    /// </summary>
    void SetParam(Actor selactor, Vector3 selpos);
    Actor GetParamActor();
    Vector3 GetParamPos();
    List<Actor> FetchCacheTargets();
    List<Actor> FetchSkillTargets(Actor attacker);
    List<Actor> FetchSkillTargets(Vector3 begin, Vector3 end, ActorCamp ac, int arm, int radius);
    void Dispose();
}

// 命中阶段: 结算一次命中
public interface IOneHit
{
    /// <summary>
    /// atkth and belast are passed through unchanged from UniversalSkill.Hit.
    /// </summary>
    void EnterStage(Actor attacker, Vector3 atkpos, List<Actor> allTargets, int atkth, bool belast);
    void Remain(CSkillHurtData hurt);
    void SetUTMode(UTMode utm);
    void Dispose();
}

// 闪现位移
public interface IFlashTo
{
    void EnterStage(Actor attacker, Actor selActor, Vector3 selPos);
    void FlashOver();
    bool InBreakable();
    void Break();
}

public interface IFlashOver
{
    void FlashOver(Actor attacker, Actor selActor, Vector3 selPos);
}
