/*
 * Adds a Trans phase to the defense AI that slides the hero from its current position to its stand
 * position over a fixed time. Trans2Next builds the path and timer, and UpdateAI advances it after
 * the base update each frame.
 */
using UnityEngine;

public class HeroDefenseMultiMapAI : HeroDefenseAI  
{
	public HeroDefenseMultiMapAI( Actor owner ) : base(owner)
	{
		mfBornDelay = 2.0f;
		mfEnterPers = 1.2f;
	}
	
	override public void UpdateAI(float elapsed)
	{
		base.UpdateAI(elapsed);
		
		if( mPhase== AIPhase.Trans )
		{
			mpOwner.PlayAnimation(AnimType.An_Move, true, 1.0f);
			
			mfAccum				+= elapsed;
			float len			 = mEnterPath.GetTotalPathLength();
			// The distance is the fraction of time passed times the path length, e.g. length 6,
			// mfAccum 1.2 and mfEnterPers 2.4 give 3, the halfway point.
			float dist		     = (float)(len * mfAccum / mfEnterPers);
			Vector3 tp			 = mEnterPath.MapPathDistanceToPoint(dist);
			
			// Sets the position directly rather than through Scene.msInst.UptPos.
			mpOwner.SetPosition(tp);
			
			if( mfAccum >= mfEnterPers )
			{
				mPhase = AIPhase.Idle;
			}
		}
	}

	override public void Dispose()
	{
		base.Dispose();
	}
	
	override public void Trans2Next()
	{
		mfAccum				= 0.0f;
		// Replaces the constructor's 1.2, so this duration stays for any later use of mfEnterPers.
		mfEnterPers			= 2.4f;
		mEnterPos[0]		= mpOwner.GetPosition();
		mEnterPos[1]		= mpOwner.GetStandPos();
		mEnterPath.ReInitialize(2, mEnterPos);		
		mpOwner.SetDirection(AHeadDir.Right);
		
		mPhase				= AIPhase.Trans;
	}
}
