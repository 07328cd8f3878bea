/*
 * Drives a defending hero frame by frame through a phase state machine layered on HeroAI. Each
 * UpdateAI call runs the base update first, then the handler for the current phase, then the
 * passive skill. Idle and Back look for targets and fire skills when they can. Back, BRule, FBack
 * and ManualP walk the owner along a two-point path. That path, its point array and the walked
 * distance are shared state, rebuilt by UptBack or Manual(pos) and read by the walking phases.
 */
using UnityEngine;

public class HeroDefenseAI : HeroAI  
{
	/// <summary>
	/// Straight two-point path from the owner's position to its stand position or manual point,
	/// walked by mBackAhead.
	/// </summary>
	private PolylinePathway mBackPath;
	private Vector3[]       mBackPos;
	/// <summary>
	/// Distance already walked along mBackPath; reset to zero whenever the path is rebuilt so
	/// walking starts at the path's first point.
	/// </summary>
	private float			mBackAhead;
	/// <summary>
	/// Total elapsed time, added at the start of every UpdateAI call before the base update.
	/// </summary>
	private float			mfBRuleAccu;
	
	public HeroDefenseAI( Actor owner ) : base(owner)
	{
		// With mBM = 1, the test 1 & 2 gives 0, so an Idle hero with no target does not walk back
		// to its stand position.
		mBM			= 1;

		// Seconds spent in Delay before entering; HeroDefenseMultiMapAI replaces both values.
		mfBornDelay = 1.5f;
		mfEnterPers = 3.0f;

		mBackPath	= new PolylinePathway();
		mBackPos	= new Vector3[2];
	}
	
	/// <summary>
	/// Acts only in Back, BRule or FBack: it faces the stand position and rebuilds the path from
	/// where the owner is now.
	/// </summary>
	override public void UptBack()
	{
		if( mPhase== AIPhase.Back ||
			mPhase== AIPhase.BRule||
			mPhase== AIPhase.FBack )
		{
			mpOwner.SetDirection(mpOwner.GetStandPos() - mpOwner.GetPosition());
			mBackPos[0]	= mpOwner.GetPosition();
			mBackPos[1]	= mpOwner.GetStandPos();
			mBackPath.ReInitialize(2, mBackPos);
			mBackAhead	= 0.0f;
		}			
	}
	
	/// <summary>
	/// The phase is set before UptBack because UptBack ignores any other phase; FBack then walks
	/// home without looking for targets.
	/// </summary>
	override public void ForceBack()
	{
		mfSearchAccum	= 0.0f;
		mPhase			= AIPhase.FBack;
		
		UptBack();
	}
	
	override public void Manual( Actor target )
	{
		base.Manual(target);
	}
	
	/// <summary>
	/// After the base call, mManualP is the goal: the path is rebuilt from the current position to
	/// it, whatever the phase.
	/// </summary>
	override public void Manual( Vector3 pos )
	{
		base.Manual(pos);
		
		mpOwner.SetDirection(mManualP - mpOwner.GetPosition());
		mBackPos[0]	= mpOwner.GetPosition();
		mBackPos[1]	= mManualP;
		mBackPath.ReInitialize(2, mBackPos);
		mBackAhead	= 0.0f;			
	}
	
	override public void UpdateAI(float elapsed)
	{
		mfBRuleAccu		+= elapsed;
		
		base.UpdateAI(elapsed);

		// Delay: after mfBornDelay seconds, an owner whose GetNAI() is 3 is placed straight at its
		// stand position. Any other owner gets an Enter path from its position to the stand
		// position, with mfAccum reset.
		if( mPhase== AIPhase.Delay )
		{
			mpOwner.PlayAnimation(AnimType.An_Idle, false, 1.0f);

			mfAccum += elapsed;
			if( mfAccum >= mfBornDelay )	
			{
				if( mpOwner.GetNAI() == 3 )
				{
					Scene.msInst.InsertActor(mpOwner, mpOwner.GetStandPos());	
					mPhase = AIPhase.Idle;				
				}
				else
				{
					mPhase = AIPhase.Enter;
					mEnterPos[0]	= mpOwner.GetPosition();
					mEnterPos[1]	= mpOwner.GetStandPos();
					mEnterPath.ReInitialize(2, mEnterPos);		
					mfAccum			= 0.0f;
				}
			}		
		}
		else if( mPhase== AIPhase.Idle )
		{
			mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
			
			// When PreTarget is false, no target is looked up and the skill is fired with a null
			// target.
			if( PreTarget() )
			{
				UptTarget();
				if( mTarget != null )
				{
					if( InScope() && InAngle() )
					{
						if( IsCdOK() && mpOwner.IsCSAvl() )
						{
							// Firing resets the cooldown timer for that skill kind; DoCSkill
							// returns the Fire phase duration, counted down in mSkillF.
							if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;
							
							mPhase	= AIPhase.Fire;
							mSkillF = DoCSkill( mTarget );
						}
					}
					else
					{
						// Target out of scope or angle: turn toward it; IsAhead decides whether to
						// advance on it.
						mpOwner.SetDirection(mTarget.GetPosition() - mpOwner.GetPosition());
						if( IsAhead() )	mPhase = AIPhase.Ahead;
					}
				}
				else if( ( mBM & 2 ) != 0 )
				{
					if( !mpOwner.AtStandPos() )
					{
						mfSearchAccum = 0.0f;
						mPhase	= AIPhase.Back;
						UptBack();
					}
					else
					{
						mpOwner.SetDirection(AHeadDir.Right);
					}
				}	
			}
			else
			{
				if( IsCdOK() && mpOwner.IsCSAvl() )
				{
					if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;
							
					mPhase	= AIPhase.Fire;
					mSkillF = DoCSkill( null );
				}
			}
		}
		else if( mPhase== AIPhase.Back )
		{
			// Targeting is checked before moving on every frame. none marks frames with no target,
			// or no usable skill, and only those frames walk. A frame spent turning toward a
			// target does not move.
			bool none = false;
			if( PreTarget() )
			{
				UptTarget();
				if( mTarget != null )
				{
					if( InScope() && InAngle() )
					{
						if( IsCdOK() && mpOwner.IsCSAvl() )
						{
							if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;
							
							mPhase	= AIPhase.Fire;
							mSkillF = DoCSkill( mTarget );
						}
						else 
						{
							// Target in range but skill not ready: stop walking home and wait in
							// Idle.
							mPhase	= AIPhase.Idle;
						}
					}
					else
					{
						mpOwner.SetDirection(mTarget.GetPosition() - mpOwner.GetPosition());
						if( IsAhead() )	mPhase = AIPhase.Ahead;
					}
				}
				else	none = true;
			}
			else
			{
				if( IsCdOK() && mpOwner.IsCSAvl() )
				{
					if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;
							
					mPhase	= AIPhase.Fire;
					mSkillF = DoCSkill( null );
				}
				else	none = true;
			}
			
			if( none )
			{
				if( mpOwner.CanAction(ActorAction.AA_Move) )
				{	
					mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);
					
					// Advances by speed times frame time, e.g. speed 4 and elapsed 0.05 walk 0.2
					// units further along the path.
					mBackAhead	+= mpOwner.GetSpeed() * elapsed;
					Vector3 to	 = mBackPath.MapPathDistanceToPoint(mBackAhead);
					 
					// On arrival the point snaps exactly to the stand position, the path is
					// disposed and the hero faces right.
					if( IsSame(to, mpOwner.GetStandPos() ) )
					{
						to						= mpOwner.GetStandPos();
						mfSearchAccum			= 0.0f;
						mPhase					= AIPhase.Idle;
						mBackPath.Dispose();
						
						mpOwner.SetDirection(AHeadDir.Right);
					}
					
					// Runs on arrival too, so the snapped point is written to the scene.
					Scene.msInst.UptPos(mpOwner, to);
				}
				else
				{
					// Movement blocked: the phase stays Back and walking resumes on a later frame.
					mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
				}
			}
		}
		else if( mPhase== AIPhase.BRule )
		{
			// BRule looks for targets only when a skill is ready, so otherwise it keeps walking.
			// Unlike Back, it never falls to Idle because of cooldown, and on arrival it does not
			// turn right.
			bool none	= true;
			
			if( IsCdOK() && mpOwner.IsCSAvl() )
			{
				if( PreTarget() )
				{
					UptTarget();
					if( mTarget != null )
					{
						if( InScope() && InAngle() )
						{
							if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;
							
							mPhase	= AIPhase.Fire;
							mSkillF = DoCSkill( mTarget );
						}
						else
						{
							mpOwner.SetDirection(mTarget.GetPosition() - mpOwner.GetPosition());
							if( IsAhead() )	mPhase = AIPhase.Ahead;
						}
					
						// Set even when only turning toward the target, so no step is taken that
						// frame.
						none = false;
					}
				}
				else
				{
					if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;
							
					mPhase	= AIPhase.Fire;
					mSkillF = DoCSkill( null );
					
					none	= false;
				}
			}
			
			if( none )
			{
				if( mpOwner.CanAction(ActorAction.AA_Move) )
				{	
					mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);
					
					mBackAhead	+= mpOwner.GetSpeed() * elapsed;
					Vector3 to	 = mBackPath.MapPathDistanceToPoint(mBackAhead);
					
					if( IsSame(to, mpOwner.GetStandPos() ) )
					{
						to						= mpOwner.GetStandPos();
						mfSearchAccum			= 0.0f;
						mPhase					= AIPhase.Idle;
						mBackPath.Dispose();
					}
					
					Scene.msInst.UptPos(mpOwner, to);
				}
				else
				{
					mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
				}
			}
		}		
		else if( mPhase== AIPhase.FBack )
		{
			// Forced return: no targeting, only walking to the stand position.
			if( mpOwner.CanAction(ActorAction.AA_Move) )
			{	
				mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);
				
				mBackAhead	+= mpOwner.GetSpeed() * elapsed;
				Vector3 to	 = mBackPath.MapPathDistanceToPoint(mBackAhead);
				 
				if( IsSame(to, mpOwner.GetStandPos() ) )
				{
					to						= mpOwner.GetStandPos();
					mfSearchAccum			= 0.0f;
					mPhase					= AIPhase.Idle;
					mBackPath.Dispose();
					
					mpOwner.SetDirection(AHeadDir.Right);
				}
				
				Scene.msInst.UptPos(mpOwner, to);
			}
			else
			{
				mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
			}
		}
		else if( mPhase== AIPhase.ManualP )
		{
			// Walks toward mManualP; if movement is blocked the phase falls straight to Idle
			// instead of waiting.
			if( mpOwner.CanAction(ActorAction.AA_Move) )
			{	
				mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);
				
				mBackAhead	+= mpOwner.GetSpeed() * elapsed;
				Vector3 to	 = mBackPath.MapPathDistanceToPoint(mBackAhead);
				 
				if( IsSame(to, mManualP ) )
				{
					to						= mManualP;
					mfSearchAccum			= 0.0f;
					mPhase					= AIPhase.Idle;
					mBackPath.Dispose();
				}
				
				Scene.msInst.UptPos(mpOwner, to);
			}
			else
			{
				mPhase = AIPhase.Idle;
			}
		}
		else if( mPhase== AIPhase.Fire )
		{
			// Fire lasts for the duration returned by DoCSkill, then returns to Idle.
			mSkillF -= elapsed;
			if( mSkillF <= 0.0f )
			{
				Property p= mpOwner.GetProperty();
				 
				mPhase = AIPhase.Idle;
			}
		}
		else if( mPhase== AIPhase.Behit )
		{
			// Hit reaction counts mfBehitAccum down to zero, then returns to Idle.
			mfBehitAccum -= elapsed;
			if( mfBehitAccum <= 0.0f )
			{
				mPhase = AIPhase.Idle;
			}
		}		
		
		// The passive skill runs on each frame that ends in Idle or Ahead, when the owner is alive
		// and mnPSkillId is positive.
		if( mPhase== AIPhase.Idle ||
			mPhase== AIPhase.Ahead )
		{
			if( mPhase	!= AIPhase.FBack &&
				!mpOwner.IsDead() &&
				mnPSkillId > 0 )
				mpOwner.DoPSkill();
		}
	}
	
	/// <summary>
	/// Disposes the path and drops both back-path fields before the base class cleans up.
	/// </summary>
	override public void Dispose()
	{
		if( mBackPath != null )	mBackPath.Dispose();
		mBackPath = null;
		mBackPos  = null;
		
		base.Dispose();
	}
}
