/*
 * One hero cell in the battle result grid. SetData casts the item to HeroResultInfo and hides the
 * cell on null; otherwise it sets the dead marker, stars, level, HP and MP bars and icon, then
 * shows the cell.
 */
using UnityEngine;

public class BattleShowHeroResultCellUI : BaseItem
{
    public GameObject deadObj;
    public SpawnStar spawnStar;
    public tk2dSprite iconSprite;
    public tk2dUILabel levelLabel;
    public tk2dUIProgressBar hpProgressBar;
    public tk2dUIProgressBar mpProgressBar;

    public override void SetData( object data)
    {
        HeroResultInfo heroResultInfo = (HeroResultInfo)data;
        // A null item passes the cast and hides the cell, so empty grid slots stay invisible.
        if (null == heroResultInfo)
        {
            gameObject.SetActive(false);
            return;
        }
        SetDeadObjActive(heroResultInfo.dead);
        SetSpawnStarValue(heroResultInfo.star);
        SetLevelLabelValue(heroResultInfo.level);
        // The HP bar shows the fraction lost: 1 - hp / maxHp, so 30 of 120 gives 0.75; a zero hp
        // or maxHp gives a full bar of 1.
        SetHpProgressBar((0 == heroResultInfo.hp || 0 == heroResultInfo.maxHp) ? 1 : 1f - (float)heroResultInfo.hp / (float)heroResultInfo.maxHp);
        // The MP bar shows the fraction held, so 40 of 100 gives 0.4; a zero mana or maxMana gives
        // 0.
        SetMpProgressBar((0 == heroResultInfo.mana || 0 == heroResultInfo.maxMana) ? 0 : (float)heroResultInfo.mana / (float)heroResultInfo.maxMana);
        UIUtility.SetHeadSpriteName(iconSprite, heroResultInfo.id);
        gameObject.SetActive(true);
    }

    private void SetHpProgressBar(float _hp)
    {
        if(null == hpProgressBar)
        {
            Debug.LogError("hpProgressBar value null");
            return;
        }

        hpProgressBar.Value = _hp;
    }

    private void SetMpProgressBar(float _mp)
    {
        if(null == mpProgressBar)
        {
            Debug.LogError("mpProgressBar value null");
            return;
        }

        mpProgressBar.Value = _mp;
    }

    private void SetLevelLabelValue(int _level)
    {
        if (null == levelLabel)
        {
            Debug.LogError("levelLabel value null");
            return;
        }

        levelLabel.text = _level.ToString();
    }

    private void SetDeadObjActive(bool _isActive)
    {

        if(null == deadObj)
        {
            Debug.LogError("deadObj value null");
            return;
        }

        deadObj.SetActive(_isActive);
    }

    private void SetSpawnStarValue(int _star)
    {

       if(null == spawnStar)
       {
           Debug.LogError("spawnStar value null");
           return;
       }

       spawnStar.SetStar(_star);
    }
    


}
