/*
 * Each time the panel is enabled, it fills in the best and current arena ranks, their difference,
 * and a second count derived from both ranks around a threshold of 5000.
 */
using UnityEngine;

public class ArenaMaxUi : MonoBehaviour {

    public tk2dTextMesh maxRankObj;
    public tk2dTextMesh nowRankObj;
    public tk2dUILabel upObj1;
    public tk2dUILabel upObj2;
    public GameObject noRewardupObj;
    public tk2dUIItem closeBtn;

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
    }
    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        maxRankObj.text = ArenaManager.msInst.rankmax.ToString();
        nowRankObj.text = PvpResultManager.Instance.nowRank.ToString();
        // Example: rankmax 800 and nowRank 500 show "300)".
        int i = ArenaManager.msInst.rankmax - PvpResultManager.Instance.nowRank;
        upObj1.text = i.ToString() + ")";

        if (PvpResultManager.Instance.nowRank < 5000)
        {
            noRewardupObj.SetActive(false);
            upObj2.gameObject.SetActive(true);
            // Integer division: rankmax 6000 with nowRank 2000 gives (5000-2000)/3 = 1000, and
            // rankmax 4000 with nowRank 1000 gives 4000/3 - 1000/3 = 1333 - 333 = 1000.
            upObj2.text = (ArenaManager.msInst.rankmax > 5000 ?
                    PvpResultManager.Instance.nowRank < 5000 ? (5000 - PvpResultManager.Instance.nowRank) / 3 : 0
                    : (5000 - PvpResultManager.Instance.nowRank) / 3 - (5000 - ArenaManager.msInst.rankmax) / 3).ToString();
        }
        else
        {
            noRewardupObj.SetActive(true);
            upObj2.gameObject.SetActive(false);
        }	    
	}
}
