// Stand-in for Unity's UnityEngine.SceneManagement (the engine can't run here): scenes are not written; the host
// registers a builder per scene name, which LoadScene calls inside EngineLoop.Loading().
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "", pending;

        public static void Register(string name, Action build) => builders[name] = build;   // stand-in only
        public static Scene GetActiveScene() => new Scene { name = active };

        // During a frame the load happens at the end of that frame, else at once.
        public static void LoadScene(string name)
        {
            if (EngineLoop.inFrame) pending = name;
            else Load(name);
        }

        internal static void ApplyPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }

        static void Load(string name)
        {
            foreach (GameObject root in EngineLoop.Roots())
                if (!root.dontDestroy) EngineLoop.DestroyNow(root);
            active = name;
            if (!builders.TryGetValue(name, out Action build)) { Console.Error.WriteLine($"LoadScene: no scene \"{name}\""); return; }
            using (EngineLoop.Loading()) build();
        }

        internal static void Forget() { active = ""; pending = null; }
    }
}
