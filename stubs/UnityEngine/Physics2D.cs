// Stand-in for Unity's 2D physics (the engine can't run here): boxes only, no forces and no gravity. OverlapCircle over
// the scene's BoxCollider2D boxes; OnTriggerEnter2D / OnCollisionEnter2D sent once when two boxes begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // Center and half extents in the world: position + offset, size scaled by |localScale|.
        internal void Box(out Vector2 center, out Vector2 half)
        {
            // Rotation is ignored and only this object's own localScale counts, so the box stays
            // axis-aligned; Unity turns the box with the transform and scales it by the world
            // scale, parents included.
            Vector3 p = transform.position, s = transform.localScale;
            center = new Vector2(p.x + offset.x, p.y + offset.y);
            half = new Vector2(size.x * Math.Abs(s.x) / 2f, size.y * Math.Abs(s.y) / 2f);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f, mass = 1f;
        public RigidbodyType2D bodyType;
        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }
        /// <summary>
        /// Unity's Force mode divides by mass and scales by the physics step, and Impulse divides
        /// by mass; here either overload adds the raw force to velocity, ignoring mass and the
        /// mode.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force;
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public static class Physics2D
    {
        static HashSet<long> touching = new HashSet<long>();

        static List<BoxCollider2D> Boxes()
        {
            var list = new List<BoxCollider2D>();
            foreach (GameObject o in EngineLoop.objects)
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is BoxCollider2D b && b.enabledFlag && !b.destroyed) list.Add(b);
            return list;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (BoxCollider2D b in Boxes())
            {
                if ((layerMask & (1 << b.gameObject.layer)) == 0) continue;
                b.Box(out Vector2 c, out Vector2 h);
                float dx = Math.Max(Math.Abs(point.x - c.x) - h.x, 0f), dy = Math.Max(Math.Abs(point.y - c.y) - h.y, 0f);
                if (dx * dx + dy * dy <= radius * radius) return b;
            }
            return null;
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, ~0);

        // Once a frame (EngineLoop.Step): the pairs of boxes that begin to overlap get their enter message.
        // Two boxes of one body (the same attached Rigidbody2D) never touch, as in Unity.
        internal static void Contacts()
        {
            List<BoxCollider2D> boxes = Boxes();
            int n = boxes.Count;
            var centers = new Vector2[n];
            var halves = new Vector2[n];
            var bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++) { boxes[i].Box(out centers[i], out halves[i]); bodies[i] = boxes[i].attachedRigidbody; }
            var now = new HashSet<long>();
            var enter = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < n; i++)
            {
                Vector2 ca = centers[i], ha = halves[i];
                for (int j = i + 1; j < n; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector2 cb = centers[j], hb = halves[j];
                    if (Math.Abs(ca.x - cb.x) >= ha.x + hb.x || Math.Abs(ca.y - cb.y) >= ha.y + hb.y) continue;
                    if (a.go == b.go || (bodies[i] != null && (object)bodies[i] == bodies[j])) continue;
                    long key = Math.Min(a.serial, b.serial) * (1L << 32) + Math.Max(a.serial, b.serial);
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add((a, b));
                }
            }
            touching = now;
            foreach (var (a, b) in enter)
            {
                if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
                }
            }
        }

        static void Send(Collider2D to, string message, object arg)
        {
            if (to.IsDestroyed || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.IsDestroyed) EngineLoop.Call(mb, message, arg);
        }

        internal static void Forget() => touching.Clear();
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "ground" };
        public static int NameToLayer(string name) => name == null ? -1 : Array.IndexOf(names, name);
    }
}
