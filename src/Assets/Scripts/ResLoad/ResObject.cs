/*
 * Defines the texture resource type, passing texture type to the base resource object.
 */
using UnityEngine;

public class TextureResObject : IResObject
{
    public TextureResObject(string path):base(path, ResObjectType.RT_Texture){}


    public override void OnResObjectLoadCompleted()
    {
        base.OnResObjectLoadCompleted();
    }
}
