/*
 * Drives a dropped gem chest. It plays an opening animation chosen by quantity, then flies to a
 * target when clicked, after 3 seconds, or when the battle ends. The flight waits 0.05 s, then
 * moves in a straight line from the SetTrace start to the target over 0.5 s. It then destroys
 * itself and raises GE_PickDrop with its quantity. SetQuantity must be called before Start for the
 * opening animation to match.
 */
using UnityEngine;
using System;

public class DropGem : MonoBehaviour
{
	void Awake()
	{
		Utility.SetLayer(gameObject, EUIType.Drop.ToString());
		// The delegate is stored once so OnDisable removes the same instance that OnEnable added.
		mBattleOver = OnBattleOver;
	}

	void Start ()
	{
		// 10 or more uses bx3, 5 to 9 uses bx2, and anything below 5, including 0, uses bx1.
		if( mnQuantity>=10 )
			Play("bx3_baokai", false);
		else if( mnQuantity>=5 )
			Play("bx2_baokai", false);
		else
			Play("bx1_baokai", false);

		Invoke("OnGemClick", 3f);
	}

	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_BattleOver, mBattleOver);
	}

	void OnDisable()
	{
		Events.msInst.RemoveEventListener(enumGameEvent.GE_BattleOver, mBattleOver);
	}

	void OnBattleOver(object msg)
	{
		OnGemClick();
	}

	public void SetTrace(Vector3 from, Vector3 to)
	{
		mVecFrom = from;
		mTo = to;
	}

	public void SetQuantity(int num)
	{
		mnQuantity = num;
	}

	public void OnGemClick()
	{
		// Once flying, further clicks, the timer and battle-over calls do nothing.
		if( mnFlying==0 )
		{
			CancelInvoke();
			
			if( mnQuantity>=10 )
				Play("bx3_shou", false);
			else if( mnQuantity>=5 )
				Play("bx2_shou", false);
			else
				Play("bx1_shou", false);
			
			mfAccum = 0f;
			mDir = mTo - mVecFrom;
			mfDis = mDir.magnitude;
			mDir.Normalize();

			Utility.SetLayer(gameObject, EUIType.UILayer.ToString());
			mnFlying = 1;
		}
	}

	public void Play(string _anim, bool _loop)
	{
		if( !string.IsNullOrEmpty(_anim)
		   && mAnim!=null )
		{
			mAnim.loop = _loop;
			mAnim.timeScale = 0.8f;
			mAnim.AnimationName = _anim;
		}
	}

	void Update()
	{
		if( mnFlying>0 )
		{
			mfAccum += Time.deltaTime;
			if( mfAccum >= 0.05f )
			{
				// Example: at mfAccum 0.3 progress is (0.3-0.05)/0.5 = 0.5, so the gem is halfway;
				// at 0.55 or later it snaps to the target.
				if(mfAccum - 0.05f >= 0.5f)
				{
					mTransCur.position = mTo;
					mnFlying = 0;
					// Destroy takes effect at the end of the frame, so the pick event below still
					// fires.
					Destroy(gameObject);
					Events.msInst.DispatchEvent(enumGameEvent.GE_PickDrop, mnQuantity);
				}
				else
				{
					mTransCur.position = mVecFrom + mDir * (mfDis*(mfAccum-0.05f)/0.5f);
				}
			}
		}
	}
	
	// Data
	int mnQuantity = 0;
	int mnFlying = 0;
	float mfAccum = 0;
	
	Vector3 mDir;
	float mfDis;
	
	Vector3 mVecFrom;
	Vector3 mTo;
	
	public SkeletonAnimation mAnim;
	public Transform mTransCur;

	GameEventCallBack mBattleOver = null;
}
