/*
 * Animates the gained-experience number and the level bar after a reward. Init starts two
 * NumberScroll counters from 0 to the gained amount and ticks them every UI frame until the object
 * is disabled. Each tick maps the scrolled amount back onto the player's current experience to
 * show the level and bar fill at that moment.
 */
using UnityEngine;

public class LevelScrollUi : MonoBehaviour {
	public tk2dUILabel mGotexp;
	public tk2dUILabel mLevel;
	public tk2dUIProgressBar mLevellessProgress;
	
	private NumberScroll mExpScroll;
	private int mExpLastTarget;
	private NumberScroll mLvScroll;
	private int mLvLastTarget;
	
	public void Init(int expadd) {
		this.mLevellessProgress.Value = 0;
		this.ScrollExpNum(0, expadd, 60);
		this.ScrollLvNum(0, expadd, 60);

		// Cancelling first stops a repeated Init from stacking a second tick; the direct call
		// draws the first frame at once.
		this.CancelInvoke("NumberScrollTick");
		NumberScrollTick();
		this.InvokeRepeating("NumberScrollTick", tk2dUITime.deltaTime, tk2dUITime.deltaTime);
	}
	
	void OnDisable() {
		this.CancelInvoke("NumberScrollTick");
	}
	
	private void ScrollExpNum(int Basenum, int TargetNum, int Framecount) {
		// When the target repeats the previous one, the scroll starts already at the target, so
		// the same gain is not animated twice.
		if (this.mExpLastTarget == TargetNum) {
			this.mExpScroll = new NumberScroll(TargetNum, TargetNum, Framecount);
		} else {
			this.mExpScroll = new NumberScroll(Basenum, TargetNum, Framecount);
		}
		this.mExpLastTarget = TargetNum;
	}
	
	private void ScrollLvNum(int Basenum, int TargetNum, int Framecount) {
		if (this.mLvLastTarget == TargetNum) {
			this.mLvScroll = new NumberScroll(TargetNum, TargetNum, Framecount);
		} else {
			this.mLvScroll = new NumberScroll(Basenum, TargetNum, Framecount);
		}
		this.mLvLastTarget = TargetNum;
	}
	
	private void NumberScrollTick() {
		if (this.mExpScroll != null && !this.mExpScroll.IsEnd()) {
			this.mExpScroll.Update();
			this.mGotexp.text = "+" + this.mExpScroll.GetBaseNum().ToString();
		} else if (this.mExpScroll != null) {
			this.mExpScroll = null;
		}
		if (this.mLvScroll != null && !this.mLvScroll.IsEnd()) {
			this.mLvScroll.Update();
			this.mLevellessProgress.Value = this.getCurExp(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum()) / this.getMaxExp(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum());
			this.mLevel.text = this.getCurLevel(mLvScroll.GetBaseNum(), mLvScroll.GetTargetNum()).ToString();
		} else {
			this.mLvScroll = null;
		}
	}
	
	/// <summary>
	/// Experience still to add is maxNum - baseNum. If the current exp covers it, the bar stays on
	/// the current level; otherwise it drops back one level. Example: exp 30, target 100, scrolled
	/// 40 gives 30 - 60 = -30, which means level - 1 and a fill of 170 / 200 when lastLevelExp is
	/// 200.
	/// </summary>
	private float getMaxExp(float baseNum, float maxNum) {
		if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0) {
			return RoleManager.msInst.RoleInfo.ExpCount;
		} else {
			return RoleManager.msInst.RoleInfo.lastLevelExp;
		}
	}
	
	private float getCurExp(float baseNum, float maxNum) {
		if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0) {
			return RoleManager.msInst.RoleInfo.exp - maxNum + baseNum;
		} else {
			return RoleManager.msInst.RoleInfo.lastLevelExp + RoleManager.msInst.RoleInfo.exp - maxNum + baseNum;
		}
	}
	
	private int getCurLevel(float baseNum, float maxNum) {
		if (RoleManager.msInst.RoleInfo.exp - maxNum + baseNum >= 0) {
			return RoleManager.msInst.RoleInfo.level;
		} else {
			return RoleManager.msInst.RoleInfo.level - 1;
		}
	}
}
