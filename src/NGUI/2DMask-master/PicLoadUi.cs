/*
 * Loads a texture from ResPool by loadPath into a tk2dSpriteFromTexture sprite whenever the object
 * is enabled, scaled by xScale and yScale. The first enable can be delayed by DelayShowTime.
 * Disabling cancels a pending load and destroys the sprite's collection object.
 */
using System.Collections.Generic;
using UnityEngine;


public class PicLoadUi : MonoBehaviour
{
    public tk2dSpriteFromTexture sprPortrail;

    //是否已经加载
    bool isLoaded = false;

    //是否第一次加载
    private bool isFirst = true;
    //延迟加载的时间
    public float DelayShowTime = 0;

    //路径
    public string loadPath = string.Empty;
    /// <summary>
    /// The first non-empty assignment only stores the path; later changes reload at once if the
    /// object is active.
    /// </summary>
    public string iconPath 
    {
        set 
        {
            if (loadPath != value && loadPath !=string.Empty ) 
            {
                loadPath = value ;
                if (gameObject.activeInHierarchy) 
                {
                    OnEnable() ;
                } 
            }
            loadPath = value; 
        }
    }

    //X轴的放大倍数
    public float xScale = 1;
    //y轴的放大倍数
    public float yScale = 1;


    void OnEnable()
    {
        // The delay applies only to the first enable; isFirst is cleared then, so later enables
        // load immediately.
        if (DelayShowTime == 0 || !isFirst)
        {
            ShowData();
        }
        else
        {
            isFirst = false;
            Invoke("ShowData", DelayShowTime);
        }
    }

    private static Dictionary<string, int> mDict = new Dictionary<string, int>();

    void ShowData() 
    {
        isLoaded = true;
        Texture texturePortrail = ResPool.msInst.LoadTextureByDefault(loadPath);

        if (null != texturePortrail)
        {
            sprPortrail.Create(sprPortrail.spriteCollectionSize, texturePortrail, sprPortrail.anchor);
            //调整下比例
            tk2dSprite mSprPortrail = sprPortrail.gameObject.GetComponent<tk2dSprite>();
            if (mSprPortrail != null)
            {
                // MakePixelPerfect sets the base size first, then scale is applied on top.
                mSprPortrail.MakePixelPerfect();
                mSprPortrail.scale = new Vector3(xScale, yScale, 1f);
            }
        }
    }

    void OnDisable()
    {
        // Stops a delayed ShowData from running after the object is disabled.
        CancelInvoke("ShowData");
        if (sprPortrail != null)
        {
            sprPortrail.texture = null;
            tk2dSprite itemSprite = sprPortrail.gameObject.GetComponent<tk2dSprite>();
            if (itemSprite != null)
            {
                tk2dSpriteCollectionData scd = itemSprite.Collection;
                if (scd != null)
                {
                    // Removes the sprite's current collection object; the next enable calls Create
                    // again.
                    GameObject.Destroy(scd.gameObject);
                }
            }
        }
    }
}
