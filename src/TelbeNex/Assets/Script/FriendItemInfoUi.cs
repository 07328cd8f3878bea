/*
 * Fills the shared friend-info widgets used by the add, delete and friend rows from one
 * FriendItem.
 */
using UnityEngine;

public class FriendItemInfoUi : MonoBehaviour {
    public tk2dUILabel levelObj;
    public tk2dBaseSprite iconObj;
     public tk2dUILabel nameObj;
    public tk2dUILabel favorObj;
    public tk2dUILabel sociatyNameObj;
    public tk2dUILabel rankObj;

    public void SetData(FriendItem data){
        levelObj.text = "Lv" + data.level.ToString();
        UIUtility.SetHeadSpriteName(iconObj, data.cardId);
        nameObj.text = data.name;
        favorObj.text = data.favor.ToString();
        // A null or empty guild name falls back to def text 200149.
        sociatyNameObj.text = data.sociatyName == null || data.sociatyName == string.Empty ? Utility.getDescFromDef(200149) : data.sociatyName;
        // A rank of 0 or below uses the same fallback text as the guild name.
        rankObj.text = data.rank <= 0 ? Utility.getDescFromDef(200149) : data.rank.ToString();
    }

}
