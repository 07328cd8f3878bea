/*
 * Draws a floating combat number from digit sprites. Set chooses a sprite-name prefix from mType
 * and the crit flag, shows or hides the crit icon, and writes up to six digit sprites, hiding
 * unused leading slots. Miss swaps the icon on miss-type instances; each instance is set up for
 * one TNUType and ignores calls meant for other types.
 */
using UnityEngine;

public class TipNumUpt : MonoBehaviour
{
    public TNUType mType;
    public tk2dBaseSprite baoji;//暴击合血字图标
    public tk2dSprite miss;//miss图标

    /// <summary>
    /// 数字组成
    /// </summary>
    public tk2dSprite[] sprites;

    public UIGridCenter mGrid;

    /// <summary>
    /// 设置目标伤害
    /// </summary>
    /// <param name="num">数字</param>
    /// <param name="bcrit">是否暴击</param>
    public void Set(int num, bool bcrit)
    {
        // Miss-type instances ignore Set and are driven through Miss instead.
        if (mType != TNUType.miss)
        {
            string headName = string.Empty;
            if (mType == TNUType.heal)
            {
                headName = "battle_g_";
                if (bcrit)
                {
                    baoji.SetSprite("battle_g_baoji");
                    baoji.gameObject.SetActive(true);
                }
                else
                {
                    baoji.gameObject.SetActive(false);
                }
            }
            else if (mType == TNUType.hurt)
            {
                if (bcrit)
                {
                    headName = "battle_y_";
                    baoji.SetSprite("battle_y_baoji");
                    baoji.gameObject.SetActive(true);
                }
                else
                {
                    headName = "battle_r_";
                    baoji.gameObject.SetActive(false);
                }
            }
            else if (mType == TNUType.rmp1 || mType == TNUType.rmp2)
            {
                // The rmp types use one prefix for all values and leave the crit icon untouched.
                headName = "battle_p_";
            }
            // Slots fill from the right: slot i shows digit position 6 - i, so for a 3-digit
            // number slots 0 to 2 are hidden and 3 to 5 shown. The sprites array needs at least
            // six entries.
            int bitnum = Utility.BitNum(num);
            tk2dSprite sprite;
            string spritename = string.Empty;
            for (int i = 0; i < 6; i++)
            {
                sprite = sprites[i];
                if (bitnum < 6 - i)
                {
                    sprite.gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    int hnum = Utility.Bit(num, 6 - i);
                    spritename = headName + hnum.ToString();
                    sprite.SetSprite(spritename);
                    sprite.gameObject.SetActive(true);
                }
            }
            // The grid is told to re-center because the number of visible digits may have changed.
            if (mGrid != null)
                mGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// 设置miss
    /// </summary>
    /// <param name="heal">是否是自己人miss</param>
    public void Miss(bool heal)
    {
        // Instances of any other type ignore this call.
        if (mType == TNUType.miss)
        {
            if (heal)
                miss.SetSprite("battle_miss_g");
            else
                miss.SetSprite("battle_miss_w");
        }
    }
}
