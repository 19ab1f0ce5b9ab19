// Stand-in for the Unity player's frame loop (the engine can't run here; stand-in only, not a Unity type): the scene's
// objects, waking (Awake/OnEnable/Start), Update/FixedUpdate/LateUpdate, coroutines, Invoke, Destroy, errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        public static List<string> Errors = new List<string>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static int loadingDepth, assetDepth, fixedCount;
        static float nextFixed;
        static bool inEndOfFrame;
        internal static bool inFrame;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; public int frame; }

        // ---- the frame ----

        public static void Step()
        {
            inFrame = true;
            Time.frameCount++;
            // Each step adds a fixed 1/60 s scaled by timeScale, unlike Unity, whose time follows
            // the real time between frames; at timeScale 1, Run(1) is 60 steps and one second of
            // Time.time.
            Time.time += FrameTime * Time.timeScale;
            Input.NextFrame();
            Flush();

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && b.enabledFlag && Live(b))
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, "Start");
                }
            Broadcast("Update");
            RunCoroutines(c => c.wait == Coroutine.Wait.Frame || c.wait == Coroutine.Wait.Other
                || (c.wait == Coroutine.Wait.Seconds && Time.time >= c.until - 1e-4f));
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.IsDestroyed) { invokes.Remove(i); continue; }
                if (Time.frameCount <= i.frame || Time.time < i.due - 1e-4f) continue;
                invokes.Remove(i);
                Call(i.owner, i.method);
            }
            // The fixed steps run after Update, its coroutines and the due Invoke calls, unlike
            // Unity, which runs FixedUpdate before Update. At most 10 run in one step, and none
            // run while timeScale is 0.
            for (int n = 0; Time.timeScale > 0f && nextFixed <= Time.time + 1e-5f && n < 10; n++)
            {
                Time.inFixedUpdate = true;
                Broadcast("FixedUpdate");
                fixedCount++;
                RunCoroutines(c => c.wait == Coroutine.Wait.Fixed && fixedCount > c.fixedSerial);
                Time.inFixedUpdate = false;
                nextFixed += Time.fixedDeltaTime;
            }
            Broadcast("LateUpdate");
            Physics2D.Contacts();
            inEndOfFrame = true;
            RunCoroutines(c => c.wait == Coroutine.Wait.EndOfFrame);
            inEndOfFrame = false;
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.IsDestroyed);
            objects.RemoveAll(o => o.destroyed);
            inFrame = false;
            SceneManager.ApplyPending();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.awoken && Live(b)) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.awoken && Live(b)) Call(b, "OnApplicationPause", paused);
        }

        public static void Reset()
        {
            foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pending.Clear();
            Errors.Clear();
            loadingDepth = assetDepth = fixedCount = 0; nextFixed = 0f; inFrame = inEndOfFrame = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Forget(); Resources.Forget(); Physics2D.Forget(); SceneManager.Forget();
            Application.quitRequested = false;
        }

        // Objects created inside are woken (Awake, OnEnable) when the outermost scope ends, in creation order.
        public static IDisposable Loading() { loadingDepth++; return new Scope(); }
        sealed class Scope : IDisposable
        {
            bool disposed;
            public void Dispose() { if (disposed || loadingDepth == 0) return; disposed = true; if (--loadingDepth == 0) Flush(); }
        }
        internal static IDisposable BuildingAsset() { assetDepth++; return new AssetScope(); }
        sealed class AssetScope : IDisposable { public void Dispose() => assetDepth--; }

        public static List<GameObject> Roots() => objects.Where(o => !o.destroyed && !o.IsAsset && o.transform.parent == null).ToList();

        // An active object by name or path ("A/B/C"; a leading "/" means A is a root).
        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject o in objects)
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                Transform t = o.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t == null)) return o;
            }
            return null;
        }

        // ---- waking and sleeping ----

        static bool Live(MonoBehaviour b) => !b.IsDestroyed && b.go != null && b.go.activeInHierarchy;

        internal static void Wake(MonoBehaviour b)
        {
            if (!Live(b)) return;
            if (loadingDepth > 0) { if (!b.pendingWake) { b.pendingWake = true; pending.Add(b); } return; }
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledFlag && !b.onEnableSent && Live(b)) { b.onEnableSent = true; Call(b, "OnEnable"); }
        }

        static void Flush()
        {
            while (loadingDepth == 0 && pending.Count > 0)
            {
                List<MonoBehaviour> batch = pending.OrderBy(b => b.serial).ToList();
                pending.Clear();
                foreach (MonoBehaviour b in batch) { b.pendingWake = false; Wake(b); }
            }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (b.onEnableSent) { b.onEnableSent = false; Call(b, "OnDisable"); }
        }

        // After SetActive or SetParent: wake or put to sleep the subtree if its activeInHierarchy changed.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (MonoBehaviour b in Subtree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (now) Wake(b);
                else { StopCoroutines(b, c => true); Sleep(b); }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform) foreach (GameObject g in Subtree(c.gameObject)) yield return g;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.IsDestroyed) return;
            if (o is Transform) { Console.Error.WriteLine("Destroying the transform component is not allowed."); return; }
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null && go.IsAsset) { Console.Error.WriteLine($"Destroying assets is not permitted ({o.name})."); return; }
            if (o is Component comp)
            {
                if (comp is MonoBehaviour b) { StopCoroutines(b, c => true); Sleep(b); if (b.awoken) Call(b, "OnDestroy"); }
                comp.destroyed = true;
                go?.components.Remove(comp);
                return;
            }
            if (go == null) { o.destroyed = true; return; }
            List<GameObject> tree = Subtree(go).ToList();
            List<MonoBehaviour> mbs = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in mbs) { StopCoroutines(b, c => true); Sleep(b); }
            foreach (MonoBehaviour b in mbs) if (b.awoken) Call(b, "OnDestroy");
            foreach (GameObject g in tree) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            go.transform.parent?.children.Remove(go.transform);
            if (!inFrame) { objects.RemoveAll(x => x.destroyed); behaviours.RemoveAll(b => b.IsDestroyed); }
        }

        // ---- messages by name ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The most derived declaration of a method of that name with 0 or 1 parameter, private ones too.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && (pt.IsPrimitive || pt.IsEnum))
                        arg = pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt);
                    args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                return m.Invoke(b, args);
            }
            catch (Exception e) { Report(e); return null; }
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabledFlag && Live(b)) Call(b, name);
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            MethodBase site = e.TargetSite;   // the first method of the game or the stand-ins on the stack
            foreach (var f in new System.Diagnostics.StackTrace(e, false).GetFrames())
            {
                MethodBase m = f.GetMethod();
                if (m?.DeclaringType != null && m.DeclaringType.Assembly != typeof(object).Assembly) { site = m; break; }
            }
            string where = site?.Name ?? "?";
            Type dt = site?.DeclaringType;
            if (dt != null && dt.Name.StartsWith("<") && dt.DeclaringType != null)   // a coroutine's or a lambda's class
            {
                if (Inner(dt.Name) != "") where = Inner(dt.Name);
                dt = dt.DeclaringType;
            }
            if (where.StartsWith("<")) where = Inner(where);
            if (dt != null) where = dt.Name + "." + where;
            string line = $"Exception: {e.GetType().Name}: {e.Message} at {where}";
            Errors.Add(line);
            Console.Error.WriteLine(line);
            foreach (string frame in (e.StackTrace ?? "").Split('\n'))
                if (!frame.Contains("System.Reflection.") && !frame.Contains("InvokeStub_")) Console.Error.WriteLine(frame.TrimEnd());
        }

        static string Inner(string generated) => generated.Substring(1, Math.Max(0, generated.IndexOf('>') - 1));

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!Live(owner))
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner && !c.done && which(c)) { c.done = true; c.stack.Clear(); }
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!Live(c.owner)) { c.done = true; continue; }
                if (c.wait == Coroutine.Wait.Other && c.other != null) { if (!c.other.done) continue; }
                else if (Time.frameCount < c.minFrame) continue;
                if (ready(c)) Advance(c);
            }
        }

        // Runs the coroutine up to its next yield; a yielded IEnumerator runs nested, at once.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;   // coroutines waiting for this one go on at once
                    foreach (Coroutine w in coroutines.ToArray())
                        if (!w.done && w.wait == Coroutine.Wait.Other && w.other == c && Live(w.owner)) Advance(w);
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; c.stack.Clear(); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.other = null;
                c.minFrame = Time.frameCount + 1;
                switch (y)
                {
                    case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.until = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; if (!inEndOfFrame) c.minFrame--; break;
                    case WaitForFixedUpdate _: c.wait = Coroutine.Wait.Fixed; c.fixedSerial = fixedCount; c.minFrame--; break;
                    case Coroutine other: c.wait = Coroutine.Wait.Other; c.other = other; break;
                    default: c.wait = Coroutine.Wait.Frame; break;
                }
                return;
            }
        }
    }
}
