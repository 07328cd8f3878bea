/*
 * Shows an HP bar and an MP bar with their cur/max labels, clamping progress from below at 0. It
 * also swaps the sprite on the HP bar's ProgressBar child between two named sprites.
 */
using UnityEngine;

public class BloopTip : MonoBehaviour
{
    public tk2dUIProgressBar mHpProgress;
    public tk2dUILabel mHpText;
    public tk2dUIProgressBar mMpProgress;
    public tk2dUILabel mMpText;

    public void SetHpProgress(float prog)
    {
        // Only the lower bound is clamped here, so negative progress shows as empty.
        this.mHpProgress.Value = Mathf.Max(0.0f, prog);
    }
    public void SetHpValue(int cur, int max)
    {
        // Example: cur 35 and max 120 show as 35/120.
        this.mHpText.text = cur + "/" + max;
    }
    public void SetMpProgress(float prog)
    {
        this.mMpProgress.Value = Mathf.Max(0.0f, prog);
    }
    public void SetMpValue(int cur, int max)
    {
        this.mMpText.text = cur + "/" + max;
    }
    public void SetHpPruple()
    {
        Transform _goprogore = Utility.msInst.FindChild(this.mHpProgress.transform, "ProgressBar");
        tk2dBaseSprite _sprite = _goprogore.GetComponent<tk2dBaseSprite>();
        _sprite.SetSprite("zitiao");
    }
    public void ReSetHpPruple()
    {
        Transform _goprogore = Utility.msInst.FindChild(this.mHpProgress.transform, "ProgressBar");
        tk2dBaseSprite _sprite = _goprogore.GetComponent<tk2dBaseSprite>();
        _sprite.SetSprite("lutiao0");
    }
}
