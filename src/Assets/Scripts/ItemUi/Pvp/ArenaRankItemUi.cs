/*
 * Fills one leaderboard row with the head icon, name, comat value and rewards, and shows the rank
 * either as one of the rankObjs objects or as text.
 */
using UnityEngine;

public class ArenaRankItemUi : BaseItem
{
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel levelObj;
    public tk2dTextMesh rankObj;
    public GameObject[] rankObjs;
    public ItemContainer rewardItemContianer;

    ArenaRankItem mItem;
    public override void SetData(object data, int index)
    {
        mItem = data as ArenaRankItem;
        if (mItem != null)
        {
            gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(iconObj, (uint)mItem.pic, true);
            nameObj.text = mItem.name;
            levelObj.text = mItem.comat.ToString();
            rewardItemContianer.SetData(mItem.rewardList.ToArray());
            //记住取的是第二个位置的宠物
            ((rewardItemContianer as PageItemContainer).Items [1] as BaseItemUi).numLabel.text = mItem.rewardList [1].num.ToString();
            // Rank r turns on rankObjs[r-1]. With three objects, rank 2 enables index 1 and hides
            // the text, while rank 7 enables none and shows "7". Rank 0 or below enables none and
            // also hides the text.
            for (int i = 0; i < rankObjs.Length; i++)
            {
                rankObjs[i].SetActive(
                    (mItem.rank - 1) == i
                    );
            }
            if (mItem.rank <= rankObjs.Length)
            {
                rankObj.gameObject.SetActive(false);
            }
            else
            {
                rankObj.gameObject.SetActive(true);
                rankObj.text = mItem.rank.ToString();
            }          
     
          
        }
        else
        {
            gameObject.SetActive(false);
        }        
    }
}
