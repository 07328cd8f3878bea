/*
 * Holds an actor's status flags as one bit mask and decides whether an action is allowed under
 * them. SetState and ReSetState set or clear bits; for dizzy and frozen they also drive the
 * owner's skill, AI and animation right away, and CanAction builds each per-action rule from
 * CheckState tests.
 */
using UnityEngine;

public class AStat
{
    private Actor mpOwner;

    /// <summary>
    /// Bit mask of ActorState values; starts at 0 with no flags set.
    /// </summary>
    private int mnState;

    public AStat(Actor owner)
    {
        mpOwner = owner;

        mnState = 0;
    }

    public bool CheckState(ActorState astate)
    {
        // True if any bit of the argument is set, so a combined value passes when just one of its
        // flags is on.
        return (mnState & (int)astate) > 0;
    }

    public void SetState(ActorState astate)
    {
        mnState |= (int)astate;

        // A combined value matches no case here, so for it only the bits are set.
        switch (astate)
        {
            case ActorState.AS_Dizzy:
                mpOwner.BreakSkill();
                mpOwner.PlayAnimation(AnimType.An_Dizzy);
                break;
            case ActorState.AS_Frozen:
                mpOwner.BreakSkill();
                mpOwner.SwitchAI(false);
                mpOwner.PlayAnimation(AnimType.An_Empty, false);
                break;

        }
    }

    /// <summary>
    /// 重置 冻结，眩晕，被免疫
    /// </summary>
    public void ReSetState(ActorState astate)
    {
        mnState &= ~(int)astate;

        // Clearing dizzy only removes the bit; clearing frozen also restores the idle animation
        // and the AI that SetState turned off.
        switch (astate)
        {
            case ActorState.AS_Frozen:
                mpOwner.PlayAnimation(AnimType.An_Idle, true);
                mpOwner.SwitchAI(true);
                break;
        }
    }

    /// <summary>
    /// 当被操作的对象发生出手动作时判断一个行为是否可行
    /// </summary>
    /// <param name="aa">出手动作类型</param>
    public bool CanAction(ActorCamp caster, ActorAction aa)
    {
        switch (aa)
        {
            case ActorAction.AA_BeAtk:
                // Only being attacked is checked here; invisibility blocks it only when the caster
                // belongs to another camp.
                if (mpOwner.GetActorCamp() == caster)
                {
                    return !CheckState(ActorState.AS_Dead)
                        && !CheckState(ActorState.AS_FbdBeAtk) 
                        && !CheckState(ActorState.AS_Revival);
                }
                else
                {
                    return !CheckState(ActorState.AS_Dead) 
                        && !CheckState(ActorState.AS_FbdBeAtk)
                        && !CheckState(ActorState.AS_Revival)
                        && !CheckState(ActorState.AS_Invisible);
                }
        }
        // All other actions are allowed by this overload.
        return true;
    }

    /// <summary>
    /// 当被操作的对象发生出手动作时判断一个行为是否可行
    /// </summary>
    /// <param name="aa">出手动作类型</param>
    public bool CanAction(ActorAction aa)
    {
        switch (aa)
        {
            case ActorAction.AA_Move:
                return !CheckState(ActorState.AS_Dead) 
                    && !CheckState(ActorState.AS_FbdMov)
                    && !CheckState(ActorState.AS_Dizzy) 
                    && !CheckState(ActorState.AS_Frozen)
                    && !CheckState(ActorState.AS_Revival)
                    && !CheckState(ActorState.AS_Transform);
            // Differs from AA_AtkE only in also blocking on blinding.
            case ActorAction.AA_AtkC:
                return !CheckState(ActorState.AS_Dead)
                 && !CheckState(ActorState.AS_FbdAtk)
                    && !CheckState(ActorState.AS_Dizzy)
                    && !CheckState(ActorState.AS_Frozen)
                    && !CheckState(ActorState.AS_Revival)
                    && !CheckState(ActorState.AS_Blinding)
                    && !CheckState(ActorState.AS_Transform);
            case ActorAction.AA_AtkE:
                return !CheckState(ActorState.AS_Dead)
                    && !CheckState(ActorState.AS_FbdAtk)
                    && !CheckState(ActorState.AS_Dizzy)
                    && !CheckState(ActorState.AS_Frozen)
                    && !CheckState(ActorState.AS_Revival)
                    && !CheckState(ActorState.AS_Transform);
            // Ignores death, so a dead actor can still play a hit reaction unless it is dizzy,
            // frozen or reviving.
            case ActorAction.AA_BeAtkAnim:
                return !CheckState(ActorState.AS_Dizzy)
                    && !CheckState(ActorState.AS_Frozen)
                    && !CheckState(ActorState.AS_Revival);
            // Like movement, except that blinded actors cannot catch while transformed ones can.
            case ActorAction.AA_Catch:
                return !CheckState(ActorState.AS_Dead)
                    && !CheckState(ActorState.AS_FbdMov)
                    && !CheckState(ActorState.AS_Dizzy)
                    && !CheckState(ActorState.AS_Frozen)
                    && !CheckState(ActorState.AS_Revival)
                    && !CheckState(ActorState.AS_Blinding);
            default:
                return true;
        }
    }

    public void Dispose()
    {
        mpOwner = null;
    }
}
