// Stand-in for Unity's Resources and its asset types: assets load from a resources folder on disk.
// Text files load as TextAsset, .prefab files as GameObjects (PrefabFile), images, sounds, materials and clips as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static string sRoot;
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        // The resources folder: set here, or by the UNITY_RESOURCES variable, else src/Assets/Resources found upward from the current directory or the app base.
        public static string Root
        {
            get
            {
                if (sRoot != null) return sRoot;
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                if (!string.IsNullOrEmpty(env)) return sRoot = Path.GetFullPath(env);
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        string candidate = Path.Combine(d.FullName, "src", "Assets", "Resources");
                        if (Directory.Exists(candidate)) return sRoot = candidate;
                    }
                return sRoot = Path.GetFullPath(Path.Combine("src", "Assets", "Resources"));
            }
            set { sRoot = value == null ? null : Path.GetFullPath(value); sCache.Clear(); }
        }

        static readonly string[] sImages = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
        static readonly string[] sSounds = { ".wav", ".mp3", ".ogg" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (sCache.TryGetValue(key, out Object cached) && cached) return cached;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != name || file.EndsWith(".meta")) continue;
                Object asset = LoadFile(file, systemTypeInstance);
                if (asset == null) continue;
                asset.name = name;
                return sCache[key] = asset;
            }
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".prefab") return type.IsAssignableFrom(typeof(GameObject)) ? PrefabFile.Load(file)[0] : null;
            Type kind = Array.IndexOf(sImages, ext) >= 0 ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
                : Array.IndexOf(sSounds, ext) >= 0 ? typeof(AudioClip)
                : ext == ".mat" ? typeof(Material) : ext == ".anim" ? typeof(AnimationClip) : typeof(TextAsset);
            if (!type.IsAssignableFrom(kind)) return null;
            if (kind == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file));
            return (Object)Activator.CreateInstance(kind, true);
        }

        /// <summary>
        /// This stub finishes at once and empties the whole load cache, so later loads build new
        /// objects; in Unity the returned operation completes asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { ClearCache(); return new AsyncOperation { isDone = true, progress = 1f }; }
        internal static void ClearCache() { sCache.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public byte[] bytes { get { return mBytes; } }
        public string text
        {
            get
            {
                int bom = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(mBytes, bom, mBytes.Length - bom);
            }
        }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Packs the textures in rows into this atlas, at most maximumAtlasSize on a side (scaled down to fit, as Unity does),
        // sizes the atlas to them and returns each one's rect in it (0..1). Placeholders have no pixels to copy.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            Rect[] rects = new Rect[textures.Length];
            int w = 0, h = 0;
            for (float scale = 1f; ; scale *= 0.9f)
            {
                int x = 0, y = 0, row = 0;
                w = 0; h = 0;
                for (int i = 0; i < textures.Length; i++)
                {
                    int tw = Mathf.Max(1, (int)(textures[i].width * scale)), th = Mathf.Max(1, (int)(textures[i].height * scale));
                    if (x > 0 && x + tw > maximumAtlasSize) { x = 0; y += row + padding; row = 0; }
                    rects[i] = new Rect(x, y, tw, th);
                    x += tw + padding;
                    row = Mathf.Max(row, th);
                    w = Mathf.Max(w, x - padding);
                    h = Mathf.Max(h, y + row);
                }
                if ((w <= maximumAtlasSize && h <= maximumAtlasSize) || scale < 0.01f) break;
            }
            width = Mathf.Max(1, w); height = Mathf.Max(1, h);
            for (int i = 0; i < rects.Length; i++)
                rects[i] = new Rect(rects[i].x / width, rects[i].y / height, rects[i].width / width, rects[i].height / height);
            return rects;
        }
    }
    public class Sprite : Object { }
    public class AudioClip : Object
    {
    }
    public class AnimationClip : Object
    {
        /// <summary>
        /// Every clip in this stub reports one second whatever its file holds, unlike Unity, whose
        /// length comes from the clip's own keyframes.
        /// </summary>
        public float length = 1f;
    }
    public class Shader : Object
    {
        /// <summary>
        /// A name with no matching shader still gives a new Shader carrying that name here, unlike
        /// Unity, whose Find returns null.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// The copy takes only the shader, colour and main texture in this stub, while Unity's copy
        /// constructor copies every property of the source material.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
        internal Material() { }
    }
}
