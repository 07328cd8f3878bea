// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dTiledSprite, tk2dSpriteDefinition,
// tk2dSpriteCollectionData, tk2dSpriteCollectionSize, tk2dSpriteFromTexture, tk2dSpriteAnimator): nothing is drawn; a
// sprite keeps its collection, sprite id/name, colour, scale and dimensions. A collection lists its sprite names
// (spriteNames); a collection whose names were not shipped (an empty list, or a sprite left without one) takes every
// name it is asked for, so the game's names stay readable. A sprite added in code brings its MeshRenderer.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionSize { }

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
    public Material[] materialInsts = new Material[1];
    [SerializeField] bool open;
    static tk2dSpriteCollectionData unknown;

    public int GetSpriteIdByName(string name)
    {
        if (string.IsNullOrEmpty(name)) return -1;
        int id = spriteNames.IndexOf(name);
        if (id < 0 && (open || spriteNames.Count == 0))
        {
            open = true;
            spriteNames.Add(name);
            id = spriteNames.Count - 1;
        }
        return id;
    }

    internal static tk2dSpriteCollectionData Unknown
    {
        get
        {
            if (unknown == null)
            {
                GameObject go = new GameObject("tk2dSpriteCollection(unknown)");
                DontDestroyOnLoad(go);
                unknown = go.AddComponent<tk2dSpriteCollectionData>();
            }
            return unknown;
        }
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }
    public tk2dSpriteCollectionData collection;
    public int spriteId;
    public string spriteName;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get { if (collection == null) collection = tk2dSpriteCollectionData.Unknown; return collection; }
        set { collection = value; }
    }

    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

    public bool SetSprite(string name) { return SetSprite(name, null); }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        collection = newCollection;
        return SetSprite(name, null);
    }

    // Falls back to defaultName when the collection has no sprite called name; keeps the old sprite when it has neither.
    public bool SetSprite(string name, string defaultName)
    {
        int id = Collection.GetSpriteIdByName(name);
        if (id < 0) { id = Collection.GetSpriteIdByName(defaultName); name = defaultName; }
        if (id < 0)
        {
            Debug.LogError("tk2dBaseSprite: no sprite named " + name + " in " + Collection.name);
            return false;
        }
        spriteId = id;
        spriteName = name;
        return true;
    }

    public void MakePixelPerfect() { scale = Vector3.one; }
}

public class tk2dSprite : tk2dBaseSprite
{
    public string getCurSpriteName() { return spriteName; }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Anchor anchor = Anchor.MiddleCenter;
    public Vector2 dimensions = new Vector2(50, 50);
    public Vector4 border;

    public void SetBorder(float left, float bottom, float right, float top) { border = new Vector4(left, bottom, right, top); }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Anchor anchor = Anchor.MiddleCenter;
    public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dSpriteAnimator : MonoBehaviour { }

// Makes a one-sprite collection from a texture and shows it with a tk2dSprite on the same object.
public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;
    public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();
    public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;
    tk2dSpriteCollectionData made;

    public void Create(tk2dSpriteCollectionSize size, Texture tex, tk2dBaseSprite.Anchor anchor)
    {
        spriteCollectionSize = size;
        texture = tex;
        this.anchor = anchor;
        if (tex == null) return;
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite == null) sprite = gameObject.AddComponent<tk2dSprite>();
        if (made != null) Destroy(made.gameObject);
        GameObject go = new GameObject(tex.name);
        go.transform.parent = transform;
        made = go.AddComponent<tk2dSpriteCollectionData>();
        made.spriteNames.Add(tex.name);
        sprite.SetSprite(made, tex.name);
    }
}
