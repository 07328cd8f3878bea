/*
 * Packs a list of head textures into one square atlas at runtime and installs it as a tk2d sprite
 * collection's material and sprite names. RebuildAtlasAsync chooses the list by category and
 * starts the coroutine. The coroutine loads and packs the textures, then fires loadedDelegate
 * once. A loading event brackets the work unless isSceneLoading is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void IconSpriteLoadedDelegate(IconSpriteManager manager);

// 头像图标图集: 把各类头像贴图在运行时合成一个图集, 供头像精灵使用
public class IconSpriteManager : MonoBehaviour
{
    public static IconSpriteManager msInst = null;

    public bool isSceneLoading = false;                 // 切场景的加载界面已显示时, 不再显示加载中
    public IconSpriteLoadedDelegate loadedDelegate;     // 图集建好后回调一次
    public float mfScale = 1;                           // 贴图进图集时的缩放

    private tk2dSpriteCollectionData mCollection;

    public tk2dSpriteCollectionData SpriteCollectionData { get { return mCollection; } }

    void Awake()
    {
        msInst = this;
        GameObject go = new GameObject("IconSprite");
        go.transform.parent = transform;
        mCollection = go.AddComponent<tk2dSpriteCollectionData>();
    }

    // 各类物品头像贴图所在的资源目录
    public string GetHeadFolder(EItemPrimaryType type)
    {
        return "UI/Texture/Head/" + type + "/";
    }

    public void RebuildAtlasAsync(IconSpriteType type)
    {
        string[] heads = null;
        switch (type)
        {
            case IconSpriteType.Bag: heads = BagManager.msInst.GetHeadNames(); break;
        }
        StartCoroutine(RebuildAtlas(heads));
    }

    IEnumerator RebuildAtlas(string[] heads)
    {
        if (!isSceneLoading)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        }
        List<string> names = new List<string>();
        List<Texture2D> texs = new List<Texture2D>();
        int pixels = 0;
        for (int i = 0; i < heads.Length; ++i)
        {
            Texture2D tex = ResPool.msInst.LoadTextureByDefault(heads[i]);
            if (tex != null)
            {
                // The name is the text after the last '/', or the whole path if it has none. Names
                // are added only beside a loaded texture, so the two lists stay aligned.
                names.Add(heads[i].Substring(heads[i].LastIndexOf('/') + 1));
                texs.Add(tex);
                pixels += tex.width * tex.height;
            }
            // After every 20 textures (i = 19, 39, …) the coroutine yields a frame, so a long list
            // is spread over several frames.
            if (i % 20 == 19)
            {
                yield return null;
            }
        }
        // side = ceil(√pixels × mfScale); for example, 100 textures of 64×64 give 409600 pixels,
        // and √409600 = 640, so the atlas is 640×640 at scale 1.
        int side = Mathf.CeilToInt(Mathf.Sqrt(pixels) * mfScale);
        Material mat = new Material(Shader.Find("tk2d/BlendVertexColor"));
        Texture2D atlas = new Texture2D(side, side);
        atlas.PackTextures(texs.ToArray(), 0, side);
        mat.mainTexture = atlas;
        mCollection.materialInsts[0] = mat;
        mCollection.spriteNames = names;
        Utility.Log("IconSpriteManager atlas " + names.Count + " icons, " + side + "x" + side);

        if (!isSceneLoading)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        }
        // The callback is cleared before it runs, so it fires once per assignment, and a handler
        // may set a new one.
        IconSpriteLoadedDelegate cb = loadedDelegate;
        loadedDelegate = null;
        if (cb != null)
        {
            cb(this);
        }
    }
}
