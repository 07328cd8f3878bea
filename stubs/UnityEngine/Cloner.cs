// Stand-in for Unity's object copying (Instantiate): copies a GameObject tree with each component's serialized fields,
// pointing references to objects inside the original tree at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            List<Component> from = new List<Component>();
            GameObject copy = CopyObjects(source, null, map, from);
            foreach (Component c in from)
            {
                Component to = (Component)map[c];
                foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(to, Copy(f.GetValue(c), map, 0));
                if (c is Behaviour b) ((Behaviour)to).mEnabled = b.mEnabled;
            }
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> from)
        {
            GameObject go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, mActiveSelf = src.mActiveSelf };
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
            foreach (Component c in src.mComponents)
                if (!(c is Transform)) { map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true)); from.Add(c); }
            foreach (Transform child in st.mChildren) CopyObjects(child.gameObject, t, map, from);
            return go;
        }

        // Fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)) list.Add(f);
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy here, unlike Unity, whose serializer has no null
            // for a field of a custom [Serializable] class and gives the copy a new empty instance
            // there.
            if (v == null || depth > 10) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            // A struct is returned as it is here, unlike Unity, which copies a serialized struct
            // field by field; so references inside it to objects in the original tree are not
            // pointed at their copies, and class-type fields inside it are shared with the
            // original.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(Copy(e, map, depth + 1));
                return n;
            }
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
            return c;
        }
    }
}
