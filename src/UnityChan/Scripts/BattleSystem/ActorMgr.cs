/*
 * Keeps every battle actor in one dictionary per camp, keyed by entity id, and answers lookups,
 * target searches and stat-ordered lists over those camps. The component registers itself in Awake
 * through the static msInst, builds the three camp dictionaries and its reusable lists and
 * comparers, and tears them down in OnDestroy. Creation, attach, detach and removal keep the
 * dictionaries current. Lookups return one of four shared scratch lists, which the next call
 * clears or reorders. A caller must copy a result before making another call. The search methods
 * filter a camp's list in place and then order it by distance with a shared comparer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorMgr : MonoBehaviour {
	/// <summary>
	/// Orders actors by ascending squared distance from the point set through SetPos. The point is
	/// stored state, so SetPos must run before every Sort that uses this comparer.
	/// </summary>
	class _DistanceSort : IComparer<Actor> {
		private Vector3		mPos;
		public _DistanceSort() {			
		}
		public void SetPos(Vector3 pos) {
			mPos = pos;
		}
		public int Compare(Actor a1, Actor a2) {
			float d1 = Vector3.SqrMagnitude(a1.GetPositionIgnoreY() - mPos);
			float d2 = Vector3.SqrMagnitude(a2.GetPositionIgnoreY() - mPos);
			if(d1 == d2)		return 0;
			else if(d1 < d2)	return -1;
			else				return 1;
		}
	}
	/// <summary>
	/// Orders actors by ascending lost HP (max minus current). The loss is truncated to int first,
	/// so losses of 0.2 and 0.9 both become 0 and compare equal.
	/// </summary>
	class _HpLoseSort : IComparer<Actor> {
		public _HpLoseSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			int v1 = (int)(p1.mfHpMax - p1.mfHpCur);
			Property p2 = a2.GetProperty();
			int v2 = (int)(p2.mfHpMax - p2.mfHpCur);
			if(v1 == v2)		return 0;
			else if(v1 < v2)	return -1;
			else				return 1;
		}
	}
	/// <summary>
	/// Orders actors by ascending current HP, so the weakest actor comes first.
	/// </summary>
	class _HpCurSort : IComparer<Actor> {
		public _HpCurSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfHpCur == p2.mfHpCur)		return 0;
			else if(p1.mfHpCur < p2.mfHpCur)	return -1;
			else									return 1;
		}
	}
	class _HpMaxSort : IComparer<Actor> {
		public _HpMaxSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfHpMax == p2.mfHpMax)		return 0;
			else if(p1.mfHpMax < p2.mfHpMax)	return -1;
			else									return 1;
		}
	}
	/// <summary>
	/// Orders actors by ascending mfFpBase minus mfFpCur. Unlike the HP loss, this difference stays
	/// a float and is not truncated.
	/// </summary>
	class _FpLoseSort : IComparer<Actor> {
		public _FpLoseSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			float v1 = p1.mfFpBase - p1.mfFpCur;
			Property p2 = a2.GetProperty();
			float v2 = p2.mfFpBase - p2.mfFpCur;
			if(v1 == v2)		return 0;
			else if(v1 < v2)	return -1;
			else				return 1;
		}
	}
	class _FpCurSort : IComparer<Actor> {
		public _FpCurSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfFpCur == p2.mfFpCur)		return 0;
			else if(p1.mfFpCur < p2.mfFpCur)	return -1;
			else									return 1;
		}
	}
	class _FpMaxSort : IComparer<Actor> {
		public _FpMaxSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfFpBase == p2.mfFpBase)		return 0;
			else if(p1.mfFpBase < p2.mfFpBase)	return -1;
			else									return 1;
		}
	}
	class _IpLoseSort : IComparer<Actor> {
		public _IpLoseSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			float v1 = p1.mfIpBase - p1.mfIpCur;
			Property p2 = a2.GetProperty();
			float v2 = p2.mfIpBase - p2.mfIpCur;
			if(v1 == v2)		return 0;
			else if(v1 < v2)	return -1;
			else				return 1;
		}
	}
	class _IpCurSort : IComparer<Actor> {
		public _IpCurSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfIpCur == p2.mfIpCur)		return 0;
			else if(p1.mfIpCur < p2.mfIpCur)	return -1;
			else									return 1;
		}
	}
	class _IpMaxSort : IComparer<Actor> {
		public _IpMaxSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfIpBase == p2.mfIpBase)		return 0;
			else if(p1.mfIpBase < p2.mfIpBase)	return -1;
			else									return 1;
		}
	}
	/// <summary>
	/// Orders actors by ascending mfSpeedMax minus mfSpeed. A larger gap puts the actor later in
	/// the list.
	/// </summary>
	class _SpeedLoseSort : IComparer<Actor> {
		public _SpeedLoseSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			float v1 = p1.mfSpeedMax - p1.mfSpeed;
			Property p2 = a2.GetProperty();
			float v2 = p2.mfSpeedMax - p2.mfSpeed;
			if(v1 == v2)		return 0;
			else if(v1 < v2)	return -1;
			else				return 1;
		}
	}
	class _SpeedCurSort : IComparer<Actor> {
		public _SpeedCurSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfSpeed == p2.mfSpeed)			return 0;
			else if(p1.mfSpeed < p2.mfSpeed)	return -1;
			else									return 1;
		}
	}
	class _SpeedMaxSort : IComparer<Actor> {
		public _SpeedMaxSort() {			
		}
		public int Compare(Actor a1, Actor a2) {
			Property p1 = a1.GetProperty();
			Property p2 = a2.GetProperty();
			if(p1.mfSpeedMax == p2.mfSpeedMax)			return 0;
			else if(p1.mfSpeedMax < p2.mfSpeedMax)	return -1;
			else									return 1;
		}
	}
	
	/// <summary>
	/// Holds one inner dictionary per camp, keyed by entity id. Awake creates exactly AC_SelfH,
	/// AC_OppositeH and AC_Monster.
	/// </summary>
	private Dictionary<ActorCamp, Dictionary<uint, Actor>>		mAllActors;
	
	/// <summary>
	/// mTemps1 is the camp list filled by GetActors. The Search methods trim it in place, and the
	/// sort getters reorder it.
	/// </summary>
	private List<Actor>											mTemps1;
	/// <summary>
	/// mTemps2 holds the result of the angle-limited Search.
	/// </summary>
	private List<Actor>											mTemps2;
	/// <summary>
	/// mTemps3 holds the results of the segment and radius searches.
	/// </summary>
	private List<Actor>											mTemps3;
	/// <summary>
	/// mTemps4 holds the combined hero list from GetHeros.
	/// </summary>
	private List<Actor>											mTemps4;
	
	private _DistanceSort										mDisSort;
	private _HpLoseSort											mHpLoseSort;
	private _HpCurSort											mHpCurSort;
	private _HpMaxSort											mHpMaxSort;
	private _FpLoseSort											mFpLoseSort;
	private _FpCurSort											mFpCurSort;
	private _FpMaxSort											mFpMaxSort;
	private _IpLoseSort											mIpLoseSort;
	private _IpCurSort											mIpCurSort;
	private _IpMaxSort											mIpMaxSort;
	private _SpeedLoseSort										mSpeedLoseSort;
	private _SpeedCurSort										mSpeedCurSort;
	private _SpeedMaxSort										mSpeedMaxSort;
	
	/// <summary>
	/// Points to the live instance from Awake until OnDestroy.
	/// </summary>
	public static ActorMgr			msInst = null;
	void Awake () {
		msInst = this;
		mAllActors = new Dictionary<ActorCamp, Dictionary<uint, Actor>>();
		mAllActors.Add(ActorCamp.AC_SelfH, new Dictionary<uint, Actor>());
		mAllActors.Add(ActorCamp.AC_OppositeH, new Dictionary<uint, Actor>());
		mAllActors.Add(ActorCamp.AC_Monster, new Dictionary<uint, Actor>());
		
		mTemps1 = new List<Actor>();
		mTemps2 = new List<Actor>();
		mTemps3 = new List<Actor>();
		mTemps4 = new List<Actor>();
		
		mDisSort = new _DistanceSort();
		mHpLoseSort = new _HpLoseSort();
		mHpCurSort = new _HpCurSort();
		mHpMaxSort = new _HpMaxSort();
		mFpLoseSort = new _FpLoseSort();
		mFpCurSort = new _FpCurSort();
		mFpMaxSort = new _FpMaxSort();
		mIpLoseSort = new _IpLoseSort();
		mIpCurSort = new _IpCurSort();
		mIpMaxSort = new _IpMaxSort();
		mSpeedLoseSort = new _SpeedLoseSort();
		mSpeedCurSort = new _SpeedCurSort();
		mSpeedMaxSort = new _SpeedMaxSort();
	}
	
	/// <summary>
	/// Disposes every registered actor whenever this component is disabled.
	/// </summary>
	void OnDisable () {
		RemoveActors();
	}
	
	// Use this for destroyion
	void OnDestroy () {
		// Empties each camp, then drops every container and comparer and clears the static
		// instance. Actors are not disposed here; OnDisable does that.
		foreach(KeyValuePair<ActorCamp, Dictionary<uint, Actor>> pair in mAllActors) {
			pair.Value.Clear();
		}
		mAllActors.Clear();
		mAllActors = null;
		
		mTemps1.Clear();
		mTemps2.Clear();
		mTemps3.Clear();
		mTemps4.Clear();
		mTemps1 = null;
		mTemps2 = null;
		mTemps3 = null;
		mTemps4 = null;
		
		mDisSort = null;
		mHpLoseSort = null;
		mHpCurSort = null;
		mHpMaxSort = null;
		mFpLoseSort = null;
		mFpCurSort = null;
		mFpMaxSort = null;
		mIpLoseSort = null;
		mIpCurSort = null;
		mIpMaxSort = null;
		mSpeedLoseSort = null;
		mSpeedCurSort = null;
		mSpeedMaxSort = null;
		
		msInst = null;
	}
	
	/// <summary>
	/// Scans the camps in dictionary order and returns the first match for the id. It logs an error
	/// and returns null when no camp holds the id.
	/// </summary>
	public Actor GetActor(uint entityid) {
		Actor actor = null;
		foreach(KeyValuePair<ActorCamp, Dictionary<uint, Actor>> pair in mAllActors) {
			if(pair.Value.TryGetValue(entityid, out actor)) {
				return actor;
			}
		}
		Utility.LogError("Not-existed Actor: " + entityid);
		return null; 
	}
	public T GetActor<T>(uint entityid) where T: Actor {
		Actor actor = GetActor(entityid);
		// The "as" cast turns an actor of the wrong subtype into null, just like a missing id.
		return (actor == null) ? null : actor as T;
	}
	/// <summary>
	/// Unlike the id-only overload, this one logs only for an unknown camp. A missing id quietly
	/// returns null.
	/// </summary>
	public Actor GetActor(ActorCamp at, uint entityid) {
		Dictionary<uint, Actor> actors = null;
		if(mAllActors.TryGetValue(at, out actors)) {
			Actor actor = null;
			if(actors.TryGetValue(entityid, out actor)) {
				return actor;
			}			
		} else {
			Utility.LogError("Not-existed ActorCamp: " + at);
		}
		return null;
	}
	public T GetActor<T>(ActorCamp at, uint entityid) where T: Actor {
		Actor actor = GetActor(at, entityid);
		return (actor == null) ? null : actor as T;
	}
	/// <summary>
	/// Copies the camp's actors into mTemps1 and returns that same list. An unknown camp gives an
	/// empty list.
	/// </summary>
	public List<Actor> GetActors(ActorCamp at) {
		mTemps1.Clear();
		Dictionary<uint, Actor> actors = null;
		if(mAllActors.TryGetValue(at, out actors)) {
			foreach(KeyValuePair<uint, Actor> pair in actors) {
				mTemps1.Add(pair.Value);
			}
		} else {
			Utility.LogError("Not-existed ActorCamp: " + at);
		}
		return mTemps1;
	}
	/// <summary>
	/// AddRange copies each camp's actors out of mTemps1 before the next GetActors call clears it.
	/// This keeps both camps in mTemps4.
	/// </summary>
	public List<Actor> GetHeros() {
		mTemps4.Clear();
		mTemps4.AddRange(GetActors(ActorCamp.AC_SelfH));
		mTemps4.AddRange(GetActors(ActorCamp.AC_OppositeH));
		return mTemps4;
	}
	public int GetMonsterNum() {
		return mAllActors[ActorCamp.AC_Monster].Count;
	}
	/// <summary>
	/// tarcamp 1 or 2 picks the attacker's own camp, and any other value picks the opposing camp.
	/// For a self hero, the opponent is the monster camp in PVE and the opposite heroes otherwise.
	/// An attacker of unknown kind is logged and falls through to AC_SelfH.
	/// </summary>
	public ActorCamp ToActorCamp(Actor attacker, int tarcamp) {
		if(attacker.IsSelfHero()) {
			if(tarcamp == 1 || tarcamp == 2)		return ActorCamp.AC_SelfH;
			else {
				if(State.msInst.GetGameState() == enumGameState.GS_PVE)
					return ActorCamp.AC_Monster;
				return ActorCamp.AC_OppositeH;
			}
		} else if(attacker.IsOppositeHero()) {
			if(tarcamp == 1 || tarcamp == 2)		return ActorCamp.AC_OppositeH;
			else {
				return ActorCamp.AC_SelfH;
			}
		} else if(attacker.IsMonster()) {
			if(tarcamp == 1 || tarcamp == 2)		return ActorCamp.AC_Monster;
			else {
				return ActorCamp.AC_SelfH;
			}
		} else {
			Utility.LogError("Unknown actor type: " + attacker.GetActorCamp());
		}
		return ActorCamp.AC_SelfH;
	}
	/// <summary>
	/// arm 1 accepts only non-air targets and arm 2 only air targets. Any other value accepts every
	/// target.
	/// </summary>
	public bool CheckArm(int arm, Actor target) {
		if(arm == 1) {
			return (!target.IsAirForce());
		} else if(arm == 2) {
			return target.IsAirForce();
		}
		return true;
	}
	/// <summary>
	/// Left and Right first require the target to lie on that side of the center by x. A positive
	/// angle then also limits the target to a cone of half that angle around the axis; for example,
	/// 90 allows up to 45 degrees. Any other direction passes. Callers pass the full position, so a
	/// height difference also widens the measured angle.
	/// </summary>
	public bool CheckDir(Vector3 center, Vector3 target, AHeadDir dir, float angle = 0) {
		bool bFlag = false;
		if(AHeadDir.Left == dir) {
			if(center.x > target.x) {
				if(angle > 0) {
					float a = Vector3.Angle(Vector3.left, target - center);
					if(a <= angle / 2)	bFlag = true;
				} else {
					bFlag = true;
				}
			}
		} else if(AHeadDir.Right == dir) {
			if(center.x < target.x) {
				if(angle > 0) {
					float a = Vector3.Angle(Vector3.right, target - center);
					if(a <= angle / 2)	bFlag = true;
				} else {
					bFlag = true;
				}
			}
		} else {
			bFlag = true;
		}
		return bFlag;
	}
	/// <summary>
	/// Switches to scene-based searching only when several targets are wanted from the monster camp
	/// and more than 20 monsters exist.
	/// </summary>
	public SearchType ToSearchType(ActorCamp ac, int tarnum) {
		if(tarnum > 1 && ac == ActorCamp.AC_Monster && GetMonsterNum() > 20) {
			return SearchType.ST_ByScene;
		}
		return SearchType.ST_ByActorMgr;
	}
	/// <summary>
	/// Finds actors inside a capsule around the segment from begin to end. The actor's offset is
	/// projected onto the segment and must be shorter than the segment and point the same way. The
	/// remaining perpendicular offset must be within radius. For example, begin (0,0,0), end
	/// (10,0,0), radius 2 and an actor at (5,0,1.5) give projection (5,0,0) with 25 &lt; 100, and
	/// perpendicular 2.25 &lt; 4, so the actor is kept. When begin equals end, dSqr is 0 and
	/// nothing matches.
	/// </summary>
	public List<Actor> Search(Vector3 begin, Vector3 end, ActorCamp ac, int arm, int radius) {
		mTemps3.Clear();
		List<Actor> actors = GetActors(ac);
		float radiusSqr = radius * radius;
		Vector3 project = Vector3.zero;
		float projectDist = 0;
		Vector3 dVec = end - begin;
		float dSqr = Vector3.SqrMagnitude(dVec);
		for(int i = 0; i < actors.Count; i++) {
			if(actors[i] == null || !CheckArm(arm, actors[i])) {
				continue;
			}
			project = Vector3.Project(actors[i].GetPositionIgnoreY() - begin, dVec);
			projectDist = Vector3.SqrMagnitude(project);
			if(dSqr > projectDist && Vector3.Dot(project, dVec) >= 0) {
				// Subtracting the offset leaves the perpendicular component, whose length is the
				// actor's distance from the segment line.
				project -= actors[i].GetPositionIgnoreY() - begin;
				if(Vector3.SqrMagnitude(project) < radiusSqr) {
					mTemps3.Add(actors[i]);	
				}
			}
		}
		return mTemps3;
	}
	/// <summary>
	/// Runs the radius search, then keeps actors within angle/2 of the horizontal axis on whichever
	/// side they stand. The result is a double cone opening both left and right. For example, angle
	/// 60 keeps actors within 30 degrees of +x or -x. Dividing by 2f avoids integer truncation for
	/// odd angles.
	/// </summary>
	public List<Actor> Search(ActorCamp attacker, Vector3 center, ActorCamp ac, int arm, int num, int radius, int angle, AHeadDir dir) {
		mTemps2.Clear();
		List<Actor> actors = Search(attacker, center, ac, arm, num, radius, dir);
		float a = 0;
		Vector3 dv = Vector3.zero;
		for(int i = 0; i < actors.Count; i++) {
			if(actors[i] == null) {
				continue;
			}
			dv = actors[i].GetPositionIgnoreY() - center;
			if(dv.x >= 0) {
				a = Vector3.Angle(Vector3.right, dv);
			} else {
				a = Vector3.Angle(Vector3.left, dv);
			}
			if(a <= angle / 2f) {
				mTemps2.Add(actors[i]);
			}
		}
		return mTemps2;
	}
	/// <summary>
	/// Returns up to num attackable actors within radius of center. It returns an empty list when
	/// num is 0 or less.
	/// </summary>
	public List<Actor> Search(ActorCamp attacker, Vector3 center, ActorCamp ac, int arm, int num, int radius, AHeadDir dir) {
		mTemps3.Clear();
		if(num > 0) {
			List<Actor> actors = GetActors(ac);
			if(num == 1) {
				Actor nearest = null;
				float radiusSqr = radius * radius;
				float distance = 0;
				for(int i = 0; i < actors.Count; i++) {
					if(actors[i] == null || !CheckArm(arm, actors[i]) || !CheckDir(center, actors[i].GetPosition(), dir) || !actors[i].CanAction(attacker, ActorAction.AA_BeAtk)) {
						continue;
					}
					// radiusSqr shrinks to each accepted distance, so later candidates must be at
					// least as close. On a tie the later actor wins.
					distance = Vector3.SqrMagnitude(actors[i].GetPositionIgnoreY() - center);
					if(distance > radiusSqr) {
						continue;
					}
					radiusSqr = distance;
					nearest = actors[i];
				}
				if(nearest != null) {
					mTemps3.Add(nearest);
				}
			} else {
				Actor actor = null;
				float radiusSqr = radius * radius;
				for(int i = 0; i < actors.Count; i++) {
					actor = actors[i];
					if(actor == null || !CheckArm(arm, actor) || !CheckDir(center, actor.GetPosition(), dir) || !actor.CanAction(attacker, ActorAction.AA_BeAtk) || Vector3.SqrMagnitude(actor.GetPositionIgnoreY() - center) > radiusSqr) {
						// Filters mTemps1 in place. Decrementing i revisits the index that the
						// next element shifts into after RemoveAt.
						actors.RemoveAt(i--);
					}
				}
				// Sorting runs only when trimming is needed. When no more than num actors remain,
				// they keep dictionary order rather than distance order.
				if(actors.Count > num) {
					mDisSort.SetPos(center);
					actors.Sort(mDisSort);
				}
				mTemps3.AddRange(actors);
				if(mTemps3.Count > num) {
					mTemps3.RemoveRange(num, mTemps3.Count - num);
				}
			}
		}
		return mTemps3;
	}
	/// <summary>
	/// Range is measured from standpos, while nearest and sort order use center. This lets a target
	/// be chosen near an aimed point but within reach of the attacker. The optional angle is
	/// forwarded to CheckDir.
	/// </summary>
	public List<Actor> Search(ActorCamp attacker, Vector3 standpos, Vector3 center, ActorCamp ac, int arm, int num, int radius, AHeadDir dir, float angle = 0) {
		mTemps3.Clear();
		if(num > 0) {
			float radiusSqr = radius * radius;
			List<Actor> actors = GetActors(ac);
			if(num == 1) {
				Actor nearest = null;
				// Starting at 1000000 means the single-target path never picks an actor whose
				// squared distance from center exceeds it.
				float fdis = 1000000;
				float distance = 0;
				for(int i = 0; i < actors.Count; i++) {
					if(actors[i] == null || !CheckArm(arm, actors[i]) || !CheckDir(center, actors[i].GetPosition(), dir, angle) || !actors[i].CanAction(attacker, ActorAction.AA_BeAtk)) {
						continue;
					}
					if(Vector3.SqrMagnitude(actors[i].GetPositionIgnoreY() - standpos) > radiusSqr) {
						continue;
					}
					distance = Vector3.SqrMagnitude(actors[i].GetPositionIgnoreY() - center);
					if(distance > fdis)		continue;
					fdis = distance;
					nearest = actors[i];
				}
				if(nearest != null) {
					mTemps3.Add(nearest);
				}
			} else {
				Actor actor = null;
				for(int i = 0; i < actors.Count; i++) {
					actor = actors[i];
					if(actor == null || !CheckArm(arm, actor) || !CheckDir(center, actor.GetPosition(), dir, angle) || !actor.CanAction(attacker, ActorAction.AA_BeAtk) || Vector3.SqrMagnitude(actor.GetPositionIgnoreY() - standpos) > radiusSqr) {
						actors.RemoveAt(i--);
					}
				}
				if(actors.Count > num) {
					mDisSort.SetPos(center);
					actors.Sort(mDisSort);
				}
				mTemps3.AddRange(actors);
				if(mTemps3.Count > num) {
					mTemps3.RemoveRange(num, mTemps3.Count - num);
				}
			}
		}
		return mTemps3;
	}
	/// <summary>
	/// Only the arm rule is checked here; unlike HasLandTarget, dead actors still count.
	/// </summary>
	public bool HasTarget(Actor attacker, int tarcamp, int tararm) {
		ActorCamp ac = ToActorCamp(attacker, tarcamp);
		List<Actor> actors = GetActors(ac);
		for(int i = 0; i < actors.Count; i++) {
			if(CheckArm(tararm, actors[i])) {
				return true;
			}
		}
		return false;
	}
	public bool HasLandTarget(Actor attacker, int tarcamp) {
		ActorCamp ac = ToActorCamp(attacker, tarcamp);
		List<Actor> actors = GetActors(ac);
		for(int i = 0; i < actors.Count; i++) {
			if(!actors[i].IsDead() && !actors[i].IsAirForce()) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// An id already present in the property's camp is logged, and the existing actor is returned
	/// unchanged. A new actor gets its own GameObject named after the camp and id. If its camp has
	/// no dictionary, the actor is still returned but is never registered.
	/// </summary>
	private Actor CreateActor(uint entityid, Property prop, int ai) {
		Actor actor = GetActor(prop.mAC, entityid);
		if(actor != null) {
			Utility.LogError("Trying to create existed actor: " + entityid);
			return actor;
		}
		GameObject go = new GameObject(prop.mAC.ToString() + "_" + entityid.ToString());
		actor = go.AddComponent<Actor>();
		actor.InitActor(entityid, prop, ai);
		Dictionary<uint, Actor> actors = null;
		if(mAllActors.TryGetValue(prop.mAC, out actors)) {
			actors.Add(entityid, actor);
		} else {
			Utility.LogError("Not-existed ActorCamp: " + prop.mAC);
		}
		return actor;
	}
	/// <summary>
	/// Each hero gets a fresh entity id from Utility.RequestId and a HProperty built from the given
	/// stats.
	/// </summary>
	public Actor CreateHero(ActorCamp ac, uint srvid, int resid, int star, int phase, int level, int ai) {
		HProperty prop = new HProperty(ac, srvid, resid, star, phase, level);
		return CreateActor(Utility.RequestId(), prop, ai);
	}
	public Actor CreateMonster(ActorCamp ac, uint srvid, int resid, int star, int phase, int level, int ai) {
		MProperty prop = new MProperty(ac, srvid, resid, star, phase, level);
		return CreateActor(Utility.RequestId(), prop, ai);
	}
	/// <summary>
	/// The copy is built from the master's property and registered with the master through
	/// AddPortr. It is not added to the camp dictionaries here.
	/// </summary>
	public Actor CreatePortr(Actor master) {
		Property prop = null;
		if(master.IsMonster()) {
			prop = new MProperty(master.GetProperty());
		} else {
			prop = new HProperty(master.GetProperty());
		}
		GameObject go = new GameObject(prop.mAC.ToString() + "_" + master.GetEntityId().ToString() + "_portr");
		Actor actor = go.AddComponent<Actor>();
		uint id = Utility.RequestId();
		actor.InitPortr(id, prop, master.GetNAI());
		master.AddPortr(actor);
		return actor;
	}
	/// <summary>
	/// The property starts with srvid 0 and star, phase and level 1, is initialised, and then takes
	/// the master's values through Clone. Like the portr, the clone is handed to its master but not
	/// placed in a camp dictionary.
	/// </summary>
	public Actor CreateClone(Actor master, int resid) {
		Property prop = null;
		if(master.IsMonster()) {
			prop = new MProperty(master.GetActorCamp(), 0, resid, 1, 1, 1);
		} else {
			prop = new HProperty(master.GetActorCamp(), 0, resid, 1, 1, 1);
		}
		prop.Init(false);
		prop.Clone(master.GetProperty(), 1f, false);
		GameObject go = new GameObject(prop.mAC.ToString() + "_" + master.GetEntityId().ToString() + "_clone");
		Actor actor = go.AddComponent<Actor>();
		uint id = Utility.RequestId();
		actor.InitClone(master, id, prop, master.GetNAI());
		master.AddClone(actor);
		return actor;
	}
	/// <summary>
	/// Registers an existing actor under its property's camp. It returns false for null, an unknown
	/// camp or an id already present, and never replaces an entry.
	/// </summary>
	public bool AttachActor(Actor actor) {
		if(actor != null) {
			Dictionary<uint, Actor> actors = null;
			if(mAllActors.TryGetValue(actor.GetProperty().mAC, out actors)) {
				if(!actors.ContainsKey(actor.GetEntityId())) {
					actors.Add(actor.GetEntityId(), actor);
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Unregisters the actor without disposing it, unlike RemoveActor.
	/// </summary>
	public bool DetachActor(Actor actor) {
		if(actor != null) {
			Dictionary<uint, Actor> actors = null;
			if(mAllActors.TryGetValue(actor.GetProperty().mAC, out actors)) {
				if(actors.ContainsKey(actor.GetEntityId())) {
					actors.Remove(actor.GetEntityId());
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Disposes the actor after taking it out of its camp. Failures are only logged, so the result
	/// is true in every case.
	/// </summary>
	public bool RemoveActor(ActorCamp at, uint entityid) {
		Dictionary<uint, Actor> actors = null;
		if(mAllActors.TryGetValue(at, out actors)) {
			Actor actor = null;
			if(actors.TryGetValue(entityid, out actor)) {
				actors.Remove(entityid);
				actor.Dispose();
			} else {
				Utility.LogError("Trying to remove not-existed Actor: " + entityid);			
			}
		} else {
			Utility.LogError("Trying to remove not-existed ActorCamp: " + at);
		}
		return true;
	}
	/// <summary>
	/// The loop stops at the first camp holding the id. A failed TryGetValue leaves actor null, so
	/// the null check tells whether anything was found.
	/// </summary>
	public bool RemoveActor(uint entityid) {
		Actor actor = null;
		foreach(KeyValuePair<ActorCamp, Dictionary<uint, Actor>> pair in mAllActors) {
			if(pair.Value.TryGetValue(entityid, out actor)) {
				pair.Value.Remove(entityid);
				break;
			}
		}
		if(actor != null) {
			actor.Dispose();
		} else {
			Utility.LogError("Trying to remove not-existed Actor: " + entityid);	
		}
		return true;
	}
	/// <summary>
	/// Disposes every actor in the camp, then empties the dictionary.
	/// </summary>
	public bool RemoveActors(ActorCamp at) {
		Dictionary<uint, Actor> actors = null;
		if(mAllActors.TryGetValue(at, out actors)) {
			foreach(KeyValuePair<uint, Actor> pair in actors) {
				pair.Value.Dispose();
			}
			actors.Clear();
		} else {
			Utility.LogError("Not-existed ActorCamp: " + at);
		}
		return true;
	}
	public bool RemoveActors() {
		RemoveActors(ActorCamp.AC_SelfH);
		RemoveActors(ActorCamp.AC_OppositeH);
		RemoveActors(ActorCamp.AC_Monster);
		return true;
	}
	/// <summary>
	/// These getters sort the shared mTemps1 in place, in ascending order. For HP loss, the most
	/// injured actor ends up last.
	/// </summary>
	public List<Actor> GetHpLoseSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mHpLoseSort);
		return actors;
	}
	public List<Actor> GetHpCurSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mHpCurSort);
		return actors;
	}
	public List<Actor> GetHpMaxSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mHpMaxSort);
		return actors;
	}
	public List<Actor> GetFpLoseSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mFpLoseSort);
		return actors;
	}
	public List<Actor> GetFpCurSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mFpCurSort);
		return actors;
	}
	public List<Actor> GetFpMaxSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mFpMaxSort);
		return actors;
	}
	public List<Actor> GetIpLoseSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mIpLoseSort);
		return actors;
	}
	public List<Actor> GetIpCurSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mIpCurSort);
		return actors;
	}
	public List<Actor> GetIpMaxSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mIpMaxSort);
		return actors;
	}
	public List<Actor> GetSpeedLoseSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mSpeedLoseSort);
		return actors;
	}
	public List<Actor> GetSpeedCurSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mSpeedCurSort);
		return actors;
	}
	public List<Actor> GetSpeedMaxSortList(ActorCamp ac) {
		List<Actor> actors = GetActors(ac);
		actors.Sort(mSpeedMaxSort);
		return actors;
	}
}
