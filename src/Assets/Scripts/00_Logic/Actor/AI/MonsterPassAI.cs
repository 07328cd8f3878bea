/*
 * Runs a monster that walks across the stage. In Idle it casts a skill at a target, or with a null
 * target when PreTarget() fails; if it cannot cast, it faces left and enters Ahead. In Ahead the
 * same targeting and firing checks run every frame before any movement, so the monster can stop to
 * fire at any moment. When nothing fires, it walks along x in its facing direction. Reaching the
 * left margin sends a one-time pass notification, and walking left also reports reaching the right
 * edge band and the centre once each. Behit counts down the hit timer, then faces left and returns
 * to Idle.
 */
using UnityEngine;

// 过场怪
public class MonsterPassAI : IMonsterAI
{
    public MonsterPassAI( Actor owner ) : base( owner )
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
                    if( IsCdOK() && mpOwner.IsCSAvl() )
                    {
                        if( IsCSkill() )
                        {
                            mProp.mfCSCdElapsed = 0.0f;
                        }
                        mPhase = AIPhase.Fire;
                        mSkillF = DoCSkill( mTarget );
                    }
                }
                else
                {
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
                    mSkillF = DoCSkill( null );
                }
                else
                {
                    mpOwner.SetDirection( AHeadDir.Left );
                    mPhase = AIPhase.Ahead;
                }
            }
        }
        else if( mPhase == AIPhase.Ahead )
        {
            // bAhead is set only when no skill was cast and no target forced a return to Idle;
            // only then does the monster walk.
            bool bAhead = false;
            if( PreTarget() )
            {
                UptTarget();
                if( mTarget != null )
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
                        // A target is present but the cooldown is not ready, so the monster halts
                        // in Idle rather than walking past it.
                        mPhase = AIPhase.Idle;
                    }
                }
                else
                {
                    bAhead = true;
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
                    bAhead = true;
                }
            }
            if( bAhead )
            {
                if( mpOwner.CanAction( ActorAction.AA_Move ) )
                {
                    AnimType anim = AnimType.An_Move;
                    Vector3 land = mpOwner.GetPosition();
                    float dist = mpOwner.GetSpeed() * elapsed;
                    // Facing right, the step is applied with no boundary check.
                    if( mpOwner.GetDirection() == AHeadDir.Right )
                    {
                        land.x += dist;
                        Scene.msInst.UptPos( mpOwner, land );
                    }
                    else
                    {
                        land.x -= dist;
                        // Facing left, the step is only applied while x stays above LeftScope +
                        // 1.5 grid edges. At the limit the monster stops, and the pass events fire
                        // once.
                        if( land.x > Scene.LeftScope() + 1.5f * Scene.GridEdge )
                        {
                            Scene.msInst.UptPos( mpOwner, land );
                        }
                        else
                        {
                            // mbNotified makes GE_ActorPass, and GE_CampBehit for monsters,
                            // dispatch only once per AI. The idle animation is chosen only on that
                            // frame.
                            if( !mbNotified )
                            {
                                Events.msInst.DispatchEvent( enumGameEvent.GE_ActorPass, mpOwner );
                                if( mpOwner.IsMonster() )
                                {
                                    Events.msInst.DispatchEvent( enumGameEvent.GE_CampBehit, mpOwner );
                                }
                                anim = AnimType.An_Idle;
                                mbNotified = true;
                            }
                        }

                        // The position reports step mnNotifyPos from 2 to 1 to 0, so edge must
                        // come before centre, and each fires once. Both can fire in the same frame
                        // because the second check sees the 1 just set. With RightScope 20,
                        // LeftScope 0 and GridEdge 2, the edge fires at x <= 17 and the centre at
                        // x <= 10. A start value of 1 reports only the centre.
                        if( mnNotifyPos > 0 )
                        {
                            // The checks use the computed land.x even when the step was blocked at
                            // the left margin.
                            if( land.x <= Scene.RightScope() - Scene.GridEdge * 1.5f && mnNotifyPos == 2 )
                            {
                                mnNotifyPos = 1;
                                Events.msInst.DispatchEvent( enumGameEvent.GE_ArrivedEdge, mpOwner );
                            }
                            if( land.x <= ( Scene.RightScope() + Scene.LeftScope() ) / 2 && mnNotifyPos == 1 )
                            {
                                mnNotifyPos = 0;
                                Events.msInst.DispatchEvent( enumGameEvent.GE_ArrivedCenter, mpOwner );
                            }
                        }
                    }
                    mpOwner.PlayAnimation( anim, true, 1.0f );
                }
                else
                {
                    mpOwner.PlayAnimation( AnimType.An_Idle, true, 1.0f );
                }
            }
        }
        else if( mPhase == AIPhase.Behit )
        {
            mfBehitAccum = mfBehitAccum - elapsed;
            if( mfBehitAccum <= 0.0f )
            {
                // After hit-stun the monster faces left again, so it resumes walking left.
                mpOwner.SetDirection( AHeadDir.Left );
                mPhase = AIPhase.Idle;
            }
        }
    }
}
