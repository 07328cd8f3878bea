/*
 * Runs an actor's per-frame AI. The abstract base tracks the current skill and its config, finds
 * and keeps a target, casts skills, and plays hit reactions. The Hit* methods set start and end
 * positions, timers and a phase. UpdateAI then moves the actor through that phase each frame and
 * returns it to Idle when done. DoSkill keeps earlier casts that are still running in a reusable
 * cache so SetUTMode can still reach them. The monster subclass adds a birth delay, waits out each
 * cast's returned duration, and fires pending or extra skills while idle. UptTarget's search
 * throttle uses mfSearchAccum, which only UpdateAI advances.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IAI
{
	protected Actor mpOwner;
	protected Property mProp;
	protected AIPhase mPhase;
	protected int mnSkillId;
	protected SkillSkillConfig mSkillCfg;
	/// <summary>
	/// Squared skill scope, so range checks compare against sqrMagnitude with no square root; for
	/// example, scope 30 gives 900.
	/// </summary>
	protected int mnSqrtScope;
	protected float mfSearchAccum;
	protected Actor mTarget;

	protected bool mbOn = true;
	/// <summary>
	/// Bit 0 picks the search origin for non-monster owners in Detect.
	/// </summary>
	protected int mBM = 1;
	/// <summary>
	/// Set to 0 by the monster subclass's constructor; in the None phase the monster waits this
	/// long before its first action.
	/// </summary>
	protected float mfBornDelay = 1.5F;
	/// <summary>
	/// If set and in the camp being searched, Detect returns this actor without searching.
	/// </summary>
	protected Actor mManualA;
	protected Vector3 mManualP;
	/// <summary>
	/// Remaining duration returned by the last DoSkill; the monster subclass counts it down while
	/// in Fire.
	/// </summary>
	protected float mSkillF;

	public IAI(Actor owner)
	{
		mpOwner = owner;
		mProp = mpOwner.GetProperty();
		// Starts on mnCS; a missing config leaves scope 0, so InScope passes only when both XZ
		// positions coincide.
		mnSkillId = mProp.mnCS;
		mSkillCfg = SkillMgr.msInst.GetSkillCfg(mnSkillId);
		if (mSkillCfg != null)
		{
			mnSqrtScope = mSkillCfg.scope * mSkillCfg.scope;
		}
		else
		{
			mnSqrtScope = 0;
		}
		mDSC = new List<DidSkillCache>();
	}

	public virtual void UpdateAI(float elapsed)
	{
		mfSearchAccum += elapsed;
		// Advances in every phase; IsCdOK compares it with mfCsCD.
		mProp.mfCSCdElapsed += elapsed;

		// When a delay set by DoPSkill(id, delay) runs out, its id becomes the pending mnPSkillId,
		// which the monster subclass fires when idle.
		if (mfPSDelayTime >= 0)
		{
			mfPSDelayTime -= elapsed;
			if (mfPSDelayTime <= 0 && mnPSDelayId > 0)
			{
				mnPSkillId = mnPSDelayId;
			}
		}

		if (mPhase == AIPhase.Repel)
		{
			// Moves 1200 units per second along x, signed by mToPos.x, where HitBack stores the
			// direction. At 60 fps that is 20 per frame, so a 200-unit repel ends after 10 frames.
			float _speed = elapsed * 1200F;
			Vector3 _mypos = mpOwner.GetPosition();
			if (mToPos.x >= 0)
			{
				_mypos.x += _speed;
			}
			else
			{
				_mypos.x -= _speed;
			}
			_mypos = Scene.Clamp2Scope(_mypos);
			// Counts distance before clamping, so the repel still ends at a scene edge even when
			// the position stops changing.
			mfDisAccum += _speed;
			if (mfDisAccum >= mfRepelDis)
			{
				// Height is snapped to air or ground for the current z only on the final frame.
				if (mpOwner.IsAirForce())
				{
					_mypos.y = Scene.HeightAir(_mypos.z);
				}
				else
				{
					_mypos.y = Scene.HeightGround(_mypos.z);
				}
				mPhase = AIPhase.Idle;
			}
			Scene.msInst.UptPos(mpOwner, _mypos);
		}
		else if (mPhase == AIPhase.Shock)
		{
			mfTimeAccum += elapsed;
			Vector3 _mvec = mToPos - mFromPos;
			Vector3 _pvec = _mvec;
			_pvec.y = 0;
			// The base curve is walked by time over 0.25 s; at 0.125 s the point is halfway along
			// the path length.
			float _cumlen = mPolyLine.GetTotalPathLength() * mfTimeAccum / 0.25F;
			Vector3 _ps = mPolyLine.MapPathDistanceToPoint(_cumlen);
			Quaternion _q1 = Quaternion.FromToRotation(Vector3.right, _pvec);
			Quaternion _q2 = Quaternion.FromToRotation(_pvec, _mvec);
			float _scale = _mvec.magnitude;
			// Rotates base-curve points from +x into the horizontal travel direction, tilts them
			// onto the true from-to vector, scales by its length and offsets by mFromPos.
			_ps = _q2 * (_q1 * _ps) * _scale + mFromPos;
			if (mfTimeAccum >= 0.25F)
			{
				if (mpOwner.IsAirForce())
				{
					_ps.y = Scene.HeightAir(_ps.z);
				}
				else
				{
					_ps.y = Scene.HeightGround(_ps.z);
				}
				mPhase = AIPhase.Idle;
			}
			Scene.msInst.UptPos(mpOwner, _ps);
		}
		else if (mPhase == AIPhase.Throw)
		{
			mfTimeAccum += elapsed;
			// Throw stage 1 decelerates and stage 2 accelerates. Distances are divided by mfScale
			// because HitThrow multiplied the speed by it, so they are in base-curve units.
			if (mnTh == 1 || mnTh == 2)
			{
				if (mnTh == 1)
				{
					mfDisAccumTh1 = (mfSpeed * mfTimeAccum - 0.5F * mfAccel * mfTimeAccum * mfTimeAccum) / mfScale;
					// With speed 6·L·p·s and accel 18·L·p·s from HitThrow, both tests trip at t =
					// 1/3 s. Covered distance is 2Lp − Lp = Lp, a fraction p of path length L, and
					// speed is then 0.
					if (mfDisAccumTh1 >= mfProportion * mPolyLine.GetTotalPathLength()
						|| mfTimeAccum >= mfSpeed / mfAccel)
					{
						mfSpeed = Mathf.Max(0, mfSpeed - mfAccel * mfTimeAccum);
						// Chosen so the remaining (1−p)·L is covered in another 1/3 s; with speed
						// 0 the distance is 9(1−p)L·t², which reaches (1−p)L at t = 1/3.
						mfAccel = 18F * (1F - mfProportion) * mPolyLine.GetTotalPathLength() * mfScale - 6F * mfSpeed;
						mfTimeAccum = 0;
						mnTh = 2;
					}
					mfDisAccum = mfDisAccumTh1;
				}
				else if (mnTh == 2)
				{
					float dis = (mfSpeed * mfTimeAccum + 0.5F * mfAccel * mfTimeAccum * mfTimeAccum) / mfScale;
					mfDisAccum = mfDisAccumTh1 + dis;
					mpOwner.PlayAnimation(AnimType.An_Fly, false, 1);
				}
				// At full path length the actor is put exactly on mToPos and the timer restarts
				// for the landing stage.
				if (mfDisAccum >= mPolyLine.GetTotalPathLength())
				{
					mfTimeAccum = 0;
					Scene.msInst.UptPos(mpOwner, mToPos);
					mnTh = 3;
				}
				else
				{
					Vector3 _ps = mPolyLine.MapPathDistanceToPoint(mfDisAccum);
					Vector3 _mvec = mToPos - mFromPos;
					Vector3 _pvec = _mvec;
					_pvec.y = 0;
					Quaternion _q1 = Quaternion.FromToRotation(Vector3.right, _pvec);
					Quaternion _q2 = Quaternion.FromToRotation(_pvec, _mvec);
					_ps = _q2 * (_q1 * _ps) * mfScale + mFromPos;
					Scene.msInst.UptPos(mpOwner, _ps);
				}
			}
			else if (mnTh == 3)
			{
				mpOwner.PlayAnimation(AnimType.An_Fall, false, 1);
				// The landing stage holds the fall animation for 0.625 s before returning to Idle.
				if (mfTimeAccum >= 0.625F)
				{
					mPhase = AIPhase.Idle;
				}
			}
		}
		else if (mPhase == AIPhase.BeCatch)
		{
			// Follows the catcher at the fixed offset HitBeCatch stored in mToPos. It drops to
			// Idle when the catcher is gone or can't catch, or when the offset point leaves the
			// scene (it is clamped first).
			if (mpCatcher != null && mpCatcher.CanAction(ActorAction.AA_Catch))
			{
				Vector3 _tarpos = mpCatcher.GetPosition() + mToPos;
				if (!Scene.InScope(_tarpos))
				{
					_tarpos = Scene.Clamp2Scope(_tarpos);
					mPhase = AIPhase.Idle;
				}
				Scene.msInst.UptPos(mpOwner, _tarpos);
			}
			else
			{
				mPhase = AIPhase.Idle;
			}
		}
		else if (mPhase == AIPhase.Float1)
		{
			mfTimeAccum += elapsed;
			// HitFloat1 already raised the actor; after 0.3 s it drops straight back to mFromPos.
			if (mfTimeAccum >= 0.3F)
			{
				mpOwner.SetPosition(mFromPos);
				mPhase = AIPhase.Idle;
			}
		}
		else if (mPhase == AIPhase.Float2)
		{
			mfTimeAccum += elapsed;
			if (mnTh == 0) //上升前静止
			{
				if (mfTimeAccum >= 0.4F)
				{
					mfTimeAccum = 0;
					mnTh = 1; //上升
				}
			}
			else if (mnTh == 1) //上升
			{
				// Vector3.Slerp treats both positions as vectors from the world origin, so the
				// path can bend rather than rise in a straight line.
				Vector3 _ps = Vector3.Slerp(mFromPos, mToPos, mfTimeAccum / mfTimePersist);
				mpOwner.SetPosition(_ps);
				if (mfTimeAccum >= mfTimePersist)
				{
					mfTimeAccum = 0;
					mnTh = 2; //刚到顶点后静止
				}
			}
			else if (mnTh == 2) //刚到顶点后静止
			{
				if (mfTimeAccum >= 0.175F)
				{
					mfTimeAccum = 0;
					// Swaps the endpoints so the descent runs from the current top back to the
					// start, taking 0.75 of the rise time.
					mToPos = mFromPos;
					mFromPos = mpOwner.GetPosition();
					mnTh = 3; //下降
				}
			}
			else if (mnTh == 3) //下降
			{
				if (mfTimeAccum >= mfTimePersist * 0.75F)
				{
					mpOwner.SetPosition(mToPos);
					mPhase = AIPhase.Idle;
				}
				else
				{
					Vector3 _ps = Vector3.Slerp(mFromPos, mToPos, mfTimeAccum / (mfTimePersist * 0.75F));
					mpOwner.SetPosition(_ps);
				}
			}
		}
	}

	/// <summary>
	/// With a target, it searches again after more than 2 s or once the target leaves scope;
	/// without one, every 0.5 s. The die handler moves to the new target so only the current one
	/// can clear it.
	/// </summary>
	public void UptTarget()
	{
		if (mTarget != null)
		{
			if (mfSearchAccum > 2 || !InScope())
			{
				mfSearchAccum = 0;
				mTarget.mListener_Die -= OnTargetDie;
				mTarget = Detect();
				if (mTarget != null)
				{
					mTarget.mListener_Die += OnTargetDie;
				}
			}
		}
		else
		{
			if (mfSearchAccum > 0.5F)
			{
				mfSearchAccum = 0;
				mTarget = Detect();
				if (mTarget != null)
				{
					mTarget.mListener_Die += OnTargetDie;
				}
			}
		}
	}

	void OnTargetDie(Actor target)
	{
		if (mTarget == target)
		{
			// Setting the timer to 2 makes the next UptTarget call, which needs more than 0.5 s
			// without a target, search at once.
			mfSearchAccum = 2;
			mTarget.mListener_Die -= OnTargetDie;
			mTarget = null;
		}
	}

	protected bool InScope()
	{
		return (mpOwner.GetPositionIgnoreY() - mTarget.GetPositionIgnoreY()).sqrMagnitude <= mnSqrtScope;
	}

	/// <summary>
	/// When both face the same way it uses 0.64 = 0.8² of the squared scope, matching GetScopeLess.
	/// For scope 50, the radius falls to 40 (1600 instead of 2500).
	/// </summary>
	protected bool InScopeLess()
	{
		if (mpOwner.GetDirection() == mTarget.GetDirection())
		{
			return (mpOwner.GetPositionIgnoreY() - mTarget.GetPositionIgnoreY()).sqrMagnitude <= mnSqrtScope * 0.64F;
		}
		else
		{
			return InScope();
		}
	}

	protected float GetScopeLess()
	{
		if (mpOwner.GetDirection() == mTarget.GetDirection())
		{
			return mSkillCfg.scope * 0.8F;
		}
		else
		{
			return mSkillCfg.scope;
		}
	}

	/// <summary>
	/// Angle 0 or less means no limit. Otherwise the target is measured from +x or −x by the side
	/// it lies on, so the cone opens both ways whatever the facing; a target at the same x is never
	/// inside.
	/// </summary>
	protected bool InAngle()
	{
		bool _ret = false;
		if (mSkillCfg.angle > 0)
		{
			float _angle = 0;
			Vector3 _targetdir = mTarget.GetPosition() - mpOwner.GetPosition();
			if (_targetdir.x > 0)
			{
				_angle = Vector3.Angle(Vector3.right, _targetdir);
				if (_angle <= mSkillCfg.angle / 2)
				{
					_ret = true;
				}
			}
			else if (_targetdir.x < 0)
			{
				_angle = Vector3.Angle(Vector3.left, _targetdir);
				if (_angle <= mSkillCfg.angle / 2)
				{
					_ret = true;
				}
			}
		}
		else
		{
			_ret = true;
		}
		return _ret;
	}

	/// <summary>
	/// Same test on a given direction with a half-angle 10 degrees smaller; for example, angle 60
	/// allows up to 20 degrees.
	/// </summary>
	protected bool InAngleLess(Vector3 dir)
	{
		bool _ret = false;
		if (mSkillCfg.angle > 0)
		{
			float _angle = 0;
			if (dir.x > 0)
			{
				_angle = Vector3.Angle(Vector3.right, dir);
				if (_angle <= mSkillCfg.angle / 2 - 10)
				{
					_ret = true;
				}
			}
			else if (dir.x < 0)
			{
				_angle = Vector3.Angle(Vector3.left, dir);
				if (_angle <= mSkillCfg.angle / 2 - 10)
				{
					_ret = true;
				}
			}
		}
		else
		{
			_ret = true;
		}
		return _ret;
	}

	protected bool InView()
	{
		return (mpOwner.GetStandPosIgnoreY() - mTarget.GetPositionIgnoreY()).sqrMagnitude <= mpOwner.GetView() * mpOwner.GetView();
	}

	protected bool IsSame(Vector3 from, Vector3 to)
	{
		// Within 2 units, compared squared.
		return (from - to).sqrMagnitude <= 4;
	}

	protected bool IsAhead()
	{
		bool _ret = true;
		// Only a ground owner against an air target, with a skill scope below Scene.AirHeight, can
		// fail. Then an x gap under 100 (25 in IsAheadLess) counts as not ahead.
		if (!mpOwner.IsAirForce() && mTarget.IsAirForce() && mnSqrtScope < Scene.AirHeight * Scene.AirHeight)
		{
			if (Mathf.Abs(mpOwner.GetPosition().x - mTarget.GetPosition().x) < 100)
			{
				_ret = false;
			}
		}
		return _ret;
	}

	protected bool IsAheadLess()
	{
		bool _ret = true;
		if (!mpOwner.IsAirForce() && mTarget.IsAirForce() && mnSqrtScope < Scene.AirHeight * Scene.AirHeight)
		{
			if (Mathf.Abs(mpOwner.GetPosition().x - mTarget.GetPosition().x) < 25)
			{
				_ret = false;
			}
		}
		return _ret;
	}

	Actor Detect()
	{
		// Handles only configs with tarbase 1 and tarcate 2; anything else is logged and yields
		// null. The result is the first actor Search returns.
		Actor _target = null;
		//根据当前技能搜索目标
		if (mSkillCfg.tarbase == 1 && mSkillCfg.tarcate == 2)
		{
			ActorCamp _tarcamp = ActorMgr.msInst.ToActorCamp(mpOwner, mSkillCfg.tarcamp);
			List<Actor> _tars = null;
			if (mpOwner.IsMonster())
			{
				int _arm = mSkillCfg.arm;
				AHeadDir _dir = mpOwner.GetDirection();
				float _angle = mSkillCfg.angle;
				// For NAI 5 monsters the facing and cone are dropped. In both branches arm 1 falls
				// back to 0 when no land target exists.
				if (mpOwner.GetNAI() == 5)
				{
					if (_arm == 1 && !ActorMgr.msInst.HasLandTarget(mpOwner, mSkillCfg.tarcamp))
					{
						_arm = 0;
					}
					_dir = AHeadDir.None;
					_angle = 0;
				}
				_tars = ActorMgr.msInst.Search(mpOwner.GetActorCamp(), mpOwner.GetStandPosIgnoreY(), mpOwner.GetPositionIgnoreY(),
					_tarcamp, _arm, 1, mpOwner.GetView(), _dir, _angle);
				if (_tars.Count > 0)
				{
					_target = _tars[0];
				}
			}
			else
			{
				int _arm = mSkillCfg.arm;
				if (_arm == 1 && !ActorMgr.msInst.HasLandTarget(mpOwner, mSkillCfg.tarcamp))
				{
					_arm = 0;
				}
				if (mManualA != null && _tarcamp == mManualA.GetActorCamp())
				{
					_target = mManualA;
				}
				else
				{
					// NAI 5 or bit 0 of mBM searches from the current position, otherwise from the
					// stand position.
					if (mpOwner.GetNAI() == 5 || (mBM & 1) != 0)
					{
						_tars = ActorMgr.msInst.Search(mpOwner.GetActorCamp(), mpOwner.GetPositionIgnoreY(),
							mpOwner.GetPositionIgnoreY(), _tarcamp, _arm, 1, mpOwner.GetView(), AHeadDir.None, 0);
					}
					else
					{
						_tars = ActorMgr.msInst.Search(mpOwner.GetActorCamp(), mpOwner.GetStandPosIgnoreY(),
							mpOwner.GetPositionIgnoreY(), _tarcamp, _arm, 1, mpOwner.GetView(), AHeadDir.None, 0);
					}
					if (_tars.Count > 0)
					{
						_target = _tars[0];
					}
				}
			}
		}
		else
		{
			Utility.LogError("UnSuitable param of cskill: " + mProp.mnCS);
		}
		return _target;
	}

	public void SetBornDelay(float delay)
	{
		mfBornDelay = delay;
	}

	public void SetBM(int bmmode)
	{
		mBM = bmmode;
	}

	public int GetBM()
	{
		return mBM;
	}

	public AIPhase GetPhase()
	{
		return mPhase;
	}

	public void SetPhase(AIPhase phase)
	{
		mPhase = phase;
	}

	public Actor GetTarget()
	{
		return mTarget;
	}

	public void SwitchAI(bool on)
	{
		mbOn = on;
	}

	public bool IsAIOn()
	{
		return mbOn;
	}

	protected bool IsCSkill()
	{
		return mnSkillId == mProp.mnCS && mnSkillId != 0;
	}

	/// <summary>
	/// A missing config is never ready; only the mnCS skill has a cooldown.
	/// </summary>
	protected bool IsCdOK()
	{
		if (mSkillCfg != null)
		{
			if (IsCSkill())
			{
				return mProp.mfCSCdElapsed >= mProp.mfCsCD;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	bool IsCPSkill()
	{
		if (mSkillCfg != null)
		{
			// Checks only the first two mnCPSs entries.
			if (mProp.mnCPSs[0] == mnSkillId || mProp.mnCPSs[1] == mnSkillId)
			{
				return true;
			}
		}
		return false;
	}

	protected bool PreTarget()
	{
		if (mSkillCfg != null)
		{
			if (mSkillCfg.tarbase == 1 && mSkillCfg.tarcate == 2)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Casts the skill that was current on entry and picks the one for the next call. Example: mnCS
	/// 100, mnCPSs [200, 0] with rate 0.3. A call casts 100 and, 30% of the time, makes 200
	/// current. The next call casts 200 and makes 100 current again.
	/// </summary>
	protected float DoCSkill(Actor target)
	{
		mTarget = target;

		if (IsCPSkill())
		{
			// A current CP skill with no valid target left reverts to mnCS before choosing.
			if (!ActorMgr.msInst.HasTarget(mpOwner, mSkillCfg.tarcamp, mSkillCfg.arm))
			{
				mnSkillId = mProp.mnCS;
				mSkillCfg = SkillMgr.msInst.GetSkillCfg(mnSkillId);
				if (mSkillCfg != null)
				{
					mnSqrtScope = mSkillCfg.scope * mSkillCfg.scope;
				}
				else
				{
					mnSqrtScope = 0;
				}
			}
		}
		int _skill = 0;
		if (IsCSkill())
		{
			for (int i = 0; i < mProp.mnCPSs.Length; ++i)
			{
				// Entries are tried in order and the first whose rate reaches the roll wins; a
				// rate of 1 always wins.
				if (mProp.mnCPSs[i] > 0 && mProp.mfCPSRates[i] >= UnityEngine.Random.Range(0F, 1F))
				{
					_skill = mProp.mnCPSs[i];
					break;
				}
			}
			mpOwner.RestoreMp(0, mpOwner.GetProperty().mfMpRstByAtk);
		}
		else
		{
			_skill = mProp.mnCS;
		}
		int _old = mnSkillId;
		if (_skill > 0 && mnSkillId != _skill)
		{
			mnSkillId = _skill;
			mSkillCfg = SkillMgr.msInst.GetSkillCfg(mnSkillId);
			if (mSkillCfg != null)
			{
				mnSqrtScope = mSkillCfg.scope * mSkillCfg.scope;
			}
			else
			{
				mnSqrtScope = 0;
			}
		}
		return DoSkill(_old);
	}

	protected int mnPSkillId;
	float mfPSDelayTime;
	int mnPSDelayId;

	/// <summary>
	/// Overwrites any earlier schedule; UpdateAI promotes it once the delay has passed.
	/// </summary>
	public void DoPSkill(int skillid, float delay)
	{
		mnPSDelayId = skillid;
		mfPSDelayTime = delay;
	}

	public void DoPSkill()
	{
		if (mnPSkillId > 0)
		{
			int _skillid = mnPSkillId;
			// Cleared before casting so the same pending id is not cast twice.
			mnPSkillId = 0;
			mpOwner.PlayAnimation(AnimType.An_Empty, false, 1);
			mPhase = AIPhase.Fire;
			mSkillF = DoSkill(_skillid);
			if (mnPSkillId == mnPSDelayId)
			{
				mnPSDelayId = 0;
			}
		}
	}

	public void DoESkill()
	{
		// A breakable running skill is broken before the extra skill mnES is cast.
		if (mpOwner.InBreakable())
		{
			mpOwner.BreakSkill();
		}
		mpOwner.PlayAnimation(AnimType.An_Empty, false, 1);
		mPhase = AIPhase.Fire;
		mSkillF = DoSkill(mProp.mnES);
	}

	/// <summary>
	/// For Hp triggers it scans 8 slots. A cata 1 entry fires when HP crosses its threshold,
	/// param[0]/1000 of max, going from param1 down below it in param2; for example, 500 gives 0.5,
	/// so HP 600 to 400 out of 1000 triggers. Later matching slots overwrite the pending id.
	/// </summary>
	public int CheckPSkill(TPSkill tp, float param1, float param2)
	{
		if (tp == TPSkill.Hp)
		{
			for (int i = 0; i < 8; ++i)
			{
				if (mProp.mnPSs[i] > 0
					&& mProp.mPSCfgs[i] != null
					&& mProp.mPSCfgs[i].cata == 1)
				{ 
					float _cond = mProp.mPSCfgs[i].param[0] / 1000F;
					if (param1 / mProp.mfHpMax >= _cond && param2 / mProp.mfHpMax < _cond)
					{
						mnPSkillId = mProp.mnPSs[i];
						// A threshold of 0 or less stores the revival limit from aparam[0] and
						// counts a use. It returns 1 while the count is within the limit and 0
						// once past it.
						if (_cond <= 0)
						{
							SkillSkillConfig _sscfg = SkillMgr.msInst.GetSkillCfg(mProp.mnPSs[i]);
							mProp.mnRevival[0] = (int)_sscfg.aparam[0];
							mProp.mnRevival[1]++;
							if (mProp.mnRevival[1] > mProp.mnRevival[0])
							{
								return 0;
							}
							else
							{
								return 1;
							}
						}
					}
				}
			}
		}
		return 0;
	}

	List<DidSkillCache> mDSC;
	ISkill mpSkill;
	uint mnIdentity = 1;
	/// <summary>
	/// Before replacing mpSkill it parks the old instance and its identity in a free cache slot, so
	/// SetUTMode still reaches it while it runs. An identity mismatch later means the instance no
	/// longer stands for that cast and is ignored.
	/// </summary>
	float DoSkill(int skillid)
	{
		if (mpSkill != null)
		{
			DidSkillCache _dskill = GetDidSkillCache();
			_dskill.mpSkill = mpSkill;
			_dskill.mnIdentity = mnIdentity;
		}
		float _ret = 0;
		mpSkill = SkillMgr.msInst.GetSkillPtr(skillid);
		mnIdentity = mpSkill.GetIdentity();
		SkillDB _skilldb = mpSkill.GetSkillDB();
		// tarcate 1 casts on self, 3 with no target, 4 at a gather-area point from the owner's
		// grid cell; anything else casts on mTarget.
		if (_skilldb.tarcate == 1)
		{
			_ret = mpSkill.CastSkill(mpOwner, mpOwner);
		}
		else if (_skilldb.tarcate == 3)
		{
			_ret = mpSkill.CastSkill(mpOwner);
		}
		else if (_skilldb.tarcate == 4)
		{
			Grid _grid = mpOwner.GetGrid();
			ActorCamp _camp = ActorMgr.msInst.ToActorCamp(mpOwner, _skilldb.tarcamp);
			Vector3 _tarpos = Scene.msInst.GetGatherArea(_grid.GetRow(), _grid.GetCol(), mpOwner.GetDirection(), _camp, _skilldb.tararm);
			_ret = mpSkill.CastSkill(mpOwner, _tarpos);
		}
		else
		{
			_ret = mpSkill.CastSkill(mpOwner, mTarget);
		}
		if (_skilldb.process == 8)
		{
			// process 8 adds 1 to the returned duration.
			_ret += 1;
		}
		return _ret;
	}

	public bool InBreakable()
	{
		// Acts only while the instance still carries the identity saved at cast time.
		if (mpSkill != null && mpSkill.GetIdentity() == mnIdentity)
		{
			return mpSkill.InBreakable();
		}
		return false;
	}

	public void BreakSkill()
	{
		if (mpSkill != null && mpSkill.GetIdentity() == mnIdentity)
		{
			mpSkill.BreakSkill();
		}
	}

	public void AbortSkill()
	{
		if (mpSkill != null && mpSkill.GetIdentity() == mnIdentity)
		{
			mpSkill.AbortSkill();
		}
	}

	public void SetUTMode(UTMode utm)
	{
		// Reaches both cached casts and the current one, but only those not idle and not reused.
		for (int i = 0; i < mDSC.Count; ++i)
		{
			if (mDSC[i].mpSkill != null
				&& mDSC[i].mpSkill.GetIdentity() == mDSC[i].mnIdentity
				&& mDSC[i].mpSkill.GetSkillState() != enumSkillState.ST_Idle)
			{
				mDSC[i].mpSkill.SetUTMode(utm);
			}
		}

		if (mpSkill != null
			&& mpSkill.GetIdentity() == mnIdentity
			&& mpSkill.GetSkillState() != enumSkillState.ST_Idle)
		{
			mpSkill.SetUTMode(utm);
		}
	}

	protected float mfBehitAccum = 0;
	protected int mnNotifyPos = 0;
	public bool CheckBehitDisp(int disp)
	{
		if (disp == 4)
		{
			// Displacement 4 is refused during any forced-movement phase; other kinds are refused
			// only while being carried.
			return mPhase != AIPhase.Shock && mPhase != AIPhase.Throw && mPhase != AIPhase.BeCatch
				&& mPhase != AIPhase.Float1 && mPhase != AIPhase.Float2;
		}
		else
		{
			return mPhase != AIPhase.BeCatch;
		}
	}

	Actor mpCatcher;
	float mfRepelDis = 0;
	float mfDisAccum = 0;
	float mfDisAccumTh1 = 0;
	float mfTimePersist = 0;
	float mfTimeAccum = 0;

	Vector3 mFromPos;
	Vector3 mToPos;
	float mfScale = 0;
	float mfAccel = 0;
	float mfSpeed = 0;
	PolylinePathway mPolyLine;

	public void HitBack(Vector3 dir, float dis)
	{
		mPhase = AIPhase.Repel;
		mfRepelDis = dis;
		mfDisAccum = 0;
		// Only the sign of dir.x is used later; the whole vector is kept in mToPos.
		mToPos = dir;
	}

	float mfProportion = 0.4F;
	float mnTh = 1F;
	public void HitShock(Vector3 dir, float dis)
	{
		mfDisAccumTh1 = 0;
		mfDisAccum = 0;
		mfTimeAccum = 0;
		mFromPos = mpOwner.GetPosition();
		// The endpoint is dis along ±x, clamped to the scene and set to air or ground height. If
		// the move is 1 unit or less, nothing changes, including the phase.
		if (dir.x >= 0)
		{
			mToPos = mFromPos + dis * Vector3.right;
		}
		else
		{
			mToPos = mFromPos + dis * Vector3.left;
		}
		mToPos = Scene.Clamp2Scope(mToPos);
		if (mpOwner.IsAirForce())
		{
			mToPos.y = Scene.HeightAir(mToPos.z);
		}
		else
		{
			mToPos.y = Scene.HeightGround(mToPos.z);
		}
		mfScale = (mToPos - mFromPos).magnitude;
		if (mfScale > 1F)
		{
			mnTh = 1;
			mPolyLine = P2PCurveDB.GetBasePolyLine(10);
			// With the 0.4 proportion the Throw stages each last 1/3 s, for a 2/3 s flight before
			// landing.
			mfSpeed = 6F * mPolyLine.GetTotalPathLength() * mfProportion * mfScale;
			mfAccel = 3F * mfSpeed;
			mPhase = AIPhase.Shock;
		}
	}

	public void HitThrow(Vector3 dir, float dis)
	{
		mfDisAccumTh1 = 0;
		mfDisAccum = 0;
		mfTimeAccum = 0;
		mFromPos = mpOwner.GetPosition();

		if (dir.x >= 0)
		{
			mToPos = mFromPos + dis * Vector3.right;
		}
		else
		{
			mToPos = mFromPos + dis * Vector3.left;
		}
		mToPos = Scene.Clamp2Scope(mToPos);
		if (mpOwner.IsAirForce())
		{
			mToPos.y = Scene.HeightAir(mToPos.z);
		}
		else
		{
			mToPos.y = Scene.HeightGround(mToPos.z);
		}
		mfScale = (mToPos - mFromPos).magnitude;
		if (mfScale > 1F)
		{
			mnTh = 1;
			mPolyLine = P2PCurveDB.GetBasePolyLine(11);
			mfSpeed = 6F * mPolyLine.GetTotalPathLength() * mfProportion * mfScale;
			mfAccel = 3F * mfSpeed;
			mPhase = AIPhase.Throw;
		}
	}

	public void HitFloat1(float dis)
	{
		mfTimeAccum = 0;
		// Repeated hits while floating only restart the 0.3 s timer; height does not stack.
		if (mPhase != AIPhase.Float1)
		{
			mPhase = AIPhase.Float1;
			mFromPos = mpOwner.GetPosition();
			mToPos = mFromPos + dis * Vector3.up;
			mpOwner.SetPosition(mToPos);
		}
	}

	public void HitFloat2(float dis, float astime)
	{
		// Repeated hits restart from the pause before rising but keep the first endpoints, so
		// height does not stack.
		mnTh = 0;
		mfTimePersist = astime;
		mfTimeAccum = 0;
		if (mPhase != AIPhase.Float2)
		{
			mPhase = AIPhase.Float2;
			mFromPos = mpOwner.GetPosition();
			mToPos = mFromPos + dis * Vector3.up;
		}
	}

	public void HitBeCatch(Actor attacker, Vector3 dir, float dis)
	{
		mPhase = AIPhase.BeCatch;
		mpCatcher = attacker;
		// dir is an offset from the catcher's position, applied every frame.
		mToPos = dir;
	}

	public bool Behit(bool broken, float persist)
	{
		bool _ret = false;
		// During Fire only a breaking hit interrupts. Forced-movement, Trans, ManualP and FBack
		// phases keep their phase. It also returns true in Repel, BeCatch, Float1 and Float2, but
		// not in Shock or Throw.
		if ((broken && mPhase == AIPhase.Fire) || mPhase != AIPhase.Fire)
		{
			if (mPhase != AIPhase.Repel && mPhase != AIPhase.Shock && mPhase != AIPhase.Throw
				&& mPhase != AIPhase.BeCatch && mPhase != AIPhase.Float1 && mPhase != AIPhase.Float2
				&& mPhase != AIPhase.Trans && mPhase != AIPhase.ManualP && mPhase != AIPhase.FBack)
			{
				mPhase = AIPhase.Behit;
				mfBehitAccum = persist;
				_ret = true;
			}
		}
		if (mPhase == AIPhase.Repel || mPhase == AIPhase.BeCatch || mPhase == AIPhase.Float1 || mPhase == AIPhase.Float2)
		{
			_ret = true;
		}
		return _ret;
	}

	public void NotifyPos()
	{
		mnNotifyPos = 2;
	}

	/// <summary>
	/// First frees slots whose skill went idle or was reused, then returns the first free slot. The
	/// list grows only when every slot holds a running cast.
	/// </summary>
	DidSkillCache GetDidSkillCache()
	{
		int i = 0;
		for (i = 0; i < mDSC.Count; ++i)
		{
			if (mDSC[i].mpSkill != null)
			{
				if (mDSC[i].mpSkill.GetIdentity() != mDSC[i].mnIdentity
					|| mDSC[i].mpSkill.GetSkillState() == enumSkillState.ST_Idle)
				{
					mDSC[i].mpSkill = null;
					mDSC[i].mnIdentity = 0;
				}
			}
		}
		for (i = 0; i < mDSC.Count; ++i)
		{
			if (mDSC[i].mpSkill == null)
			{
				return mDSC[i];
			}
		}
		DidSkillCache _dsc = new DidSkillCache();
		mDSC.Add(_dsc);
		return _dsc;
	}

	/// <summary>
	/// Disposes cached entries and drops every actor and skill reference held here.
	/// </summary>
	public virtual void Dispose()
	{
		if (mDSC != null)
		{
			for (int i = 0; i < mDSC.Count; ++i)
			{
				mDSC[i].Dispose();
			}
			mDSC.Clear();
			mDSC = null;
		}
		mpOwner = null;
		mProp = null;
		mSkillCfg = null;
		mTarget = null;
		mManualA = null;
		mpCatcher = null;
		mPolyLine = null;
		mpSkill = null;
	}
}

public abstract class IMonsterAI : IAI
{
	protected bool mbNotified;
	protected float mfAccum;

	public IMonsterAI(Actor owner) : base(owner)
	{
		mbNotified = false;
		// No birth delay unless SetBornDelay is called afterwards.
		mfBornDelay = 0;
	}

	public override void UpdateAI(float elapsed)
	{
		base.UpdateAI(elapsed);

		// After the birth delay, runs the owner's DoGSkill and DoBBPSkill once, then goes Idle.
		if (mPhase == AIPhase.None)
		{
			mfAccum += elapsed;
			if (mfAccum >= mfBornDelay)
			{
				mpOwner.DoGSkill();
				mpOwner.DoBBPSkill();
				mPhase = AIPhase.Idle;
			}
		}
		else if (mPhase == AIPhase.Fire)
		{
			// Waits out the duration DoSkill returned.
			mSkillF -= elapsed;
			if (mSkillF <= 0)
			{
				mPhase = AIPhase.Idle;
			}
		}

		if (mPhase == AIPhase.Idle || mPhase == AIPhase.Ahead)
		{
			if (!mpOwner.IsDead())
			{
				// While idle or ahead and alive, a pending passive skill takes priority over the
				// extra skill.
				if (mnPSkillId > 0)
				{
					mpOwner.DoPSkill();
				}
				else if (mpOwner.IsESAvl())
				{
					mpOwner.DoESkill();
				}
			}
		}
	}

	public override void Dispose()
	{
		base.Dispose();
	}
}
