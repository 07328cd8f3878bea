/*
 * Passes clicks on the continue, pass and give-up buttons to callbacks that other code assigns. A
 * click with no callback set does nothing, and all three callbacks are cleared when the object is
 * destroyed.
 */
using UnityEngine;

public class BattlePause : MonoBehaviour
{
    public tk2dUIItem mContinueBtn = null;
    public tk2dUIItem mPassBtn = null;
    public tk2dUIItem mGiveupBtn = null;

    public System.Action mContinue = null;
    public System.Action mPass = null;
    public System.Action mGiveup = null;

    void Start()
    {
        // The buttons are wired in Start, so all three button references must be set before it
        // runs.
        this.mContinueBtn.OnClick += OnContinueBtn;
        this.mPassBtn.OnClick += OnPassBtn;
        this.mGiveupBtn.OnClick += OnGiveupBtn;
    }
    private void OnContinueBtn()
    {
        if (mContinue != null)
        {
            mContinue();
        }
    }
    private void OnPassBtn()
    {
        if (mPass != null)
        {
            mPass();
        }
    }
    private void OnGiveupBtn()
    {
        if (mGiveup != null)
        {
            mGiveup();
        }
    }
    private void OnDestroy()
    {
        mContinue = null;
        mPass = null;
        mGiveup = null;
    }
}
