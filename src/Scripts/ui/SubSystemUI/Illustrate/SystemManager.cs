/*
 * Holds the sound settings and builds the bestiary data. The music and effect switches live in
 * PlayerPrefs, and each change raises GE_SETTING_CHANGE. The bestiary lists join the monster
 * illustrate table with the monster table on the same id, and the monster type serves as the
 * category.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 系统功能管理器，包括设置项，图鉴等等。
/// </summary>
public class SystemManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; it stays null until this component has woken.
    /// </summary>
    public static SystemManager msInst = null;

    private const string MUSIC_SETTING_KEY = "music_off";   //原来是on
    private const string EFFECT_SETTING_KEY = "effect_off";  //原来是on

    void Awake()
    {
        msInst = this;
    }

    public bool IsMusicOn()
    {
        // The keys store 0 for on and 1 for off. PlayerPrefs.GetInt returns 0 for a missing key,
        // so both switches start on.
        bool isMusicOn = (PlayerPrefs.GetInt(MUSIC_SETTING_KEY) == 0);
        return isMusicOn;
    }

    public void SetMusicOn( bool on )
    {
        PlayerPrefs.SetInt( MUSIC_SETTING_KEY , on ? 0 : 1 );
        Events.msInst.DispatchEvent(enumGameEvent.GE_SETTING_CHANGE, null);
    }

    public bool IsEffectOn()
    {
        bool isEffectOn = (PlayerPrefs.GetInt(EFFECT_SETTING_KEY) == 0);
        return isEffectOn;
    }

    public void SetEffectOn( bool on )
    {
        PlayerPrefs.SetInt( EFFECT_SETTING_KEY , on ? 0 : 1 );
        Events.msInst.DispatchEvent(enumGameEvent.GE_SETTING_CHANGE, null);
    }

    /// <summary>
    /// 获取图鉴分类列表
    /// </summary>
    /// <returns></returns>
    public List<IllustrateCategory> GetMonsterCategories( )
    {
        List<IllustrateCategory> categoryList = new List<IllustrateCategory>();
        // 分类: 图鉴中怪物的type
        foreach (int id in ConfigMgr.Instance.MonsterIllustrate.configs.Keys)
        {
            // A category is added once, the first time a monster of that type is found. The list
            // is then sorted by ascending id, so types 3, 1, 3, 2 give 1, 2, 3.
            IllustrateItem item = GetIllustrateById(id);
            if (item != null && !categoryList.Exists(c => c.id == item.category))
                categoryList.Add(new IllustrateCategory { id = item.category, name = ((EMonsterRace)item.category).ToString() });
        }
        categoryList.Sort((a, b) => a.id - b.id);
        return categoryList;
    }

    /// <summary>
    /// 获取属于某个分类的图鉴
    /// </summary>
    /// <param name="category"></param>
    /// <returns></returns>
    public List<IllustrateItem> GetMonstersInCategory(int category)
    {
        List<IllustrateItem> illustrateItemList = new List<IllustrateItem>();
        // Items come in the order the illustrate config table enumerates its keys.
        foreach (int id in ConfigMgr.Instance.MonsterIllustrate.configs.Keys)
        {
            IllustrateItem item = GetIllustrateById(id);
            if (item != null && item.category == category)
                illustrateItemList.Add(item);
        }
        return illustrateItemList;
    }

    /// <summary>
    /// 获取图鉴的细节
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IllustrateItem GetIllustrateById( int id )
    {
        // 图鉴行id即怪物id
        if (!ConfigMgr.Instance.MonsterIllustrate.configs.ContainsKey(id) || !ConfigMgr.Instance.MonsterMonster.configs.ContainsKey(id))
            return null;
        // Reached only for ids present in both tables. Any other id returned null above, and both
        // list builders skip null items.
        MonsterMonsterConfig monster = ConfigMgr.Instance.MonsterMonster.configs[id];
        return new IllustrateItem { id = id, name = monster.name, category = monster.type, mIllustrateConfig = ConfigMgr.Instance.MonsterIllustrate.configs[id] };
    }


}
