using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 系统功能管理器，包括设置项，图鉴等等。
/// </summary>
public class SystemManager : MonoBehaviour
{
    public static SystemManager msInst = null;

    private const string MUSIC_SETTING_KEY = "music_off";   //原来是on
    private const string EFFECT_SETTING_KEY = "effect_off";  //原来是on

    void Awake()
    {
        msInst = this;
    }

    public bool IsMusicOn()
    {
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
        return illustrateItemList;
    }

    /// <summary>
    /// 获取图鉴的细节
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IllustrateItem GetIllustrateById( int id )
    {
        return null;
    }


}
