// Stand-in for Unity's rendering, sound, camera and device types (the engine can't run here): nothing is drawn,
// played or vibrated; each holds the values the game gives it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public MaterialPropertyBlock propertyBlock;   // stand-in only: the last block set
        public void SetPropertyBlock(MaterialPropertyBlock block) => propertyBlock = block;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class MaterialPropertyBlock
    {
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public void SetFloat(int id, float value) => floats[id] = value;
        public void SetColor(int id, Color value) => colors[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
        public void Clear() { floats.Clear(); colors.Clear(); }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; }
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public AudioClip lastPlayed;   // stand-in only
        public void Play() => lastPlayed = clip;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>
        /// The trigger is dropped here; in Unity it sets the Animator's trigger parameter and can
        /// fire a transition.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject o in EngineLoop.objects)
                    if (!o.destroyed && o.tag == "MainCamera" && o.activeInHierarchy && o.Existing(typeof(Camera)) is Camera c && c.enabled)
                        return c;
                return null;
            }
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
