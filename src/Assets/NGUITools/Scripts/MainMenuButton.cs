/*
 * Menu button component that exposes its system identifier and its tk2d UI item, and shows or
 * hides its red badge sprite; it does nothing when no badge sprite is assigned.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour
{

    public tk2dSprite sprRedPoint = null;
    public tk2dSprite sprIcon = null;
    public GameObject objEffect = null;//主城功能菜单图标一闪特效

    //This system identify
    public EGameSystem eSystemIdentify;

    public EGameSystem SystemIdentify
    {
        get { return eSystemIdentify; }
    }


    public tk2dUIItem UIItem
    {
        get { return this.GetComponent<tk2dUIItem>(); }
    }

    public void ShowBadge(bool show)
    {
        if (null != sprRedPoint)
        {
            sprRedPoint.gameObject.SetActive(show);
        }
    }
}
