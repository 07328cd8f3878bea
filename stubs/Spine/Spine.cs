// Stand-in for the Spine runtime as the game customised it (SkeletonRenderer, SkeletonAnimation, Spine.Skeleton,
// Spine.AtlasPage, Spine.Event): nothing is drawn. A skeleton's animations, with their lengths in seconds, are the
// component's serialized fields (animationNames / animationLengths, one length per name), as its skeleton data gave them;
// the animation the callers play, its loop and time scale are kept as set.
using System;
using UnityEngine;

namespace Spine
{
	public class Skeleton { }
	public class AtlasPage { }
	public class Event { }
}

public class SkeletonRenderer : MonoBehaviour
{
	public string[] animationNames = new string[0];
	public float[] animationLengths = new float[0];
	public Color32 colorMask = new Color32(255, 255, 255, 255);

	// Spine builds the skeleton again from its data here; with nothing drawn there is no pose to set up.
	public virtual void Reset() { }

	public bool HasAnimation(string name)
	{
		return Array.IndexOf(animationNames, name) >= 0;
	}

	public float GetAnimationLength(string name)
	{
		int i = Array.IndexOf(animationNames, name);
		return i >= 0 && i < animationLengths.Length ? animationLengths[i] : 0f;
	}

	public void SetColorMask(Color32 color)
	{
		colorMask = color;
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public string AnimationName;
	public bool loop;
	public float timeScale = 1f;
	public Enum utmode;
}
