/*
 * Movement logic shared by hero AIs, built on IAI state. UpdateAI moves None to Delay. In Enter it
 * walks the hero from its spawn point to its stand position over mfEnterPers seconds, then places
 * it in the scene, casts its opening skills and raises GE_EnterOver. In Ahead it steps toward the
 * target. Subclasses call base first, handle the remaining phases, and must fill mEnterPath before
 * Enter begins. The Manual overloads either set a target or send the hero to a point.
 */
using UnityEngine;

// 英雄AI基类: 出生延时后沿进场路径走到站位，追击目标，响应玩家指定的目标/位置
public abstract class HeroAI : IAI
{
	protected float			mfAccum;
	protected float			mfEnterPers;
	protected Vector3[]		mEnterPos;
	protected PolylinePathway mEnterPath;

	public HeroAI( Actor owner ) : base(owner)
	{
		mEnterPos	= new Vector3[2];
		mEnterPath	= new PolylinePathway();
	}

	public virtual void UptBack()		{}
	public virtual void ForceBack()		{}
	public virtual void Trans2Next()	{}

	public virtual void Manual( Actor target )
	{
		mManualA		= target;
		mfSearchAccum	= 3.0f;
	}

	public virtual void Manual( Vector3 pos )
	{
		mManualA	= null;
		mManualP	= Scene.Clamp2Scope(pos);
		// Height comes from the lane depth z, using the air or ground layer, so a chosen point
		// lies on the layer this hero moves on.
		mManualP.y	= mpOwner.IsAirForce() ? Scene.HeightAir(mManualP.z) : Scene.HeightGround(mManualP.z);
		mPhase		= AIPhase.ManualP;
	}

	override public void UpdateAI(float elapsed)
	{
		base.UpdateAI(elapsed);

		// A dead manual target is dropped so targeting falls back to normal selection.
		if( mManualA != null && mManualA.IsDead() )	mManualA = null;

		if( mPhase== AIPhase.None )
		{
			mfAccum		= 0.0f;
			mPhase		= AIPhase.Delay;
		}
		else if( mPhase== AIPhase.Enter )
		{
			mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);

			mfAccum		+= elapsed;
			// Position is the elapsed fraction of the total path length. With mfEnterPers 1.5,
			// after 0.75 s the hero is halfway along.
			mpOwner.SetPosition(mEnterPath.MapPathDistanceToPoint(mEnterPath.GetTotalPathLength() * mfAccum / mfEnterPers));

			if( mfAccum >= mfEnterPers )
			{
				Scene.msInst.InsertActor(mpOwner, mpOwner.GetStandPos());
				mpOwner.ResetDir();
				mpOwner.DoGSkill();
				mpOwner.DoBBPSkill();
				mPhase	= AIPhase.Idle;
				Events.msInst.DispatchEvent(enumGameEvent.GE_EnterOver, mpOwner);
			}
		}
		else if( mPhase== AIPhase.Ahead )
		{
			UpdateAhead(elapsed);
		}
	}

	// 走向目标直到进入战法范围和角度
	private void UpdateAhead(float elapsed)
	{
		if( !mpOwner.CanAction(ActorAction.AA_Move) )
		{
			mpOwner.PlayAnimation(AnimType.An_Idle, true, 1.0f);
			return;
		}

		UptTarget();
		if( mTarget == null )
		{
			mPhase = AIPhase.Idle;
			return;
		}

		mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);

		Vector3 pos	 = mpOwner.GetPosition();
		Vector3 land = mTarget.GetPosition();
		land.y		 = mpOwner.IsAirForce() ? Scene.HeightAir(land.z) : Scene.HeightGround(land.z);
		Vector3 dir	 = land - pos;
		float dist	 = mpOwner.GetSpeed() * elapsed;

		// The hero is within the smaller range but not yet at the right angle. Instead of closing
		// in, it moves one step along z toward the target's side.
		if( InScopeLess() )
		{
			if( InAngleLess(dir) )
			{
				mfSearchAccum	= 0.0f;
				mPhase			= AIPhase.Idle;
				return;
			}
			land	= pos;
			land.z	+= dir.z >= 0.0f ? dist : -dist;
		}
		else
		{
			// Min keeps the hero from passing the target point within one frame.
			land	= pos + dir.normalized * Mathf.Min(dist, dir.magnitude);
		}

		mpOwner.SetDirection(dir);
		Scene.msInst.UptPos(mpOwner, Scene.Clamp2Scope(land));

		// Chasing ends once IsAheadLess no longer holds.
		if( !IsAheadLess() )	mPhase = AIPhase.Idle;
	}

	override public void Dispose()
	{
		// Path and entrance points are released before base cleanup.
		if( mEnterPath != null )	mEnterPath.Dispose();
		mEnterPath	= null;
		mEnterPos	= null;

		base.Dispose();
	}
}
