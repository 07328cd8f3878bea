// Stand-in for Unity's GameObject: components, activation with OnEnable/OnDisable down the tree, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> sScene = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true, mInScene, mKeepOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new Transform());
            if (inScene) { mInScene = true; sScene.Add(this); }
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when a tag that is not
        /// defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here; Unity accepts only layers 0 to 31 and logs an error
        /// for a value outside that range.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            if (mInScene && !mDestroyed && was != activeInHierarchy) Propagate(value);
        }

        // Runs Awake/OnEnable (or OnDisable) on this object and its children whose own flag is on.
        internal void Propagate(bool on)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (on && !activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.mDestroyed)
                {
                    if (on) { if (!mb.mAwoken) { mb.mAwoken = true; mb.Call("Awake"); } if (mb.enabled && !mb.mDestroyed) mb.Call("OnEnable"); }
                    else { if (mb.mAwoken && mb.enabled) mb.Call("OnDisable"); mb.StopAllCoroutines(); }
                }
            }
            foreach (Transform child in transform.mChildren.ToArray())
                if (child.gameObject.mActiveSelf && !child.mDestroyed) child.gameObject.Propagate(on);
        }

        internal void EnterScene()
        {
            foreach (GameObject go in transform.Subtree()) if (!go.mInScene) { go.mInScene = true; sScene.Add(go); }
            if (activeInHierarchy) Propagate(true);
        }

        internal Component Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb && mInScene && activeInHierarchy)
            {
                mb.mAwoken = true;
                mb.Call("Awake");
                if (mb.enabled && !mb.mDestroyed) mb.Call("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in mComponents) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
        public Component[] GetComponents(Type type) { return mComponents.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in transform.Subtree())
                if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents(type));
            return found.ToArray();
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && mb.Call(methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in sScene)
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    {
                        Transform t = parts.Length > 1 ? ActiveAt(go.transform, parts[1].Split('/'), 0) : go.transform;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return sScene.Find(go => go.name == name && go.activeInHierarchy);
        }

        // the path's first active object (as Unity's Find, an inactive one of the same name earlier doesn't hide it)
        static Transform ActiveAt(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            if (parts[i].Length == 0) return ActiveAt(t, parts, i + 1);
            foreach (Transform c in t.mChildren)
                if (c.name == parts[i] && c.gameObject.activeSelf && ActiveAt(c, parts, i + 1) is Transform r) return r;
            return null;
        }

        internal override void DestroyNow()
        {
            if (mDestroyed) return;
            if (mInScene && activeInHierarchy) Propagate(false);
            List<GameObject> tree = transform.Subtree();
            foreach (GameObject go in tree)
                foreach (Component c in go.mComponents.ToArray())
                    if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed) { mb.Call("OnDestroy"); mb.CancelInvoke(); mb.StopAllCoroutines(); }
            transform.parent?.mChildren.Remove(transform);
            transform.mParent = null;
            foreach (GameObject go in tree)
            {
                go.mDestroyed = true;
                foreach (Component c in go.mComponents) c.mDestroyed = true;
                sScene.Remove(go);
            }
        }
    }
}
