/*
 * Attack AI for arena heroes. Each frame the base class handles entrance and chasing; this class
 * adds the rest. It waits out the spawn delay and then builds the two-point entrance path. When
 * idle it fires at a target in range and angle, turns and chases a target that is not, or advances
 * when there is no target. It also walks to a manual point and runs the Fire and Behit timers.
 * While idle or chasing and alive, a pending player skill is cast first; otherwise AI type 100
 * casts its ultimate when it is ready.
 */
using UnityEngine;

// 进攻AI(竞技场双方英雄): 进场后追击视野内的敌人，没有目标时向敌方推进；100 自动释放战意技能，101 由玩家释放
public class HeroAttackAI : HeroAI
{
	public HeroAttackAI( Actor owner ) : base(owner)
	{
		mBM			= (int)ActorBMBit.BMB_Accele;

		mfBornDelay = 0.5f;
		mfEnterPers = 1.5f;
	}

	override public void UpdateAI(float elapsed)
	{
		base.UpdateAI(elapsed);

		if( mPhase== AIPhase.Delay )
		{
			mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);

			mfAccum += elapsed;
			if( mfAccum >= mfBornDelay )
			{
				mPhase			= AIPhase.Enter;
				mEnterPos[0]	= mpOwner.GetPosition();
				mEnterPos[1]	= mpOwner.GetStandPos();
				// The path runs straight from the current spot to the stand position. The walk
				// always takes mfEnterPers (1.5 s), whatever the distance.
				mEnterPath.ReInitialize(2, mEnterPos);
				mfAccum			= 0.0f;
			}
		}
		else if( mPhase== AIPhase.Idle )
		{
			if( PreTarget() )
			{
				UptTarget();
				if( mTarget != null )
				{
					if( InScope() && InAngle() )
					{
						mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
						Fire( mTarget );
					}
					else
					{
						mpOwner.SetDirection(mTarget.GetPosition() - mpOwner.GetPosition());
						// If IsAhead fails, the hero only turns and stays Idle.
						if( IsAhead() )	mPhase = AIPhase.Ahead;
					}
				}
				else
				{
					Advance(elapsed);
				}
			}
			else
			{
				mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
				Fire( null );
			}
		}
		else if( mPhase== AIPhase.ManualP )
		{
			if( mpOwner.CanAction(ActorAction.AA_Move) )
			{
				mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);

				Vector3 dir	 = mManualP - mpOwner.GetPosition();
				float dist	 = mpOwner.GetSpeed() * elapsed;
				mpOwner.SetDirection(dir);
				// The hero arrives when the remaining distance fits in one step and snaps exactly
				// onto the point. Example: speed 4 and elapsed 0.05 give a 0.2 step.
				if( dir.magnitude <= dist )
				{
					mfSearchAccum	= 0.0f;
					mPhase			= AIPhase.Idle;
					Scene.msInst.UptPos(mpOwner, mManualP);
				}
				else
				{
					Scene.msInst.UptPos(mpOwner, mpOwner.GetPosition() + dir.normalized * dist);
				}
			}
			else
			{
				mPhase = AIPhase.Idle;
			}
		}
		else if( mPhase== AIPhase.Fire )
		{
			mSkillF -= elapsed;
			if( mSkillF <= 0.0f )	mPhase = AIPhase.Idle;
		}
		else if( mPhase== AIPhase.Behit )
		{
			mfBehitAccum -= elapsed;
			if( mfBehitAccum <= 0.0f )	mPhase = AIPhase.Idle;
		}

		if( (mPhase== AIPhase.Idle || mPhase== AIPhase.Ahead) && !mpOwner.IsDead() )
		{
			if( mnPSkillId > 0 )
			{
				mpOwner.DoPSkill();
			}
			else if( mpOwner.GetNAI() == 100 && mpOwner.IsESAvl() )
			{
				mpOwner.DoESkill();
			}
		}
	}

	private void Fire( Actor target )
	{
		if( IsCdOK() && mpOwner.IsCSAvl() )
		{
			// Only a C skill resets the cooldown timer.
			if( IsCSkill() )	mProp.mfCSCdElapsed = 0.0f;

			mPhase	= AIPhase.Fire;
			// DoCSkill returns how long the hero stays in the Fire phase.
			mSkillF = DoCSkill( target );
		}
	}

	// 没有目标时朝敌方一侧前进
	private void Advance(float elapsed)
	{
		mpOwner.ResetDir();
		// ResetDir first, so the step follows the default facing rather than the last target
		// direction.
		Vector3 land = mpOwner.GetPosition() + mpOwner.GetDirectionVec() * mpOwner.GetSpeed() * elapsed;
		// A step that would leave the scene scope plays idle instead, so the hero stops at the
		// edge.
		if( mpOwner.CanAction(ActorAction.AA_Move) && Scene.InScope(land) )
		{
			mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);
			Scene.msInst.UptPos(mpOwner, land);
		}
		else
		{
			mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
		}
	}
}
