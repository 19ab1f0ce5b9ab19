// Stand-in for Unity's rendering, sound, camera and device types (the engine can't run here): nothing is drawn,
// played or vibrated; each holds the values the game gives it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public MaterialPropertyBlock propertyBlock;   // stand-in only: the last block set
        public void SetPropertyBlock(MaterialPropertyBlock block) => propertyBlock = block;
        public void GetPropertyBlock(MaterialPropertyBlock block) { if (propertyBlock != null) block.CopyFrom(propertyBlock); }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public void Clear() { }
    }

    public class MaterialPropertyBlock
    {
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public void SetFloat(int id, float value) => floats[id] = value;
        public void SetColor(int id, Color value) => colors[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
        public Color GetColor(int id) => colors.TryGetValue(id, out Color v) ? v : Color.clear;
        public void Clear() { floats.Clear(); colors.Clear(); }
        internal void CopyFrom(MaterialPropertyBlock o)
        {
            Clear();
            foreach (var p in o.floats) floats[p.Key] = p.Value;
            foreach (var p in o.colors) colors[p.Key] = p.Value;
        }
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
        public byte[] bytes { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        public bool isPlaying { get; private set; }
        public AudioClip lastPlayed;   // stand-in only
        public void Play() { isPlaying = clip != null; lastPlayed = clip; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => lastPlayed = c;
        public void PlayOneShot(AudioClip c, float volumeScale) => lastPlayed = c;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;   // stand-in only
        public float speed = 1f;
        public void SetTrigger(string name) => lastTrigger = name;
        public void ResetTrigger(string name) { if (lastTrigger == name) lastTrigger = null; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;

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
        public static int vibrations;   // stand-in only: how many times the game asked to vibrate
        public static void Vibrate() => vibrations++;
    }
}
