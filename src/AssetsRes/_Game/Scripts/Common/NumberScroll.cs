/// <summary>
/// Moves an int from a base value toward a target over a fixed number of Update calls. Init
/// computes a per-call step. Each Update adds that step and snaps to the target once it reaches or
/// passes it, returning true when finished. GetBaseNum gives the current value.
/// </summary>
public class NumberScroll {
    private int mBaseNum;
    private int mTargetNum;
    private int mFrameAdd;
    private int mScrollFrame;
    private bool mScrollEnd;

    public NumberScroll() {
        Init(0, 0, 0);
    }

    public NumberScroll(int baseNum, int targetNum, int frame) {
        Init(baseNum, targetNum, frame);
    }

    // 复位数字.
    public void Init(int baseNum, int targetNum, int frame) {
        mBaseNum = baseNum;
        mTargetNum = targetNum;
        mScrollFrame = frame;
        mScrollEnd = false;
        if (frame > 0) {
            if (mTargetNum > mBaseNum) {
                // Truncating division plus one makes the steps overshoot rather than undershoot:
                // Init(0, 100, 10) gives a step of 11, so the tenth Update passes 100 and snaps to
                // it.
                mFrameAdd = (mTargetNum - mBaseNum) / mScrollFrame + 1;
            } else {
                mFrameAdd = (mTargetNum - mBaseNum) / mScrollFrame - 1;
            }
        }
    }

    // 及时数字滚动.
    public bool Update() {
        if (mScrollEnd || mScrollFrame == 0) {
            return true;
        }
        if (mScrollFrame-- > 0) {
            mBaseNum += mFrameAdd;
            if (mFrameAdd > 0 && mBaseNum >= mTargetNum) {
                SetEnd();
            } else if (mFrameAdd < 0 && mBaseNum <= mTargetNum) {
                SetEnd();
            }
        } else {
            SetEnd();
        }
        return mScrollEnd;
    }

    private void SetEnd() {
        mBaseNum = mTargetNum;
        mScrollEnd = true;
    }

    public int GetTargetNum() {
        return mTargetNum;
    }

    public int GetBaseNum() {
        return mBaseNum;
    }

    public bool IsEnd() {
        return mScrollEnd;
    }
}
