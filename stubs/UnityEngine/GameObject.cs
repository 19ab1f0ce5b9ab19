// Stand-in for Unity's UnityEngine.GameObject (the engine can't run here): components, tag, layer, SetActive,
// activeInHierarchy, Find, SendMessage. Engine-side components that are missing are made on first GetComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy, asset;
        readonly Transform t;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = EngineLoop.assetDepth > 0;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject has a
            // plain Transform.
            t = new RectTransform();   // every object has a RectTransform, so that UI code finds one
            Attach(t);
            EngineLoop.objects.Add(this);
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => ActiveInTree && !IsAsset;
        internal bool ActiveInTree => active && (t.parent == null || t.parent.gameObject.ActiveInTree);
        internal bool IsAsset => asset || (t.parent != null && t.parent.gameObject.IsAsset);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.ActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) { EngineLoop.behaviours.Add(mb); EngineLoop.Wake(mb); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return t;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal static bool MadeOnUse(Type type) => type.Assembly == typeof(Object).Assembly && !type.IsAbstract
            && !type.IsInterface && typeof(Component).IsAssignableFrom(type);

        internal Component Existing(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        /// <summary>
        /// A missing engine-side component (a concrete Component type from the assembly that holds
        /// Object) is added and returned, unlike Unity, whose GetComponent gives null when none is
        /// attached.
        /// </summary>
        public Component GetComponent(Type type) => Existing(type) ?? (MadeOnUse(type) ? AddComponent(type) : null);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T x && !c.destroyed) list.Add(x);
            return list.ToArray();
        }

        // The first on this object or an active child, else (engine-side) made on this object.
        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            // When nothing is found, the search ends in GetComponent, which may add an engine-side
            // component to this object, where Unity gives null.
            return list.Count > 0 ? list[0] : GetComponent<T>();
        }
        static void Collect<T>(GameObject g, List<T> list)
        {
            if (!g.ActiveInTree) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.t) Collect(c.gameObject, list);
        }
        internal T GetComponentInParent<T>()
        {
            for (Transform p = t; p != null; p = p.parent)
            {
                Component c = p.gameObject.Existing(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !c.destroyed && EngineLoop.FindMethod(mb.GetType(), methodName) != null)
                    {
                        received = true;
                        EngineLoop.Call(mb, methodName, value);
                    }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine($"SendMessage {methodName} has no receiver on {name}!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        // By name, or by path "A/B/C" (a leading "/" means A is a root). Active objects of the scene only.
        public static GameObject Find(string name) => EngineLoop.Find(name);
    }
}
