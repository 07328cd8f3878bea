/*
 * Runs a stationary monster that never moves. Each Idle frame it plays the idle animation and
 * casts a skill when the cooldown and owner allow, at the target if PreTarget() and UptTarget()
 * find one, or with a null target otherwise. When it cannot act, it calls ResetDir. Behit counts
 * down the hit timer and returns to Idle; unlike the other AIs, it does not change direction.
 */
using UnityEngine;

public class MonsterFoolAI : IMonsterAI
{
    public MonsterFoolAI(Actor owner) : base(owner)
    {
    }

    public override void UpdateAI(float elapsed)
    {
        base.UpdateAI( elapsed );
        if( mPhase == AIPhase.Idle )
        {
            mpOwner.PlayAnimation( AnimType.An_Idle, true, 1.0f );
            if( PreTarget() )
            {
                mpOwner.PlayAnimation( AnimType.An_Idle, true, 1.0f );
                UptTarget();
                if( mTarget != null )
                {
                    // With a target found but the cooldown not ready, nothing changes and the
                    // checks repeat next frame.
                    if( IsCdOK() && mpOwner.IsCSAvl() )
                    {
                        if( IsCSkill() )
                        {
                            // The elapsed counter restarts only when IsCSkill() holds; the phase
                            // still becomes Fire.
                            mProp.mfCSCdElapsed = 0.0f;
                        }
                        mPhase = AIPhase.Fire;
                        mSkillF = DoCSkill( mTarget );
                    }
                }
                else
                {
                    // ResetDir runs whenever no target is found or no skill can be cast, so the
                    // facing is restored every such frame.
                    mpOwner.ResetDir();
                }
            }
            else
            {
                if( IsCdOK() && mpOwner.IsCSAvl() )
                {
                    if( IsCSkill() )
                    {
                        mProp.mfCSCdElapsed = 0.0f;
                    }
                    mPhase = AIPhase.Fire;
                    mSkillF = DoCSkill( null );
                }
                else
                {
                    mpOwner.ResetDir();
                }
            }
        }
        else if( mPhase == AIPhase.Behit )
        {
            // Behit ends once mfBehitAccum has been counted down to zero or below.
            mfBehitAccum = mfBehitAccum - elapsed;
            if( mfBehitAccum <= 0.0f )
            {
                mPhase = AIPhase.Idle;
            }
        }
    }
}
