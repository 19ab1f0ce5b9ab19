// Stand-in for Unity's UnityEngine.Object (the engine can't run here): names, Unity's == null for destroyed objects,
// Instantiate (clones a whole object tree with its components), Destroy (end of frame), DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int serials;
        internal readonly int serial = ++serials;   // creation order
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool IsDestroyed => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsDestroyed;
        public override int GetHashCode() => serial;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, position, rotation);

        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        // ---- Instantiate ----

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            using (EngineLoop.Loading())
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject root = CloneTree(source, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, c.GetType(), map, 0);
                root.name = source.name + "(Clone)";
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                return (T)map[original];
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.IsDestroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
                go.Attach(copy);
            }
            foreach (Transform child in src.transform)
            {
                if (child.gameObject.IsDestroyed) continue;
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly HashSet<Type> bookkeeping = new HashSet<Type>
            { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        // Game types: public or [SerializeField] fields (not [NonSerialized], not readonly). Engine types: every field.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && !bookkeeping.Contains(t); t = t.BaseType)
            {
                bool game = t.Assembly != typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
#pragma warning disable SYSLIB0050   // [NonSerialized]
                    if (game && f.IsNotSerialized) continue;
#pragma warning restore SYSLIB0050
                    if (game && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        // References into the cloned tree point at the clones; arrays, lists, dictionaries, engine-side objects and
        // [Serializable] game objects are copied; delegates bound to objects of the tree are rebound to the clones.
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            Type t = v.GetType();
            // Unity does not serialize plain C# delegate fields, so a real Instantiate leaves them
            // as the new object's initializer sets them; here each target inside the cloned tree
            // is rebound to its clone.
            if (v is Delegate d) return Rebind(d, map);
            if (depth > 20) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            // Unity does not serialize Dictionary fields, so after a real Instantiate a clone's
            // dictionary is whatever its field initializer makes; here it is filled with copies of
            // the original's entries.
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object n = Activator.CreateInstance(t);
                map[v] = n;
                if (v is IDictionary dict)
                    foreach (DictionaryEntry e in dict) ((IDictionary)n)[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                else
                    foreach (object e in (IList)v) ((IList)n).Add(CopyValue(e, map, depth + 1));
                return n;
            }
            bool engine = t.Assembly == typeof(Object).Assembly;
            // Unity does not serialize a field whose class lacks [Serializable], so the clone
            // keeps its initializer's value; here the clone shares the very object the original
            // points to.
            if (!engine && !t.IsDefined(typeof(SerializableAttribute), false)) return v;   // shared, as a reference
            object c;
            if (engine) c = RuntimeHelpers.GetUninitializedObject(t);
            else
                try { c = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { c = RuntimeHelpers.GetUninitializedObject(t); }
            map[v] = c;
            CopyFields(v, c, t, map, depth + 1);
            return c;
        }

        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                Delegate r = one;
                if (one.Target != null && map.TryGetValue(one.Target, out object target) && !one.Method.IsStatic)
                    r = Delegate.CreateDelegate(one.GetType(), target, one.Method);
                result = Delegate.Combine(result, r);
            }
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
