/*
 * Drives one monster each frame as a small state machine over mPhase; base.UpdateAI runs first,
 * and this override acts only in Idle, Ahead and Behit. In Idle it picks a target and fires a
 * skill when the target is in scope and angle; otherwise it turns toward the target and may switch
 * to Ahead. With no target it faces left and advances. In Ahead it steps toward the target, or
 * walks left with no target, and fires when close and aligned. Behit counts down a timer, then
 * returns to Idle facing left.
 */
using UnityEngine;

public class MonsterDefenseAI : IMonsterAI
{
    public MonsterDefenseAI(Actor owner) : base(owner)
    {
    }

    public override void UpdateAI( float elapsed )
    {
        base.UpdateAI( elapsed );
        if( mPhase == AIPhase.Idle )
        {
            if( PreTarget() )
            {
                mpOwner.PlayAnimation( AnimType.An_Idle, true, 1.0f );
                UptTarget();
                if( mTarget != null )
                {
                    // A target in scope and angle but with the cooldown not ready leaves the phase
                    // at Idle, so the same checks repeat next frame.
                    if( InScope() && InAngle() )
                    {
                        if( IsCdOK() && mpOwner.IsCSAvl() )
                        {
                            if( IsCSkill() )
                            {
                                // mProp.mfCSCdElapsed restarts at zero only when IsCSkill() holds.
                                // The phase still moves to Fire, and the DoCSkill result is kept
                                // in mSkillF.
                                mProp.mfCSCdElapsed = 0.0f;
                            }
                            mPhase = AIPhase.Fire;
                            mSkillF = DoCSkill( mTarget );
                        }
                    }
                    else
                    {
                        mpOwner.SetDirection( mTarget.GetPosition() - mpOwner.GetPosition() );
                        if( IsAhead() )
                        {
                            mPhase = AIPhase.Ahead;
                        }
                    }
                }
                else
                {
                    // With no target the monster faces left and enters Ahead, where the no-target
                    // branch walks it left.
                    mpOwner.SetDirection( AHeadDir.Left );
                    mPhase = AIPhase.Ahead;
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
                    // When PreTarget() fails, the skill can still be cast, with a null target.
                    mSkillF = DoCSkill( null );
                }
            }
        }
        else if( mPhase == AIPhase.Ahead )
        {
            if( mpOwner.CanAction( ActorAction.AA_Move ) )
            {
                UptTarget();
                mpOwner.PlayAnimation( AnimType.An_Move, true, 1.0f );
                if( mTarget != null )
                {
                    Vector3 land = mTarget.GetPosition();
                    // When owner and target are on different layers, the destination height is
                    // taken from the owner's own layer at the target's z. An air monster aims at
                    // HeightAir, a ground one at HeightGround.
                    if( mpOwner.IsAirForce() && !mTarget.IsAirForce() )
                    {
                        land.y = Scene.HeightAir( land.z );
                    }
                    else if( !mpOwner.IsAirForce() && mTarget.IsAirForce() )
                    {
                        land.y = Scene.HeightGround( land.z );
                    }
                    Vector3 dir = land - mpOwner.GetPosition();
                    bool bAngle = InAngleLess( dir );
                    // This frame's step length; for example, speed 2 and elapsed 0.05 give 0.1
                    // units.
                    float dist = mpOwner.GetSpeed() * elapsed;
                    bool bMove = false;
                    if( InScopeLess() )
                    {
                        if( bAngle )
                        {
                            if( IsCdOK() && mpOwner.IsCSAvl() )
                            {
                                if( IsCSkill() )
                                {
                                    mProp.mfCSCdElapsed = 0.0f;
                                }
                                mPhase = AIPhase.Fire;
                                mSkillF = DoCSkill( mTarget );
                            }
                            else
                            {
                                // In range and aligned but unable to fire: mfSearchAccum is reset
                                // and the AI drops back to Idle without moving.
                                mfSearchAccum = 0.0f;
                                mPhase = AIPhase.Idle;
                            }
                        }
                        else
                        {
                            // In range but outside the angle, the monster does not close in and
                            // only slides along z by dist. dir.z >= 0 picks +z, so an equal z also
                            // slides +z.
                            land = mpOwner.GetPosition();
                            if( dir.z >= 0.0f )
                            {
                                land.z = land.z + dist;
                            }
                            else
                            {
                                land.z = land.z - dist;
                            }
                            bMove = true;
                        }
                    }
                    else
                    {
                        // Normalizing makes the step toward the target exactly dist long. When out
                        // of angle, an extra z offset of dist is added toward the target's side,
                        // so the total step can exceed dist.
                        dir.Normalize();
                        land = mpOwner.GetPosition() + dir * dist;
                        if( !bAngle )
                        {
                            if( dir.z >= 0.0f )
                            {
                                land.z = land.z + dist;
                            }
                            else
                            {
                                land.z = land.z - dist;
                            }
                        }
                        bMove = true;
                    }
                    if( bMove )
                    {
                        Scene.msInst.UptPos( mpOwner, land );
                        // After each move, once IsAheadLess() fails the monster turns to face the
                        // target and returns to Idle to re-run the fire checks.
                        if( !IsAheadLess() )
                        {
                            mpOwner.SetDirection( mTarget.GetPosition() - mpOwner.GetPosition() );
                            mPhase = AIPhase.Idle;
                        }
                    }
                }
                else
                {
                    Vector3 land = mpOwner.GetPosition();
                    float dist = mpOwner.GetSpeed() * elapsed;
                    land.x -= dist;
                    // The walk left is blocked at a margin of 1.5 grid edges from the left edge.
                    // With LeftScope 0 and GridEdge 2, x must stay above 3; otherwise the step is
                    // dropped and the monster stands still.
                    if( land.x > Scene.LeftScope() + 1.5f * Scene.GridEdge )
                    {
                        Scene.msInst.UptPos( mpOwner, land );
                    }
                }
            }
            else
            {
                // When moving is not allowed, only the idle animation plays and the phase stays
                // Ahead, so the move is retried next frame.
                mpOwner.PlayAnimation( AnimType.An_Idle, true, 1.0f );
            }
        }
        else if( mPhase == AIPhase.Behit )
        {
            // The hit-stun timer counts down by frame time. For example, mfBehitAccum 0.3 with
            // elapsed 0.1 returns to Idle on the third frame.
            mfBehitAccum = mfBehitAccum - elapsed;
            if( mfBehitAccum <= 0.0f )
            {
                mpOwner.SetDirection( AHeadDir.Left );
                mPhase = AIPhase.Idle;
            }
        }
    }
}
