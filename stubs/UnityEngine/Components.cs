// Stand-in for Unity's built-in components: Camera, Renderer, Collider, Animation, Animator, ParticleSystem, AudioSource,
// and Physics.Raycast against BoxColliders, LayerMask names.
// Animation animates nothing, but keeps its clips' events: Unity keeps them in the clip assets, here the view names them in
// the Animation's `events` ("clip time method", e.g. `events = [UI_open 0.5 FinishAni]`); the player loop advances the
// playing state's time by deltaTime x speed after Update and sends each event's method to the object's scripts as it is passed;
// a clip the events name is one of the Animation's clips (1 s long), as the editor lists them.
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

namespace UnityEngine
{
    // Camera: orthographic 2D maths, screen centre at the camera's position, one world unit per pixel times orthographicSize / (Screen.height / 2).
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public bool orthographic = true;
        public int cullingMask = -1;
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (GameObject go in GameObject.sScene)
                    if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled)
                    {
                        if (go.tag == "MainCamera") return c;
                        any = any ?? c;
                    }
                return any;
            }
        }
        float UnitsPerPixel { get { return orthographicSize / (Screen.height / 2f); } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel + c.x, (p.y - Screen.height / 2f) * UnitsPerPixel + c.y, p.z + c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { Vector3 w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, transform.position.z), transform.forward); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material, sharedMaterial;
        public Material[] materials { get { return material == null ? new Material[0] : new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }
    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }
        // Nearest enabled BoxCollider on an active object whose layer is in the mask (boxes axis-aligned, scaled by the object's scale).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject go in GameObject.sScene)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Vector3 c = box.transform.TransformPoint(box.center), s = Vector3.Scale(box.size, box.transform.lossyScale);
                    float near = 0f, far = best;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(c, i) - Mathf.Abs(Axis(s, i)) / 2f, hi = lo + Mathf.Abs(Axis(s, i));
                        if (Mathf.Abs(d) < 1e-6f) { if (o < lo || o > hi) far = -1f; continue; }
                        float t1 = (lo - o) / d, t2 = (hi - o) / d;
                        near = Mathf.Max(near, Mathf.Min(t1, t2)); far = Mathf.Min(far, Mathf.Max(t1, t2));
                    }
                    if (near <= far)
                    {
                        best = near;
                        hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
                    }
                }
            }
            return hitInfo.collider != null;
        }
        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
    }

    public struct LayerMask
    {
        static readonly List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        // Layers named by the game get numbers from 8 up, in the order they are first asked for.
        public static int NameToLayer(string layerName)
        {
            int i = sNames.IndexOf(layerName);
            if (i < 0 && sNames.Count < 32) { i = sNames.Count; sNames.Add(layerName); }
            return i;
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time;
        public bool enabled;
        public float length { get { return clip == null ? 0f : clip.length; } }
    }

    // Animation: clips by name and which one plays; nothing is animated, the events are sent (see the top).
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public string[] events = new string[0];
        internal Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        string mPlaying;
        public AnimationState this[string name] { get { mStates.TryGetValue(name, out AnimationState s); return s; } }
        public void AddClip(AnimationClip clip, string newName) { mStates[newName] = new AnimationState { name = newName, clip = clip }; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            if (!mStates.ContainsKey(animation))
            {
                // the view's clips: the default clip, or one its events name (a clip of 1 s)
                if (clip != null && clip.name == animation) AddClip(clip, animation);
                else if (Array.Exists(events, e => e.Split(' ')[0] == animation)) AddClip(new AnimationClip { name = animation }, animation);
                else return false;
            }
            mPlaying = animation; mStates[animation].time = 0f; mStates[animation].enabled = true;
            return true;
        }
        public void Stop() { mPlaying = null; }
        public bool isPlaying { get { return mPlaying != null && enabled; } }
        public IEnumerator GetEnumerator() { return mStates.Values.GetEnumerator(); }

        internal static void Sample(float deltaTime)
        {
            foreach (GameObject go in GameObject.sScene.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Animation>() is Animation a && a.enabled && a.mPlaying != null)
                {
                    AnimationState s = a.mStates[a.mPlaying];
                    float from = s.time;
                    s.time += deltaTime * s.speed;
                    foreach (string e in a.events)
                    {
                        string[] f = e.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        float t = float.Parse(f[1], CultureInfo.InvariantCulture);
                        if (f[0] == s.name && t > from && t <= s.time) go.SendMessage(f[2]);
                    }
                    if (s.clip != null && s.time >= s.length && a.mPlaying == s.name) a.mPlaying = null;
                }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
