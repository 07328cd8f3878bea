/*
 * Shows one bestiary category entry by setting its title sprite from a monster race. IllustrateUi
 * makes one copy per category and lays the copies out as toggle buttons.
 */
using UnityEngine;

/// <summary>
/// 大妖小妖灵兽。。。之类的分类
/// </summary>
public class IllustrateCategoryUi : MonoBehaviour
{
    #region Inspector Data

    public tk2dSprite sprTitle;

    #endregion
    #region member field
    #endregion
    #region member function

    /// <summary>
    /// 设定显示的数据
    /// </summary>
    /// <param name="race"></param>
    public void SetUIData( EMonsterRace race )
    {
        // Called once per category when IllustrateUi builds the list; the sprite is set right
        // away.
        sprTitle.SetSprite(GetRaceSpriteName(race));
    }
    /// <summary>
    /// 妖怪种族名字对应的图片
    /// </summary>
    /// <param name="race"></param>
    /// <returns></returns>
    private string GetRaceSpriteName( EMonsterRace race )
    {
        string spriteName = null;
        // Each listed race maps to a fixed sprite name. Any race without a case falls to the
        // default, which uses the same name as jiangshi, so the method never returns null.
        switch (race)
        {
            case EMonsterRace.shanjing:
                spriteName = "system_race_shanjing";
                break;
            case EMonsterRace.guizu:
                spriteName = "system_race_guizhu";
                break;
            case EMonsterRace.yaozu:
                spriteName = "system_race_yaozhu";
                break;
            case EMonsterRace.shuizu:
                spriteName = "system_race_shuizhu";
                break;
            case EMonsterRace.youling:
                spriteName = "system_race_youling";
                break;
            case EMonsterRace.emo:
                spriteName = "system_race_ermo";
                break;
            case EMonsterRace.kulou:
                spriteName = "system_race_kulou";
                break;
            case EMonsterRace.yuansu:
                spriteName = "system_race_yuansu";
                break;
            case EMonsterRace.jiangshi:
                spriteName = "system_race_jianshi";
                break;
            default:
                spriteName = "system_race_jianshi";
                break;
        }
        return spriteName;
    }
    #endregion
}
