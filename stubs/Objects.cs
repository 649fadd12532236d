// Stand-in for the Unity engine: objects, components and the engine services the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;
        /// <summary>
        /// Destroys the whole owner at once, even given a component; Unity removes only that
        /// component, at frame end.
        /// </summary>
        public static void Destroy(Object obj) => Owner(obj).Remove();
        public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Engine.routines.RemoveAll(r => r.owner.gameObject == this);
        }

        internal void Remove()
        {
            SetActive(false);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { e = routine, owner = this };
            Engine.routines.Add(r);
            if (!r.Step()) Engine.routines.Remove(r);
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.e == routine);
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }

    public class Transform : Component
    {
        Vector3 local;
        Transform above;

        public Vector3 position
        {
            // Parent position plus local offset, without the parent rotation and scale Unity
            // applies.
            get => above == null ? local : above.position + local;
            set => local = above == null ? value : value - above.position;
        }

        public Transform parent
        {
            get => above;
            set { Vector3 world = position; above = value; position = world; }
        }

        public void Translate(float x, float y, float z) => position = position + new Vector3(x, y, z);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        /// <summary>
        /// A plain field that Play sets and nothing clears; Unity's is read-only and turns false
        /// when the clip ends.
        /// </summary>
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The box's sweep: the nearest collider in the mask whose box, grown by half this one, the centre's path meets.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // angle is ignored, so the box stays axis-aligned, unlike Unity.
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = distance;
            foreach (Collider2D c in Engine.Colliders())
            {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if ((layerMask & 1 << c.gameObject.layer) != 0
                    && Slab(origin.x, direction.x, b.center.x, (b.size.x + size.x) / 2, ref near, ref far)
                    && Slab(origin.y, direction.y, b.center.y, (b.size.y + size.y) / 2, ref near, ref far)
                    && near <= nearest)
                {
                    nearest = near;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float center, float half, ref float near, ref float far)
        {
            if (direction == 0) return Math.Abs(origin - center) < half;
            float t1 = (center - half - origin) / direction, t2 = (center + half - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near < far;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public enum KeyCode { Space, C, X, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// axisName is ignored; Unity reads the named axis from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) =>
            (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, float> values = new Dictionary<string, float>();
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key) => values.GetValueOrDefault(key);
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Values live only in memory; Unity's Save writes them to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => values.Clear();
    }
}
