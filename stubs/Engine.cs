// Stand-in for the Unity engine: the host's calls (one frame, keys, serialized fields, a fresh start)
// and the frame loop that calls the scripts' messages, reports contacts, resumes coroutines and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // The host fills a scene once it is active, as Unity would from its scene file.
        public static Action<string> BuildScene;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Press(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
        public static void Release(KeyCode key) => Input.held.Remove(key);

        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) o.Remove();
            touching.Clear();
            Time.time = 0;
            Input.held.Clear();
            Input.down.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.pending = null;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            Contacts();
            foreach (MonoBehaviour b in Behaviours())
                if (b.enabled && b.gameObject.activeSelf) Call(b, "Update");
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && r.at <= Time.time && !r.Step()) routines.Remove(r);
            if (SceneManager.pending != null)
            {
                foreach (GameObject o in objects.ToList()) if (!o.kept) o.Remove();
                SceneManager.active = SceneManager.pending;
                SceneManager.pending = null;
                BuildScene?.Invoke(SceneManager.active);
            }
            Input.down.Clear();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Call(Component c, string message, object arg = null)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        static void Send(Collider2D to, string message, object arg)
        {
            if (to.gameObject.activeSelf)
                foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Math.Abs(a.center.x - b.center.x) < (a.size.x + b.size.x) / 2 && Math.Abs(a.center.y - b.center.y) < (a.size.y + b.size.y) / 2;

        internal static IEnumerable<Collider2D> Colliders() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);

        static void Contacts()
        {
            List<Collider2D> all = Colliders().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
                    // Triggers fire here without any Rigidbody2D; Unity reports trigger contacts
                    // only when one of the two objects has one.
                    if (a.isTrigger || b.isTrigger)
                    {
                        now.Add((a, b));
                        string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        Send(a, message, b);
                        Send(b, message, a);
                    }
                    else
                    {
                        // Solid contacts get only OnCollisionStay2D, never Enter or Exit, and need
                        // no rigidbody, unlike Unity.
                        Send(a, "OnCollisionStay2D", new Collision2D { gameObject = b.gameObject, collider = b });
                        Send(b, "OnCollisionStay2D", new Collision2D { gameObject = a.gameObject, collider = a });
                    }
                }
            foreach ((Collider2D a, Collider2D b) in touching)
                if (!now.Contains((a, b))) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
            touching = now;
        }
    }

    class Routine
    {
        public IEnumerator e;
        public MonoBehaviour owner;
        public float at;

        public bool Step()
        {
            if (!e.MoveNext()) return false;
            at = Time.time + ((e.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }
    }
}
