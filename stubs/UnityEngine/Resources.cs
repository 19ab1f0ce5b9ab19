// Stand-in for Unity's UnityEngine.Resources (the engine can't run here): TextAssets from the files under
// <app folder>/Assets/Resources, blank Sprites and AudioClips named after their path (the art is missing), and the
// prefabs that the host registers by path, built on first load as assets (never in the scene, never woken).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Action<GameObject>> builders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static void RegisterPrefab(string path, Action<GameObject> build) => builders[path] = build;   // stand-in only

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((type, path), out Object o) && o) return o;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path);
                o = prefab == null || type == typeof(GameObject) ? prefab : prefab.Existing(type);
            }
            else if (type == typeof(TextAsset)) o = Text(path);
            else if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                // Any path gives a new blank asset here, while Unity gives null when no sprite or
                // clip lies at that path.
                o = (Object)Activator.CreateInstance(type);
                o.name = path;
            }
            // A missing asset gives null as in Unity, but this stub also writes a line to the
            // error output.
            if (o == null) { Console.Error.WriteLine($"Resources.Load<{type.Name}>: nothing at \"{path}\""); return null; }
            return loaded[(type, path)] = o;
        }

        static GameObject Prefab(string path)
        {
            if (loaded.TryGetValue((typeof(GameObject), path), out Object o) && o) return (GameObject)o;
            if (!builders.TryGetValue(path, out Action<GameObject> build)) return null;
            using (EngineLoop.BuildingAsset())
            {
                var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                loaded[(typeof(GameObject), path)] = root;
                build(root);
                return root;
            }
        }

        static TextAsset Text(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            string found = File.Exists(file) ? file : null;
            if (found == null)
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file)) { found = f; break; }
            if (found == null) return null;
            return new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(file) };
        }

        internal static void Forget() => loaded.Clear();
    }
}
