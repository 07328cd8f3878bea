/*
 * Callback signature that receives a SkeletonRenderer, for a bone-update hook.
 */
using UnityEngine;

public delegate void UpdateBonesDelegate (SkeletonRenderer skeletonRenderer);
