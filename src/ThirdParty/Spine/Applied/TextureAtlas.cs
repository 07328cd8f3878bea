/*
 * Atlas texture wrap modes, and a loader contract that loads an AtlasPage from a path and unloads
 * a texture object.
 */
using System;
using UnityEngine;

namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}

	public interface TextureLoader {
		void Load (AtlasPage page, String path);
		void Unload (object texture);
	}
}
