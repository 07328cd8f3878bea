/*
 * Shows the win effect for a star count under this object after destroying any earlier one; a loss
 * only clears it. Star counts above zero also play a matching sound.
 */
using UnityEngine;

public class PveResultTopUi:MonoBehaviour
{
    private GameObject objWinTmp;

    public void SetResultWin(bool win,int star)
    {
        if (null != objWinTmp)
        {
            Destroy(objWinTmp);
            objWinTmp = null;
        }

        if (win)
        {
            objWinTmp = Effect.Load("UI/Ani/shanglijiesuan", star + "xing", false, false).gameObject;
            objWinTmp.transform.parent = transform;
            objWinTmp.transform.localPosition = Vector3.zero;
            if (star > 0)
            {
                Audio.msInst.PlayAudioEffect("sound_win_star" + star);
            }
        }
    }
}
