/*
 * Exposes the most recently awakened ShareUi through a static Instance, with a shared sprite
 * collection.
 */
using UnityEngine;

public class ShareUi : MonoBehaviour
{
    public tk2dSpriteCollectionData commonCollectionData;

    private static ShareUi instance = null;
    public static ShareUi Instance
    {
        get
        {
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
    }
}
